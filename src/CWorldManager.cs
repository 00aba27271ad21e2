using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;

namespace soldier
{
    /// <summary>
    /// Class to read and write strings from FF7 world (map) files: *.msgi
    /// </summary>
    public class CWorldManager
    {
        #region Constants

        /// <summary>
        /// The text position within the file
        /// </summary>
        private const int ADRTABLE = 0x1E5B4;

        /// <summary>
        /// The max lenght of the file
        /// </summary>
        private const int MAXBLOC = 0x1F5B4;

        #endregion

        private soldier.Properties.Settings m_myParams;
        private CResourceManager m_res;
        private byte[] m_data;
        private string m_file;

        /// <summary>
        /// Kept from the last GetMessages so that SaveData writes the same header bytes again.
        /// </summary>
        private byte[] m_header = new byte[8];                // Stockage du header MSGI

        /// <summary>
        /// Constructor
        /// </summary>
        public CWorldManager()
        {
            //Init settings
            m_myParams = new soldier.Properties.Settings();
            // Text goes through the PAL field character table in both directions.
            m_res = new CResourceManager(soldier.eAsciiTableData.FIELD, soldier.eAsciiTableRegion.PAL);
        }

        /// <summary>
        /// Get strings from a world .msg file
        /// </summary>
        /// <param name="p_path">the path of the file</param>
        public List<string> GetMessages(string p_path)
        {
            // Remembered for SetMessages; both overloads rely on GetMessages having been called
            // first.
            m_file = p_path;

            m_data = File.ReadAllBytes(p_path);
            #region Extraction et compression du texte
            //Extraction du fichier Data
            MemoryStream msgiData = new MemoryStream();
            msgiData.Write(m_data, 0, m_data.Length);
            msgiData.Seek(0, SeekOrigin.Begin);
            msgiData.Read(m_header, 0, 8);                         // Stockage du header MSGI (Taille décompressée + taille compressée
            // The first four header bytes hold the uncompressed size, which sets the buffer for
            // the inflated data.
            long sizeExt = BitConverter.ToInt32(m_header, 0);      // Stockage de la taille décompressée de la zone de texte

            // The 8 header bytes are dropped so that only the compressed stream is left.
            m_data = new byte[m_data.Length - 8];
            msgiData.Read(m_data, 0, m_data.Length);                  // Stockage des données compressée uniquement

            MemoryStream zipData = new MemoryStream();             // MEMSTREAM pour stocker les données contenu de chaine, compressées
            zipData.Write(m_data, 0, m_data.Length);
            msgiData.Close();

            MemoryStream unzipData = new MemoryStream();           // MemoryStream pour stocker les données texte
            GZipInputStream unziper = new GZipInputStream(zipData);         // Extraction compression de texte avec SharpZipLib
            // The stream has to be rewound before the GZip reader pulls from it, or it reads from
            // the end and gets nothing.
            zipData.Seek(0, SeekOrigin.Begin);
            m_data = new byte[sizeExt];
            // A single Read call; the buffer is only complete if the stream gives every byte at
            // once.
            unziper.Read(m_data, 0, m_data.Length);                 // Stockage des données decompressées dans le tableau des données
            unziper.Close();
            #endregion

            int position = ADRTABLE;
            // The table starts with a 16-bit count, followed by one 16-bit offset per message
            // measured from the start of the table.
            int nbMessages = BitConverter.ToUInt16(m_data, position);
            List<string> messages = new List<string>();
            for (int i = 0; i < nbMessages; i++)
            {
                string chaine = "";
                int compteur = 0;
                // Characters are read until the END_TEXT marker, which stays part of the string
                // passed to DecodeString.
                do
                {
                    // The offset of message i sits at table + 2 + 2 * i; with 3 messages the first
                    // text begins 8 bytes into the table.
                    chaine += (char)m_data[position + BitConverter.ToUInt16(m_data, position + i * 2 + 2) + compteur];
                    compteur++;
                } while (chaine[compteur - 1] != m_myParams.END_TEXT);

                messages.Add(m_res.DecodeString(chaine));
            }

            return messages;
        }

