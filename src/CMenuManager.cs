/*
 * Reads and rewrites fixed-size text slots inside menu data files. Initialize builds a table that
 * maps each menu file name, without its extension, to an ordered list of StrMenu slots, each an
 * offset and a byte length. LoadFile reads the whole file into m_data and returns one decoded
 * string per slot, in table order. SaveFile and SaveFileInIso take a list in that same order,
 * encode each string back into its slot in m_data, and then write the buffer to disk or pass it to
 * CUpdateManager. m_data is shared state: a save patches the bytes that the last LoadFile read, so
 * a load must come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace soldier
{
    public class CMenuManager
    {
        /// <summary>
        /// Settings instance, read here only for END_TEXT, the byte value that ends a string early
        /// when a slot is read.
        /// </summary>
        private soldier.Properties.Settings m_myParams;

        /// <summary>
        /// Key is the menu file name with no extension, e.g. "CNFGMENU"; the value is the slot list
        /// whose order fixes the order of strings returned by LoadFile and expected by the save
        /// methods. Only Initialize writes to it.
        /// </summary>
        private Dictionary<string, List<StrMenu>> m_menuData;

        /// <summary>
        /// Converts between display text and the one-char-per-byte form stored in slots;
        /// EncodeString and DecodeString are the only calls made on it.
        /// </summary>
        private CResourceManager m_res;
        /// <summary>
        /// Whole content of the most recently loaded file, null until LoadFile runs. SaveData
        /// overwrites slot bytes in it in place, and the save methods then write out the full
        /// buffer, so bytes outside every slot keep their loaded values.
        /// </summary>
        private byte[] m_data;

        /// <summary>
        /// Initialize must run here because LoadFile and SaveData index m_menuData without a null
        /// check.
        /// </summary>
        public CMenuManager()
        {
            m_myParams = new soldier.Properties.Settings();
            // The resource manager is created once per instance, so every slot of every file is
            // encoded and decoded with the same table.
            this.m_res = new CResourceManager(eAsciiTableData.KERNEL, eAsciiTableRegion.PAL);
            Initialize();
        }

        #region SAVE
        /// <summary>
        /// Writes one message into a fixed slot of p_lenMax bytes starting at p_adr, one byte per
        /// encoded char. The length check comes before any write, so a rejected message leaves the
        /// slot as it was.
        /// </summary>
        private void SaveText(byte[] p_data, string p_msg, uint p_adr, int p_lenMax)
        {
            string msgEnc = m_res.EncodeString(p_msg);
            // The limit is checked on the encoded length, which can differ from the length of the
            // text the caller typed.
            if (msgEnc.Length > p_lenMax)
                throw new FF7Exception("msg too long!");
            // Every byte of the slot is rewritten: encoded chars first, then zeros for the rest.
            // Example: a 5-char encoding in a 20-byte slot fills bytes 0-4 and zeroes 5-19, which
            // clears what remains of a longer old text. An encoding exactly p_lenMax long leaves
            // no zero byte; ReadText still stops at the slot length.
            for (int i = 0; i < p_lenMax; i++)
            {
                p_data[p_adr + i] = 0;
                if (i < msgEnc.Length)
                    p_data[p_adr + i] = (byte)msgEnc[i];
            }
        }

        /// <summary>
        /// Encodes each string of p_lstMsg into m_data using the slot list for p_name, with string
        /// i going to slot i. Both checks run before any write, so a wrong name or count leaves
        /// m_data unchanged. A too-long string partway through throws after the earlier slots have
        /// already been rewritten.
        /// </summary>
        private void SaveData(List<string> p_lstMsg, string p_name)
        {
            // Turns a name such as "CNFGMENU.MNU" into the key "CNFGMENU". String.Replace is
            // ordinal and case-sensitive, so only an upper-case ".MNU" is removed.
            p_name = p_name.Replace(".MNU", "");
            // An unknown name, or a count that differs from the slot count, throws FF7Exception
            // with an empty message.
            if (!m_menuData.Keys.Contains(p_name))
                throw new FF7Exception("");
            if (p_lstMsg.Count != m_menuData[p_name].Count)
                throw new FF7Exception("");

            for (int i = 0; i < m_menuData[p_name].Count; i++)
            {
                StrMenu menuHelp = m_menuData[p_name][i];
                SaveText(m_data, p_lstMsg[i], menuHelp.adrMsg, menuHelp.lenMsg);
            }
        }
        #endregion

        #region LOAD
        /// <summary>
        /// Collects up to p_len bytes from p_adr, one char per byte, stopping before the first
        /// END_TEXT byte, then decodes what was collected. Example: bytes b0, b1, END_TEXT in a
        /// 68-byte slot pass a two-char string to DecodeString; a slot with no END_TEXT is read for
        /// all 68 bytes. p_adr + p_len must not exceed the data length, or the array index throws.
        /// </summary>
        private string ReadText(byte[] p_data, uint p_adr, int p_len)
        {
            string msgEnc = "";
            for (int i = 0; i < p_len; i++)
            {
                // The terminator itself is never added to the string.
                if(p_data[p_adr + i] == m_myParams.END_TEXT)
                    break;
                msgEnc = msgEnc + (char)p_data[p_adr + i];
            }
            return m_res.DecodeString(msgEnc);
        }

        /// <summary>
        /// Reads the file at p_path into m_data, replacing any earlier buffer, and returns the
        /// decoded text of each slot in table order. The lookup key is the file name minus its last
        /// extension.
        /// </summary>
        public List<string> LoadFile(string p_path)
        {
            List<string> res = new List<string>();
            // m_data is replaced before the name check, so a file with an unknown name still
            // becomes the buffer that later saves patch.
            m_data = File.ReadAllBytes(p_path);
            FileInfo fInfo = new FileInfo(p_path);
            // Name minus Extension strips only the last dot suffix: for "CNFGMENU.MNU", Name is 12
            // chars and Extension ".MNU" is 4, leaving the 8-char "CNFGMENU".
            string fileName = fInfo.Name.Substring(0, fInfo.Name.Length - fInfo.Extension.Length);
            // For a usual name such as "CNFGMENU.MNU" the extension is already gone at this point,
            // so the Replace changes nothing.
            if (!m_menuData.Keys.Contains(fileName.Replace(".MNU", "")))
                throw new FF7Exception("");

            for (int i = 0; i < m_menuData[fileName].Count; i++)
            {
                StrMenu menuHelp = m_menuData[fileName][i];
                res.Add(ReadText(m_data, menuHelp.adrMsg, menuHelp.lenMsg));
            }
            return res;
        }

        /// <summary>
        /// Patches m_data with p_lstMsg using the layout named by the file part of p_filePath, then
        /// writes the whole buffer there and replaces the file. The buffer is the one LoadFile read
        /// last, so passing a different menu name applies that menu's slots to bytes read from
        /// another file. Nothing is written if SaveData throws.
        /// </summary>
        public void SaveFile(List<string> p_lstMsg, string p_filePath)
        {
            // Only the file name, e.g. "CNFGMENU.MNU", picks the layout; the directory part is
            // ignored.
            SaveData(p_lstMsg, new FileInfo(p_filePath).Name);
            File.WriteAllBytes(p_filePath, m_data);
        }

        /// <summary>
        /// Patches m_data in the same way as SaveFile, keyed by p_fileName, which may carry the
        /// ".MNU" suffix. The resulting buffer then goes to CUpdateManager.UpdateFile under
        /// p_fileName instead of to a disk file. A new CUpdateManager is built from p_isoPath on
        /// each call. A LoadFile must come first, since m_data is filled only there.
        /// </summary>
        public void SaveFileInIso(List<string> p_lstMsg, string p_fileName, string p_isoPath)
        {
            SaveData(p_lstMsg, p_fileName);
            CUpdateManager iManage = new CUpdateManager(p_isoPath);
            iManage.UpdateFile(p_fileName, m_data);
        }
        #endregion


        /// <summary>
        /// Fills the slot table for each menu file. Each StrMenu gets an offset into the file and
        /// the slot length in bytes. List order is the string order seen by LoadFile and the save
        /// methods, so inserting or removing an entry shifts every later index and changes the
        /// count that SaveData requires.
        /// </summary>
        private void Initialize()
        {
            m_menuData = new Dictionary<string, List<StrMenu>>();
            List<StrMenu> menu = new List<StrMenu>();
            // Adding the list before filling it works because the dictionary holds the same list
            // object, so the later Adds land in this entry.
            m_menuData.Add("CNFGMENU", menu);
            // CNFGMENU: 51 slots of 68 bytes, back to back, where each offset is the previous one
            // plus 68, e.g. 6956 + 68 = 7024, and the last slot covers 10356-10423.
            menu.Add(new StrMenu(6956u, 68));
            menu.Add(new StrMenu(7024u, 68));
            menu.Add(new StrMenu(7092u, 68));
            menu.Add(new StrMenu(7160u, 68));
            menu.Add(new StrMenu(7228u, 68));
            menu.Add(new StrMenu(7296u, 68));
            menu.Add(new StrMenu(7364u, 68));
            menu.Add(new StrMenu(7432u, 68));
            menu.Add(new StrMenu(7500u, 68));
            menu.Add(new StrMenu(7568u, 68));
            menu.Add(new StrMenu(7636u, 68));
            menu.Add(new StrMenu(7704u, 68));
            menu.Add(new StrMenu(7772u, 68));
            menu.Add(new StrMenu(7840u, 68));
            menu.Add(new StrMenu(7908u, 68));
            menu.Add(new StrMenu(7976u, 68));
            menu.Add(new StrMenu(8044u, 68));
            menu.Add(new StrMenu(8112u, 68));
            menu.Add(new StrMenu(8180u, 68));
            menu.Add(new StrMenu(8248u, 68));
            menu.Add(new StrMenu(8316u, 68));
            menu.Add(new StrMenu(8384u, 68));
            menu.Add(new StrMenu(8452u, 68));
            menu.Add(new StrMenu(8520u, 68));
            menu.Add(new StrMenu(8588u, 68));
            menu.Add(new StrMenu(8656u, 68));
            menu.Add(new StrMenu(8724u, 68));
            menu.Add(new StrMenu(8792u, 68));
            menu.Add(new StrMenu(8860u, 68));
            menu.Add(new StrMenu(8928u, 68));
            menu.Add(new StrMenu(8996u, 68));
            menu.Add(new StrMenu(9064u, 68));
            menu.Add(new StrMenu(9132u, 68));
            menu.Add(new StrMenu(9200u, 68));
            menu.Add(new StrMenu(9268u, 68));
            menu.Add(new StrMenu(9336u, 68));
            menu.Add(new StrMenu(9404u, 68));
            menu.Add(new StrMenu(9472u, 68));
            menu.Add(new StrMenu(9540u, 68));
            menu.Add(new StrMenu(9608u, 68));
            menu.Add(new StrMenu(9676u, 68));
            menu.Add(new StrMenu(9744u, 68));
            menu.Add(new StrMenu(9812u, 68));
            menu.Add(new StrMenu(9880u, 68));
            menu.Add(new StrMenu(9948u, 68));
            menu.Add(new StrMenu(10016u, 68));
            menu.Add(new StrMenu(10084u, 68));
            menu.Add(new StrMenu(10152u, 68));
            menu.Add(new StrMenu(10220u, 68));
            menu.Add(new StrMenu(10288u, 68));
            menu.Add(new StrMenu(10356u, 68));
            // Each key needs a fresh list; reusing the old one would append these slots to the
            // previous file's entry.
            menu = new List<StrMenu>();
            m_menuData.Add("EQIPMENU", menu);
            // EQIPMENU: 78 slots. Offsets are contiguous within each group, but after 34060 + 20 =
            // 34080 the next slot starts at 34152, so bytes 34080-34151 are never read or written.
            menu.Add(new StrMenu(33620u, 20));
            menu.Add(new StrMenu(33640u, 20));
            menu.Add(new StrMenu(33660u, 20));
            menu.Add(new StrMenu(33680u, 20));
            menu.Add(new StrMenu(33700u, 20));
            menu.Add(new StrMenu(33720u, 20));
            menu.Add(new StrMenu(33740u, 20));
            menu.Add(new StrMenu(33760u, 20));
            menu.Add(new StrMenu(33780u, 20));
            menu.Add(new StrMenu(33800u, 20));
            menu.Add(new StrMenu(33820u, 20));
            menu.Add(new StrMenu(33840u, 20));
            menu.Add(new StrMenu(33860u, 20));
            menu.Add(new StrMenu(33880u, 20));
            menu.Add(new StrMenu(33900u, 20));
            menu.Add(new StrMenu(33920u, 20));
            menu.Add(new StrMenu(33940u, 20));
            menu.Add(new StrMenu(33960u, 20));
            menu.Add(new StrMenu(33980u, 20));
            menu.Add(new StrMenu(34000u, 20));
            menu.Add(new StrMenu(34020u, 20));
            menu.Add(new StrMenu(34040u, 20));
            menu.Add(new StrMenu(34060u, 20));
            menu.Add(new StrMenu(34152u, 10));
            menu.Add(new StrMenu(34162u, 10));
            menu.Add(new StrMenu(34172u, 10));
            menu.Add(new StrMenu(34182u, 10));
            menu.Add(new StrMenu(34192u, 10));
            menu.Add(new StrMenu(34202u, 10));
            menu.Add(new StrMenu(34212u, 10));
            menu.Add(new StrMenu(34222u, 10));
            menu.Add(new StrMenu(34232u, 12));
            menu.Add(new StrMenu(34244u, 34));
            menu.Add(new StrMenu(34278u, 34));
            menu.Add(new StrMenu(34312u, 34));
            menu.Add(new StrMenu(34346u, 34));
            menu.Add(new StrMenu(34380u, 26));
            menu.Add(new StrMenu(34406u, 26));
            menu.Add(new StrMenu(34432u, 26));
            menu.Add(new StrMenu(34458u, 26));
            menu.Add(new StrMenu(34484u, 26));
            menu.Add(new StrMenu(34510u, 26));
            menu.Add(new StrMenu(34536u, 26));
            menu.Add(new StrMenu(34562u, 26));
            menu.Add(new StrMenu(34588u, 26));
            menu.Add(new StrMenu(34614u, 26));
            menu.Add(new StrMenu(34640u, 26));
            menu.Add(new StrMenu(34666u, 26));
            menu.Add(new StrMenu(34692u, 26));
            menu.Add(new StrMenu(34718u, 26));
            menu.Add(new StrMenu(34744u, 26));
            menu.Add(new StrMenu(34770u, 26));
            menu.Add(new StrMenu(34796u, 26));
            menu.Add(new StrMenu(34822u, 26));
            menu.Add(new StrMenu(34848u, 26));
            menu.Add(new StrMenu(34874u, 26));
            menu.Add(new StrMenu(34900u, 26));
            menu.Add(new StrMenu(34926u, 26));
            menu.Add(new StrMenu(34952u, 26));
            menu.Add(new StrMenu(34978u, 26));
            menu.Add(new StrMenu(35004u, 26));
            menu.Add(new StrMenu(35030u, 26));
            menu.Add(new StrMenu(35056u, 26));
            menu.Add(new StrMenu(35082u, 26));
            menu.Add(new StrMenu(35108u, 26));
            menu.Add(new StrMenu(35134u, 26));
            menu.Add(new StrMenu(35160u, 26));
            menu.Add(new StrMenu(35186u, 26));
            menu.Add(new StrMenu(35212u, 26));
            menu.Add(new StrMenu(35238u, 26));
            menu.Add(new StrMenu(35264u, 26));
            menu.Add(new StrMenu(35290u, 26));
            menu.Add(new StrMenu(35316u, 26));
            menu.Add(new StrMenu(35342u, 26));
            menu.Add(new StrMenu(35368u, 26));
            menu.Add(new StrMenu(35394u, 26));
            menu.Add(new StrMenu(35420u, 26));
            menu.Add(new StrMenu(35446u, 30));

            menu = new List<StrMenu>();
            m_menuData.Add("FORMMENU", menu);
            // FORMMENU: 33 slots, six of 38 bytes, then 26 of 22 and a last one of 24. These
            // offsets overlap CNFGMENU's in value, which is fine because each list applies only to
            // its own file.
            menu.Add(new StrMenu(7420u, 38));
            menu.Add(new StrMenu(7458u, 38));
            menu.Add(new StrMenu(7496u, 38));
            menu.Add(new StrMenu(7534u, 38));
            menu.Add(new StrMenu(7572u, 38));
            menu.Add(new StrMenu(7610u, 38));
            menu.Add(new StrMenu(7648u, 22));
            menu.Add(new StrMenu(7670u, 22));
            menu.Add(new StrMenu(7692u, 22));
            menu.Add(new StrMenu(7714u, 22));
            menu.Add(new StrMenu(7736u, 22));
            menu.Add(new StrMenu(7758u, 22));
            menu.Add(new StrMenu(7780u, 22));
            menu.Add(new StrMenu(7802u, 22));
            menu.Add(new StrMenu(7824u, 22));
            menu.Add(new StrMenu(7846u, 22));
            menu.Add(new StrMenu(7868u, 22));
            menu.Add(new StrMenu(7890u, 22));
            menu.Add(new StrMenu(7912u, 22));
            menu.Add(new StrMenu(7934u, 22));
            menu.Add(new StrMenu(7956u, 22));
            menu.Add(new StrMenu(7978u, 22));
            menu.Add(new StrMenu(8000u, 22));
            menu.Add(new StrMenu(8022u, 22));
            menu.Add(new StrMenu(8044u, 22));
            menu.Add(new StrMenu(8066u, 22));
            menu.Add(new StrMenu(8088u, 22));
            menu.Add(new StrMenu(8110u, 22));
            menu.Add(new StrMenu(8132u, 22));
            menu.Add(new StrMenu(8154u, 22));
            menu.Add(new StrMenu(8176u, 22));
            menu.Add(new StrMenu(8198u, 22));
            menu.Add(new StrMenu(8220u, 24));
            menu = new List<StrMenu>();
            m_menuData.Add("ITEMMENU", menu);
            // ITEMMENU: 36 slots, 25 of 60 bytes from 12892, then 11 of 14 bytes from 16216; the
            // bytes from 14392 to 16215 are left untouched.
            menu.Add(new StrMenu(12892u, 60));
            menu.Add(new StrMenu(12952u, 60));
            menu.Add(new StrMenu(13012u, 60));
            menu.Add(new StrMenu(13072u, 60));
            menu.Add(new StrMenu(13132u, 60));
            menu.Add(new StrMenu(13192u, 60));
            menu.Add(new StrMenu(13252u, 60));
            menu.Add(new StrMenu(13312u, 60));
            menu.Add(new StrMenu(13372u, 60));
            menu.Add(new StrMenu(13432u, 60));
            menu.Add(new StrMenu(13492u, 60));
            menu.Add(new StrMenu(13552u, 60));
            menu.Add(new StrMenu(13612u, 60));
            menu.Add(new StrMenu(13672u, 60));
            menu.Add(new StrMenu(13732u, 60));
            menu.Add(new StrMenu(13792u, 60));
            menu.Add(new StrMenu(13852u, 60));
            menu.Add(new StrMenu(13912u, 60));
            menu.Add(new StrMenu(13972u, 60));
            menu.Add(new StrMenu(14032u, 60));
            menu.Add(new StrMenu(14092u, 60));
            menu.Add(new StrMenu(14152u, 60));
            menu.Add(new StrMenu(14212u, 60));
            menu.Add(new StrMenu(14272u, 60));
            menu.Add(new StrMenu(14332u, 60));
            menu.Add(new StrMenu(16216u, 14));
            menu.Add(new StrMenu(16230u, 14));
            menu.Add(new StrMenu(16244u, 14));
            menu.Add(new StrMenu(16258u, 14));
            menu.Add(new StrMenu(16272u, 14));
            menu.Add(new StrMenu(16286u, 14));
            menu.Add(new StrMenu(16300u, 14));
            menu.Add(new StrMenu(16314u, 14));
            menu.Add(new StrMenu(16328u, 14));
            menu.Add(new StrMenu(16342u, 14));
            menu.Add(new StrMenu(16356u, 14));

            menu = new List<StrMenu>();
            m_menuData.Add("LIMTMENU", menu);
            // LIMTMENU: 14 contiguous 40-byte slots covering 8488-9047.
            menu.Add(new StrMenu(8488u, 40));
            menu.Add(new StrMenu(8528u, 40));
            menu.Add(new StrMenu(8568u, 40));
            menu.Add(new StrMenu(8608u, 40));
            menu.Add(new StrMenu(8648u, 40));
            menu.Add(new StrMenu(8688u, 40));
            menu.Add(new StrMenu(8728u, 40));
            menu.Add(new StrMenu(8768u, 40));
            menu.Add(new StrMenu(8808u, 40));
            menu.Add(new StrMenu(8848u, 40));
            menu.Add(new StrMenu(8888u, 40));
            menu.Add(new StrMenu(8928u, 40));
            menu.Add(new StrMenu(8968u, 40));
            menu.Add(new StrMenu(9008u, 40));

            menu = new List<StrMenu>();
            m_menuData.Add("MGICMENU", menu);
            // MGICMENU: 14 contiguous slots, 13 of 26 bytes and a last one of 28.
            menu.Add(new StrMenu(10556u, 26));
            menu.Add(new StrMenu(10582u, 26));
            menu.Add(new StrMenu(10608u, 26));
            menu.Add(new StrMenu(10634u, 26));
            menu.Add(new StrMenu(10660u, 26));
            menu.Add(new StrMenu(10686u, 26));
            menu.Add(new StrMenu(10712u, 26));
            menu.Add(new StrMenu(10738u, 26));
            menu.Add(new StrMenu(10764u, 26));
            menu.Add(new StrMenu(10790u, 26));
            menu.Add(new StrMenu(10816u, 26));
            menu.Add(new StrMenu(10842u, 26));
            menu.Add(new StrMenu(10868u, 26));
            menu.Add(new StrMenu(10894u, 28));

            menu = new List<StrMenu>();
            m_menuData.Add("NAMEMENU", menu);
            // NAMEMENU: 18 contiguous 12-byte slots from 36460.
            menu.Add(new StrMenu(36460u, 12));
            menu.Add(new StrMenu(36472u, 12));
            menu.Add(new StrMenu(36484u, 12));
            menu.Add(new StrMenu(36496u, 12));
            menu.Add(new StrMenu(36508u, 12));
            menu.Add(new StrMenu(36520u, 12));
            menu.Add(new StrMenu(36532u, 12));
            menu.Add(new StrMenu(36544u, 12));
            menu.Add(new StrMenu(36556u, 12));
            menu.Add(new StrMenu(36568u, 12));
            menu.Add(new StrMenu(36580u, 12));
            menu.Add(new StrMenu(36592u, 12));
            menu.Add(new StrMenu(36604u, 12));
            menu.Add(new StrMenu(36616u, 12));
            menu.Add(new StrMenu(36628u, 12));
            menu.Add(new StrMenu(36640u, 12));
            menu.Add(new StrMenu(36652u, 12));
            menu.Add(new StrMenu(36664u, 12));

            menu = new List<StrMenu>();
            m_menuData.Add("SAVEMENU", menu);
            // SAVEMENU: 55 slots. The first, 20 bytes at 61212, stands alone. The rest run
            // contiguously from 77128, 36 of 50 bytes then 18 of 64, ending at 80016 + 64 = 80080.
            menu.Add(new StrMenu(61212u, 20));
            menu.Add(new StrMenu(77128u, 50));
            menu.Add(new StrMenu(77178u, 50));
            menu.Add(new StrMenu(77228u, 50));
            menu.Add(new StrMenu(77278u, 50));
            menu.Add(new StrMenu(77328u, 50));
            menu.Add(new StrMenu(77378u, 50));
            menu.Add(new StrMenu(77428u, 50));
            menu.Add(new StrMenu(77478u, 50));
            menu.Add(new StrMenu(77528u, 50));
            menu.Add(new StrMenu(77578u, 50));
            menu.Add(new StrMenu(77628u, 50));
            menu.Add(new StrMenu(77678u, 50));
            menu.Add(new StrMenu(77728u, 50));
            menu.Add(new StrMenu(77778u, 50));
            menu.Add(new StrMenu(77828u, 50));
            menu.Add(new StrMenu(77878u, 50));
            menu.Add(new StrMenu(77928u, 50));
            menu.Add(new StrMenu(77978u, 50));
            menu.Add(new StrMenu(78028u, 50));
            menu.Add(new StrMenu(78078u, 50));
            menu.Add(new StrMenu(78128u, 50));
            menu.Add(new StrMenu(78178u, 50));
            menu.Add(new StrMenu(78228u, 50));
            menu.Add(new StrMenu(78278u, 50));
            menu.Add(new StrMenu(78328u, 50));
            menu.Add(new StrMenu(78378u, 50));
            menu.Add(new StrMenu(78428u, 50));
            menu.Add(new StrMenu(78478u, 50));
            menu.Add(new StrMenu(78528u, 50));
            menu.Add(new StrMenu(78578u, 50));
            menu.Add(new StrMenu(78628u, 50));
            menu.Add(new StrMenu(78678u, 50));
            menu.Add(new StrMenu(78728u, 50));
            menu.Add(new StrMenu(78778u, 50));
            menu.Add(new StrMenu(78828u, 50));
            menu.Add(new StrMenu(78878u, 50));
            menu.Add(new StrMenu(78928u, 64));
            menu.Add(new StrMenu(78992u, 64));
            menu.Add(new StrMenu(79056u, 64));
            menu.Add(new StrMenu(79120u, 64));
            menu.Add(new StrMenu(79184u, 64));
            menu.Add(new StrMenu(79248u, 64));
            menu.Add(new StrMenu(79312u, 64));
            menu.Add(new StrMenu(79376u, 64));
            menu.Add(new StrMenu(79440u, 64));
            menu.Add(new StrMenu(79504u, 64));
            menu.Add(new StrMenu(79568u, 64));
            menu.Add(new StrMenu(79632u, 64));
            menu.Add(new StrMenu(79696u, 64));
            menu.Add(new StrMenu(79760u, 64));
            menu.Add(new StrMenu(79824u, 64));
            menu.Add(new StrMenu(79888u, 64));
            menu.Add(new StrMenu(79952u, 64));
            menu.Add(new StrMenu(80016u, 64));

            menu = new List<StrMenu>();
            m_menuData.Add("SHOPMENU", menu);
            // SHOPMENU: 119 slots in separate runs: 9 of 20 bytes and 8 of 46 from 17304, another
            // 8 of 46 from 19140, and 94 mixed slots from 27516 ending before 29738, including a
            // 4-byte slot at 28836.
            menu.Add(new StrMenu(17304u, 20));
            menu.Add(new StrMenu(17324u, 20));
            menu.Add(new StrMenu(17344u, 20));
            menu.Add(new StrMenu(17364u, 20));
            menu.Add(new StrMenu(17384u, 20));
            menu.Add(new StrMenu(17404u, 20));
            menu.Add(new StrMenu(17424u, 20));
            menu.Add(new StrMenu(17444u, 20));
            menu.Add(new StrMenu(17464u, 20));
            menu.Add(new StrMenu(17484u, 46));
            menu.Add(new StrMenu(17530u, 46));
            menu.Add(new StrMenu(17576u, 46));
            menu.Add(new StrMenu(17622u, 46));
            menu.Add(new StrMenu(17668u, 46));
            menu.Add(new StrMenu(17714u, 46));
            menu.Add(new StrMenu(17760u, 46));
            menu.Add(new StrMenu(17806u, 46));
            menu.Add(new StrMenu(19140u, 46));
            menu.Add(new StrMenu(19186u, 46));
            menu.Add(new StrMenu(19232u, 46));
            menu.Add(new StrMenu(19278u, 46));
            menu.Add(new StrMenu(19324u, 46));
            menu.Add(new StrMenu(19370u, 46));
            menu.Add(new StrMenu(19416u, 46));
            menu.Add(new StrMenu(19462u, 46));
            menu.Add(new StrMenu(27516u, 10));
            menu.Add(new StrMenu(27526u, 10));
            menu.Add(new StrMenu(27536u, 10));
            menu.Add(new StrMenu(27546u, 10));
            menu.Add(new StrMenu(27556u, 10));
            menu.Add(new StrMenu(27566u, 10));
            menu.Add(new StrMenu(27576u, 10));
            menu.Add(new StrMenu(27586u, 10));
            menu.Add(new StrMenu(27596u, 12));
            menu.Add(new StrMenu(27608u, 34));
            menu.Add(new StrMenu(27642u, 34));
            menu.Add(new StrMenu(27676u, 34));
            menu.Add(new StrMenu(27710u, 34));
            menu.Add(new StrMenu(27744u, 26));
            menu.Add(new StrMenu(27770u, 26));
            menu.Add(new StrMenu(27796u, 26));
            menu.Add(new StrMenu(27822u, 26));
            menu.Add(new StrMenu(27848u, 26));
            menu.Add(new StrMenu(27874u, 26));
            menu.Add(new StrMenu(27900u, 26));
            menu.Add(new StrMenu(27926u, 26));
            menu.Add(new StrMenu(27952u, 26));
            menu.Add(new StrMenu(27978u, 26));
            menu.Add(new StrMenu(28004u, 26));
            menu.Add(new StrMenu(28030u, 26));
            menu.Add(new StrMenu(28056u, 26));
            menu.Add(new StrMenu(28082u, 26));
            menu.Add(new StrMenu(28108u, 26));
            menu.Add(new StrMenu(28134u, 26));
            menu.Add(new StrMenu(28160u, 26));
            menu.Add(new StrMenu(28186u, 26));
            menu.Add(new StrMenu(28212u, 26));
            menu.Add(new StrMenu(28238u, 26));
            menu.Add(new StrMenu(28264u, 26));
            menu.Add(new StrMenu(28290u, 26));
            menu.Add(new StrMenu(28316u, 26));
            menu.Add(new StrMenu(28342u, 26));
            menu.Add(new StrMenu(28368u, 26));
            menu.Add(new StrMenu(28394u, 26));
            menu.Add(new StrMenu(28420u, 26));
            menu.Add(new StrMenu(28446u, 26));
            menu.Add(new StrMenu(28472u, 26));
            menu.Add(new StrMenu(28498u, 26));
            menu.Add(new StrMenu(28524u, 26));
            menu.Add(new StrMenu(28550u, 26));
            menu.Add(new StrMenu(28576u, 26));
            menu.Add(new StrMenu(28602u, 26));
            menu.Add(new StrMenu(28628u, 26));
            menu.Add(new StrMenu(28654u, 26));
            menu.Add(new StrMenu(28680u, 26));
            menu.Add(new StrMenu(28706u, 26));
            menu.Add(new StrMenu(28732u, 26));
            menu.Add(new StrMenu(28758u, 26));
            menu.Add(new StrMenu(28784u, 26));
            menu.Add(new StrMenu(28810u, 26));
            menu.Add(new StrMenu(28836u, 4));
            menu.Add(new StrMenu(28840u, 30));
            menu.Add(new StrMenu(28870u, 30));
            menu.Add(new StrMenu(28900u, 30));
            menu.Add(new StrMenu(28930u, 30));
            menu.Add(new StrMenu(28960u, 32));
            menu.Add(new StrMenu(28992u, 24));
            menu.Add(new StrMenu(29016u, 24));
            menu.Add(new StrMenu(29040u, 24));
            menu.Add(new StrMenu(29064u, 24));
            menu.Add(new StrMenu(29088u, 24));
            menu.Add(new StrMenu(29112u, 24));
            menu.Add(new StrMenu(29136u, 24));
            menu.Add(new StrMenu(29160u, 24));
            menu.Add(new StrMenu(29184u, 24));
            menu.Add(new StrMenu(29208u, 24));
            menu.Add(new StrMenu(29232u, 22));
            menu.Add(new StrMenu(29254u, 22));
            menu.Add(new StrMenu(29276u, 22));
            menu.Add(new StrMenu(29298u, 22));
            menu.Add(new StrMenu(29320u, 22));
            menu.Add(new StrMenu(29342u, 22));
            menu.Add(new StrMenu(29364u, 22));
            menu.Add(new StrMenu(29386u, 22));
            menu.Add(new StrMenu(29408u, 22));
            menu.Add(new StrMenu(29430u, 22));
            menu.Add(new StrMenu(29452u, 22));
            menu.Add(new StrMenu(29474u, 22));
            menu.Add(new StrMenu(29496u, 22));
            menu.Add(new StrMenu(29518u, 22));
            menu.Add(new StrMenu(29540u, 22));
            menu.Add(new StrMenu(29562u, 22));
            menu.Add(new StrMenu(29584u, 22));
            menu.Add(new StrMenu(29606u, 22));
            menu.Add(new StrMenu(29628u, 22));
            menu.Add(new StrMenu(29650u, 22));
            menu.Add(new StrMenu(29672u, 22));
            menu.Add(new StrMenu(29694u, 22));
            menu.Add(new StrMenu(29716u, 22));

            menu = new List<StrMenu>();
            m_menuData.Add("STATMENU", menu);
            // STATMENU: 63 contiguous slots from 6496 to 7830, made up of eight of 10 bytes, one
            // of 12, 27 of 20 and 27 of 26; e.g. 6566 + 10 = 6576 and 6576 + 12 = 6588.
            menu.Add(new StrMenu(6496u, 10));
            menu.Add(new StrMenu(6506u, 10));
            menu.Add(new StrMenu(6516u, 10));
            menu.Add(new StrMenu(6526u, 10));
            menu.Add(new StrMenu(6536u, 10));
            menu.Add(new StrMenu(6546u, 10));
            menu.Add(new StrMenu(6556u, 10));
            menu.Add(new StrMenu(6566u, 10));
            menu.Add(new StrMenu(6576u, 12));
            menu.Add(new StrMenu(6588u, 20));
            menu.Add(new StrMenu(6608u, 20));
            menu.Add(new StrMenu(6628u, 20));
            menu.Add(new StrMenu(6648u, 20));
            menu.Add(new StrMenu(6668u, 20));
            menu.Add(new StrMenu(6688u, 20));
            menu.Add(new StrMenu(6708u, 20));
            menu.Add(new StrMenu(6728u, 20));
            menu.Add(new StrMenu(6748u, 20));
            menu.Add(new StrMenu(6768u, 20));
            menu.Add(new StrMenu(6788u, 20));
            menu.Add(new StrMenu(6808u, 20));
            menu.Add(new StrMenu(6828u, 20));
            menu.Add(new StrMenu(6848u, 20));
            menu.Add(new StrMenu(6868u, 20));
            menu.Add(new StrMenu(6888u, 20));
            menu.Add(new StrMenu(6908u, 20));
            menu.Add(new StrMenu(6928u, 20));
            menu.Add(new StrMenu(6948u, 20));
            menu.Add(new StrMenu(6968u, 20));
            menu.Add(new StrMenu(6988u, 20));
            menu.Add(new StrMenu(7008u, 20));
            menu.Add(new StrMenu(7028u, 20));
            menu.Add(new StrMenu(7048u, 20));
            menu.Add(new StrMenu(7068u, 20));
            menu.Add(new StrMenu(7088u, 20));
            menu.Add(new StrMenu(7108u, 20));
            menu.Add(new StrMenu(7128u, 26));
            menu.Add(new StrMenu(7154u, 26));
            menu.Add(new StrMenu(7180u, 26));
            menu.Add(new StrMenu(7206u, 26));
            menu.Add(new StrMenu(7232u, 26));
            menu.Add(new StrMenu(7258u, 26));
            menu.Add(new StrMenu(7284u, 26));
            menu.Add(new StrMenu(7310u, 26));
            menu.Add(new StrMenu(7336u, 26));
            menu.Add(new StrMenu(7362u, 26));
            menu.Add(new StrMenu(7388u, 26));
            menu.Add(new StrMenu(7414u, 26));
            menu.Add(new StrMenu(7440u, 26));
            menu.Add(new StrMenu(7466u, 26));
            menu.Add(new StrMenu(7492u, 26));
            menu.Add(new StrMenu(7518u, 26));
            menu.Add(new StrMenu(7544u, 26));
            menu.Add(new StrMenu(7570u, 26));
            menu.Add(new StrMenu(7596u, 26));
            menu.Add(new StrMenu(7622u, 26));
            menu.Add(new StrMenu(7648u, 26));
            menu.Add(new StrMenu(7674u, 26));
            menu.Add(new StrMenu(7700u, 26));
            menu.Add(new StrMenu(7726u, 26));
            menu.Add(new StrMenu(7752u, 26));
            menu.Add(new StrMenu(7778u, 26));
            menu.Add(new StrMenu(7804u, 26));
        }
    }
}
