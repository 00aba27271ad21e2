/*
 * Builds a small raw disc image with ISO 9660 directory records in 2352-byte sectors. It checks
 * that CMenuManager.SaveFileInIso and CWorldManager.SetMessages write an edited file back into the
 * image, and that CUpdateManager.UpdateFile refuses an unknown name or data too large. Every image
 * byte first gets a repeating pattern, so comparing whole images shows any byte written outside a
 * file's user data. Each test gets its own temporary directory from the constructor, removed again
 * in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.GZip;
using Xunit;

namespace soldier.Tests
{
    /// <summary>
    /// Menu and world texts written into a file inside a disc image made here.
    /// </summary>
    public class IsoTests : IDisposable
    {
        #region Constants

        /// <summary>
        /// A raw sector: a 24-byte head, 2048 user bytes, then the remaining 280 bytes of error
        /// codes.
        /// </summary>
        private const int S_SIZE = 2352;
        private const int H_SIZE = 24;
        private const int D_SIZE = 2048;

        /// <summary>
        /// Image layout: PVD 16, root directory 17, MENU directory 18, CNFGMENU.MNU 19-24, the
        /// world file 25-26
        /// </summary>
        private const int MENU_SECTOR = 19;
        private const int WORLD_SECTOR = 25;
        /// <summary>
        /// Sectors 0 to 26.
        /// </summary>
        private const int NB_SECTORS = 27;

        /// <summary>
        /// Position in the image of the world file's record: third record of the root directory
        /// </summary>
        private const int WORLD_RECORD = 17 * S_SIZE + H_SIZE + 68;

        #endregion

        /// <summary>
        /// The per-test folder for the input files, the image and the extracted copy.
        /// </summary>
        private string m_dir;

        public IsoTests()
        {
            // A new GUID name for each instance keeps tests apart, as xUnit builds a new instance
            // for each test.
            m_dir = Path.Combine(Path.GetTempPath(), "isotests_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            // Recursive, so the "out" folder goes too.
            Directory.Delete(m_dir, true);
        }

        #region Helpers

        /// <summary>
        /// Copies p_data into the user bytes of sectors from p_sector on
        /// </summary>
        private static void Put(byte[] p_iso, int p_sector, byte[] p_data)
        {
            // Only the user bytes after each head are written; the last sector gets what is left,
            // so its tail keeps the pattern.
            for (int i = 0; i * D_SIZE < p_data.Length; i++)
                Array.Copy(p_data, i * D_SIZE, p_iso, (p_sector + i) * S_SIZE + H_SIZE, Math.Min(D_SIZE, p_data.Length - i * D_SIZE));
        }

        /// <summary>
        /// Writes a directory record and returns the position of the next one
        /// </summary>
        private static int Record(byte[] p_dir, int p_pos, string p_name, int p_sector, int p_size, bool p_isDir)
        {
            // 33 fixed bytes, the name and a pad byte when the name length is even, so each record
            // has an even length: "MENU" gives 33 + 4 + 1 = 38.
            int _len = 33 + p_name.Length + (p_name.Length + 1) % 2;
            p_dir[p_pos] = (byte)_len;
            byte[] _sector = BitConverter.GetBytes(p_sector);
            byte[] _size = BitConverter.GetBytes(p_size);
            for (int i = 0; i < 4; i++)
            {
                // Extent and size are stored both-endian: little-endian at 2 and 10, big-endian at
                // 6 and 14, written in reverse down to 9 and 17.
                p_dir[p_pos + 2 + i] = _sector[i];
                p_dir[p_pos + 9 - i] = _sector[i];
                p_dir[p_pos + 10 + i] = _size[i];
                p_dir[p_pos + 17 - i] = _size[i];
            }
            // Flag 2 at offset 25 marks a directory.
            p_dir[p_pos + 25] = (byte)(p_isDir ? 2 : 0);
            p_dir[p_pos + 32] = (byte)p_name.Length;
            Encoding.ASCII.GetBytes(p_name, 0, p_name.Length, p_dir, p_pos + 33);
            return p_pos + _len;
        }

        /// <summary>
        /// Builds an image whose root holds p_worldName (2 sectors) and MENU, which holds
        /// CNFGMENU.MNU. Heads, error codes and unused user bytes carry a pattern.
        /// </summary>
        private string MakeIso(byte[] p_menu, string p_worldName, byte[] p_world)
        {
            byte[] _iso = new byte[NB_SECTORS * S_SIZE];
            for (int i = 0; i < _iso.Length; i++)
                _iso[i] = (byte)(0xA0 + i % 7);

            byte[] _pvd = new byte[D_SIZE];
            _pvd[0] = 1;
            Encoding.ASCII.GetBytes("CD001", 0, 5, _pvd, 1);
            // The PVD holds the root record at offset 156, pointing at sector 17.
            Record(_pvd, 156, "\0", 17, D_SIZE, true);
            byte[] _root = new byte[D_SIZE];
            int _pos = Record(_root, 0, "\0", 17, D_SIZE, true);
            _pos = Record(_root, _pos, "\u0001", 17, D_SIZE, true);
            _pos = Record(_root, _pos, p_worldName + ";1", WORLD_SECTOR, 2 * D_SIZE, false);
            Record(_root, _pos, "MENU", 18, D_SIZE, true);
            byte[] _menuDir = new byte[D_SIZE];
            _pos = Record(_menuDir, 0, "\0", 18, D_SIZE, true);
            _pos = Record(_menuDir, _pos, "\u0001", 17, D_SIZE, true);
            // The record size is the menu's length; 10424 bytes take 6 sectors, since 5 × 2048 =
            // 10240 is too few.
            Record(_menuDir, _pos, "CNFGMENU.MNU;1", MENU_SECTOR, p_menu.Length, false);

            Put(_iso, 16, _pvd);
            Put(_iso, 17, _root);
            Put(_iso, 18, _menuDir);
            Put(_iso, MENU_SECTOR, p_menu);
            Put(_iso, WORLD_SECTOR, p_world);
            string _path = Path.Combine(m_dir, "disc.bin");
            File.WriteAllBytes(_path, _iso);
            return _path;
        }

        /// <summary>
        /// Text to game bytes: ASCII minus 0x20, then END_TEXT
        /// </summary>
        private static byte[] GameText(string p_text)
        {
            byte[] _res = new byte[p_text.Length + 1];
            for (int i = 0; i < p_text.Length; i++)
                _res[i] = (byte)(p_text[i] - 0x20);
            _res[p_text.Length] = 0xFF;
            return _res;
        }

        #endregion

        [Fact]
        public void SaveFileInIso_WritesEditedMenuIntoImage()
        {
            // Text slots are 68 bytes apart from 6956; "Hello" fills the first and "Bye" the
            // second at 6956 + 68.
            byte[] _menu = new byte[10424];
            GameText("Hello").CopyTo(_menu, 6956);
            GameText("Bye").CopyTo(_menu, 7024);
            string _menuPath = Path.Combine(m_dir, "CNFGMENU.MNU");
            File.WriteAllBytes(_menuPath, _menu);
            // The menu exists both as a separate file, which LoadFile reads, and inside the image,
            // which SaveFileInIso edits.
            string _iso = MakeIso(_menu, "WM0.MSG", new byte[100]);
            byte[] _before = File.ReadAllBytes(_iso);

            CMenuManager _mm = new CMenuManager();
            List<string> _texts = _mm.LoadFile(_menuPath);
            Assert.Equal("Hello", _texts[0]);
            Assert.Equal("Bye", _texts[1]);
            _texts[0] = "Hi";
            _mm.SaveFileInIso(_texts, "CNFGMENU.MNU", _iso);

            // Only the user bytes of the menu's sectors change: each slot holds its encoded text,
            // zero-filled
            byte[] _expected = (byte[])_menu.Clone();
            // CResourceManager.EncodeString gives the expected slot bytes; each char is cast to
            // one byte.
            CResourceManager _res = new CResourceManager(eAsciiTableData.KERNEL, eAsciiTableRegion.PAL);
            // 51 slots are checked, from 6956 to 6956 + 51 × 68.
            for (int s = 0; s < 51; s++)
            {
                string _enc = _res.EncodeString(_texts[s]);
                Array.Clear(_expected, 6956 + s * 68, 68);
                for (int i = 0; i < _enc.Length; i++)
                    _expected[6956 + s * 68 + i] = (byte)_enc[i];
            }
            // Makes sure the edit changed the menu: the second byte of slot 0 differs between
            // "Hello" and "Hi".
            Assert.NotEqual(_menu[6957], _expected[6957]);
            // The rest of the last sector is zeroed
            Array.Resize(ref _expected, 6 * D_SIZE);
            byte[] _expectedIso = (byte[])_before.Clone();
            // Written through Put, the expected menu leaves heads and error codes in the pattern,
            // so only user bytes can differ.
            Put(_expectedIso, MENU_SECTOR, _expected);
            Assert.Equal(_expectedIso, File.ReadAllBytes(_iso));
        }

        [Fact]
        public void SetMessagesInIso_WritesWorldFileIntoImage()
        {
            // Message table: count, offsets from the table start, texts
            byte[] _raw = new byte[0x1F5B4];
            byte[] _hello = GameText("Hello");
            byte[] _world = GameText("World");
            // The count sits at 0x1E5B4 and offsets count from there: "Hello" at 6 and "World" at
            // 6 + 6 = 12.
            BitConverter.GetBytes((ushort)2).CopyTo(_raw, 0x1E5B4);
            BitConverter.GetBytes((ushort)6).CopyTo(_raw, 0x1E5B6);
            BitConverter.GetBytes((ushort)(6 + _hello.Length)).CopyTo(_raw, 0x1E5B8);
            _hello.CopyTo(_raw, 0x1E5BA);
            _world.CopyTo(_raw, 0x1E5BA + _hello.Length);
            MemoryStream _zip = new MemoryStream();
            using (GZipOutputStream _gz = new GZipOutputStream(_zip))
                _gz.Write(_raw, 0, _raw.Length);
            byte[] _gzData = _zip.ToArray();
            // Two 4-byte ints in BitConverter order, the raw length then the gzip length, followed
            // by the gzip data.
            byte[] _file = new byte[8 + _gzData.Length];
            BitConverter.GetBytes(_raw.Length).CopyTo(_file, 0);
            BitConverter.GetBytes(_gzData.Length).CopyTo(_file, 4);
            _gzData.CopyTo(_file, 8);
            string _worldPath = Path.Combine(m_dir, "WM0.MSG");
            File.WriteAllBytes(_worldPath, _file);
            // The world file goes both to disk for GetMessages and into the image's two world
            // sectors.
            string _iso = MakeIso(new byte[10424], "WM0.MSG", _file);

            CWorldManager _wm = new CWorldManager();
            List<string> _msgs = _wm.GetMessages(_worldPath);
            Assert.StartsWith("Hello", _msgs[0]);
            _msgs[0] = _msgs[0].Replace("Hello", "Hi there");
            // A copy taken before SetMessages is what the messages read back are compared to.
            List<string> _edited = new List<string>(_msgs);
            _wm.SetMessages(_msgs, _iso);

            // The file comes back out of the image with the size of its record
            byte[] _img = File.ReadAllBytes(_iso);
            int _size = BitConverter.ToInt32(_img, WORLD_RECORD + 10);
            Assert.Equal(_size, (_img[WORLD_RECORD + 14] << 24) | (_img[WORLD_RECORD + 15] << 16) | (_img[WORLD_RECORD + 16] << 8) | _img[WORLD_RECORD + 17]);
            byte[] _out = new byte[_size];
            // Byte i of the file is in sector 25 + i / 2048, at offset 24 + i % 2048.
            for (int i = 0; i < _size; i++)
                _out[i] = _img[(WORLD_SECTOR + i / D_SIZE) * S_SIZE + H_SIZE + i % D_SIZE];
            // The gzip length in the header plus the 8 header bytes fills the recorded size
            // exactly.
            Assert.Equal(_size, 8 + BitConverter.ToInt32(_out, 4));
            // A separate folder lets the copy keep the name WM0.MSG without overwriting the input.
            string _outPath = Path.Combine(Directory.CreateDirectory(Path.Combine(m_dir, "out")).FullName, "WM0.MSG");
            File.WriteAllBytes(_outPath, _out);
            Assert.Equal(_edited, new CWorldManager().GetMessages(_outPath));
        }

        [Fact]
        public void UpdateFile_UnknownNameOrTooLarge_ThrowsAndLeavesImage()
        {
            string _iso = MakeIso(new byte[10424], "WM0.MSG", new byte[100]);
            byte[] _before = File.ReadAllBytes(_iso);
            CUpdateManager _um = new CUpdateManager(_iso);
            Assert.Throws<FF7Exception>(() => _um.UpdateFile("NOFILE.BIN", new byte[10]));
            // One byte more than the 6 sectors from 19 to 24 can hold.
            Assert.Throws<FF7Exception>(() => _um.UpdateFile("CNFGMENU.MNU", new byte[6 * D_SIZE + 1]));
            // Neither failed call changes any byte of the image.
            Assert.Equal(_before, File.ReadAllBytes(_iso));
        }
    }
}
