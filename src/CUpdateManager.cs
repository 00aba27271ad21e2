using System;
using System.IO;
using System.Text;

namespace soldier
{
    /// <summary>
    /// Replaces the content of one file inside a raw CD image (2352-byte sectors, ISO 9660 in the
    /// 2048 user bytes of each). The file keeps its place and its sectors: only their user bytes
    /// and the size in its directory record change. Sector heads and error codes are left as they
    /// are, so the error codes are not recomputed.
    /// </summary>
    public class CUpdateManager
    {
        #region Constants

        /// <summary>
        /// Sector of the primary volume descriptor
        /// </summary>
        private const int PVD_SECTOR = 16;

        /// <summary>
        /// Position of the root directory record in the primary volume descriptor
        /// </summary>
        private const int ROOT_RECORD = 156;

        #endregion

        private soldier.Properties.Settings m_myParams;
        private string m_isoPath;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_isoPath">the path of the disc image</param>
        public CUpdateManager(string p_isoPath)
        {
            m_myParams = new soldier.Properties.Settings();
            m_isoPath = p_isoPath;
        }

        /// <summary>
        /// Gives the file p_fileName of the image p_data as its new content. The name is looked
        /// for in every directory, case-insensitive and without the ";1". An unknown name, or data
        /// longer than the file's sectors, throws FF7Exception before anything is written.
        /// </summary>
        /// <param name="p_fileName">the file name, e.g. "CNFGMENU.MNU"</param>
        /// <param name="p_data">the new content of the file</param>
        public void UpdateFile(string p_fileName, byte[] p_data)
        {
            int _dSize = m_myParams.D_SIZE;
            using (FileStream _fs = new FileStream(m_isoPath, FileMode.Open, FileAccess.ReadWrite))
            {
                byte[] _pvd = ReadSector(_fs, PVD_SECTOR);
                long _recPos = FindRecord(_fs, BitConverter.ToInt32(_pvd, ROOT_RECORD + 2),
                    BitConverter.ToInt32(_pvd, ROOT_RECORD + 10), StripVersion(p_fileName));
                if (_recPos < 0)
                    throw new FF7Exception("File not found in the image: " + p_fileName);

                byte[] _record = new byte[18];
                _fs.Seek(_recPos, SeekOrigin.Begin);
                _fs.Read(_record, 0, _record.Length);
                int _first = BitConverter.ToInt32(_record, 2);
                int _oldSectors = (BitConverter.ToInt32(_record, 10) + _dSize - 1) / _dSize;
                if (p_data.Length > _oldSectors * _dSize)
                    throw new FF7Exception("Data too large for the file in the image: " + p_fileName);

                // The data goes sector by sector; the tail of the last sector is zeroed
                for (int i = 0; i * _dSize < p_data.Length; i++)
                {
                    byte[] _user = new byte[_dSize];
                    Array.Copy(p_data, i * _dSize, _user, 0, Math.Min(_dSize, p_data.Length - i * _dSize));
                    _fs.Seek(UserOffset(_first + i), SeekOrigin.Begin);
                    _fs.Write(_user, 0, _dSize);
                }

                // New size, little-endian then big-endian
                byte[] _size = BitConverter.GetBytes(p_data.Length);
                byte[] _sizeBE = (byte[])_size.Clone();
                Array.Reverse(_sizeBE);
                _fs.Seek(_recPos + 10, SeekOrigin.Begin);
                _fs.Write(_size, 0, 4);
                _fs.Write(_sizeBE, 0, 4);
            }
        }

        #region Helpers

        /// <summary>
        /// Position in the image of the first user byte of a sector
        /// </summary>
        private long UserOffset(int p_sector)
        {
            return (long)p_sector * m_myParams.S_SIZE + m_myParams.H_SIZE;
        }

        /// <summary>
        /// Reads the 2048 user bytes of a sector
        /// </summary>
        private byte[] ReadSector(FileStream p_fs, int p_sector)
        {
            byte[] _data = new byte[m_myParams.D_SIZE];
            p_fs.Seek(UserOffset(p_sector), SeekOrigin.Begin);
            p_fs.Read(_data, 0, _data.Length);
            return _data;
        }

        /// <summary>
        /// Removes the version (";1") of a file name
        /// </summary>
        private static string StripVersion(string p_name)
        {
            int _pos = p_name.IndexOf(';');
            return _pos < 0 ? p_name : p_name.Substring(0, _pos);
        }

        /// <summary>
        /// Looks for the file record named p_name in a directory and its subdirectories. Returns
        /// the position of the record in the image, or -1 when no file has that name.
        /// </summary>
        private long FindRecord(FileStream p_fs, int p_sector, int p_size, string p_name)
        {
            for (int s = 0; s < p_size / m_myParams.D_SIZE; s++)
            {
                byte[] _data = ReadSector(p_fs, p_sector + s);
                // A record length of 0 ends the records of this sector
                for (int _pos = 0; _pos < _data.Length && _data[_pos] != 0; _pos += _data[_pos])
                {
                    int _nameLen = _data[_pos + 32];
                    // "." and ".." are the names 0 and 1
                    if (_nameLen == 1 && _data[_pos + 33] <= 1)
                        continue;

                    long _found = -1;
                    if ((_data[_pos + 25] & 2) != 0)
                        _found = FindRecord(p_fs, BitConverter.ToInt32(_data, _pos + 2),
                            BitConverter.ToInt32(_data, _pos + 10), p_name);
                    else if (string.Equals(StripVersion(Encoding.ASCII.GetString(_data, _pos + 33, _nameLen)),
                        p_name, StringComparison.OrdinalIgnoreCase))
                        _found = UserOffset(p_sector + s) + _pos;
                    if (_found >= 0)
                        return _found;
                }
            }
            return -1;
        }

        #endregion
    }
}