        /// <summary>
        /// Write strings in a world msg file
        /// </summary>
        /// <param name="p_msg">List of messages</param>
        public void SetMessages(List<string> p_msg)
        {
            // GetMessages must run first, since it sets the file path, the header and the data
            // buffer.
            if (string.IsNullOrEmpty(m_file))
                throw new Exception("First open a file");

            File.WriteAllBytes(m_file, SaveData(p_msg));
        }

        /// <summary>
        /// Write strings in a world msg file from an .iso
        /// </summary>
        /// <param name="p_msg">List of messages</param>
        /// <param name="p_isoPath">Iso path</param>
        public void SetMessages(List<string> p_msg, string p_isoPath)
        {
            CUpdateManager myIso = new CUpdateManager(p_isoPath);
            // Only the file name is used to find the entry inside the image.
            myIso.UpdateFile(new FileInfo(m_file).Name, SaveData(p_msg));
        }

        /// <summary>
        /// Save the text data of a FF7 world support
        /// </summary>
        private byte[] SaveData(List<string> p_msg)
        {
            // Adress of text block
            uint pointer = ADRTABLE;

            //These calculs are very long, so the conversion is made in the variable OutputData
            MemoryStream outputData = new MemoryStream(m_data);

            //Encode all strings into a new list, so the caller's list keeps its texts
            p_msg = p_msg.ConvertAll(m_res.EncodeString);

            // Stores the number of messages
            outputData.Seek(pointer, SeekOrigin.Begin);
            outputData.Write(BitConverter.GetBytes((ushort)p_msg.Count), 0, 2);
            pointer += 2;

            #region Definition of tables pointers

            // End of the pointers area
            uint sizePointers = (uint)(pointer + p_msg.Count * 2);

            // Inserts the pointers
            for (int i = 0; i < p_msg.Count; i++)
            {
                // Offsets are written as 16 bits and relative to ADRTABLE, matching how
                // GetMessages reads them.
                outputData.Write(BitConverter.GetBytes(sizePointers - ADRTABLE), 0, 2);
                pointer += 2;
                sizePointers += (ushort)p_msg[i].Length;
            }
            #endregion

            for (int i = 0; i < p_msg.Count; i++)
            {
                // ISO-8859-1 writes each char 0-255 as the same byte, so the byte count is the length.
                outputData.Write(Encoding.GetEncoding("ISO-8859-1").GetBytes(p_msg[i]), 0, p_msg[i].Length);
                pointer += (ushort)p_msg[i].Length;
            }

            // ToArray still works on a closed MemoryStream, so the data is read back below after
            // this Close.
            outputData.Close();

            #region Compress the outputData and Store

            // Define stream to compress
            MemoryStream zipData = new MemoryStream();
            GZipOutputStream zipper = new GZipOutputStream(zipData);
            zipper.SetLevel(9);
            zipper.Write(outputData.ToArray(), 0, outputData.ToArray().Length);
            // Finish flushes the GZip trailer before the size of the compressed data is taken.
            zipper.Finish();
            zipData.Capacity = (int)zipData.Length;
            zipper.Close();

            MemoryStream fileToUpdate = new MemoryStream();
            uint tailleCompressee = (uint)zipData.ToArray().Length;

            // The header keeps the uncompressed size and takes the new compressed size.
            BitConverter.GetBytes(tailleCompressee).CopyTo(m_header, 4);
            fileToUpdate.Write(m_header, 0, 8);                // écriture de l'entête	
            fileToUpdate.Write(zipData.ToArray(), 0, (int)tailleCompressee);            // écriture des données compressées
            fileToUpdate.Close();
            #endregion

            return fileToUpdate.ToArray();
        }
    }
}
