/*
 * Tests the menu text file, the world message file and the character table, each against files
 * built byte by byte in a temp folder that belongs to one test instance. The helpers turn plain
 * ASCII into game bytes by subtracting 0x20 and pack a message table into a gzip world file with a
 * two-int header. The menu and world tests load a file before saving to it. The world save takes
 * no path and writes back to the file that was read last.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.GZip;
using Xunit;

namespace soldier.Tests
{
    /// <summary>
    /// Menu and world text files, built in a temp folder, and the character table.
    /// </summary>
    public class TextTests : IDisposable
    {
        /// <summary>
        /// The 51 slots of 68 bytes from offset 6956 take 3468 bytes and end at 10424, exactly
        /// MENU_SIZE.
        /// </summary>
        private const int MENU_SIZE = 10424;
        private const int FIRST_SLOT = 6956;
        private const int SLOT_LEN = 68;
        /// <summary>
        /// The message table runs from WORLD_TABLE to the end of the buffer, which gives it 0x1000
        /// bytes.
        /// </summary>
        private const int WORLD_SIZE = 0x1F5B4;
        private const int WORLD_TABLE = 0x1E5B4;

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder, and Dispose
        /// removes it.
        /// </summary>
        private string m_dir;

        public TextTests()
        {
            // The "N" format gives 32 hex digits with no hyphens, so parallel tests never share a
            // folder.
            m_dir = Path.Combine(Path.GetTempPath(), "soldier_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
        }

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        #region Helpers
        /// <summary>
        /// Game bytes of plain ASCII text: each char minus 0x20.
        /// </summary>
        private static byte[] Game(string p_ascii)
        {
            // For example, 'H' (0x48) becomes 0x28 and a space becomes 0.
            return p_ascii.Select(c => (byte)(c - 0x20)).ToArray();
        }

        /// <summary>
        /// A world file: header (uncompressed size, compressed size), then the gzip of a buffer that
        /// holds the message table.
        /// </summary>
        private string WriteWorldFile(params byte[][] p_msgs)
        {
            byte[] _data = new byte[WORLD_SIZE];
            // The table starts with the message count as a 16-bit value.
            BitConverter.GetBytes((ushort)p_msgs.Length).CopyTo(_data, WORLD_TABLE);
            // Offsets count from the table start. The first message follows the count and one
            // 2-byte offset per message, so with two messages it starts at 6.
            int _offset = 2 + 2 * p_msgs.Length;
            for (int i = 0; i < p_msgs.Length; i++)
            {
                BitConverter.GetBytes((ushort)_offset).CopyTo(_data, WORLD_TABLE + 2 + 2 * i);
                p_msgs[i].CopyTo(_data, WORLD_TABLE + _offset);
                _offset += p_msgs[i].Length;
            }
            // Disposing the gzip stream writes its trailer. ToArray is called after that, and it
            // still works on the closed MemoryStream.
            MemoryStream _zip = new MemoryStream();
            using (GZipOutputStream _gz = new GZipOutputStream(_zip))
                _gz.Write(_data, 0, _data.Length);
            byte[] _comp = _zip.ToArray();
            string _path = Path.Combine(m_dir, "WM0.MES");
            // The header is the uncompressed size and then the compressed length, as two 4-byte
            // ints, followed by the gzip data.
            File.WriteAllBytes(_path, BitConverter.GetBytes(WORLD_SIZE)
                .Concat(BitConverter.GetBytes(_comp.Length)).Concat(_comp).ToArray());
            return _path;
        }
        #endregion

        [Fact]
        public void MenuLoadFile_ReadsTextsSlotBySlot()
        {
            byte[] _file = new byte[MENU_SIZE];
            // 0xFF ends each text, and the rest of the file stays zero.
            Game("Hello").Concat(new byte[] { 0xFF }).ToArray().CopyTo(_file, FIRST_SLOT);
            Game("Bye").Concat(new byte[] { 0xFF }).ToArray().CopyTo(_file, FIRST_SLOT + SLOT_LEN);
            string _path = Path.Combine(m_dir, "CNFGMENU.MNU");
            File.WriteAllBytes(_path, _file);

            List<string> _texts = new CMenuManager().LoadFile(_path);

            // The count is 51 because every slot gives an entry, even the empty ones.
            Assert.Equal(51, _texts.Count);
            Assert.Equal("Hello", _texts[0]);
            Assert.Equal("Bye", _texts[1]);
        }

        [Fact]
        public void MenuSaveFile_WritesSlotsOnlyAndRefusesTooLongText()
        {
            // A larger file than the slots need, so bytes after them are checked too.
            byte[] _file = Enumerable.Range(0, MENU_SIZE + 100).Select(i => (byte)(i % 251 + 1)).ToArray();
            string _path = Path.Combine(m_dir, "CNFGMENU.MNU");
            File.WriteAllBytes(_path, _file);
            CMenuManager _menu = new CMenuManager();
            _menu.LoadFile(_path);
            // There is one text for each of the 51 slots.
            List<string> _texts = Enumerable.Range(0, 51).Select(i => "Text " + i).ToList();
            _texts[0] = "Café";

            _menu.SaveFile(_texts, _path);

            byte[] _saved = File.ReadAllBytes(_path);
            byte[] _expected = (byte[])_file.Clone();
            for (int i = 0; i < 51; i++)
            {
                byte[] _slot = new byte[SLOT_LEN];
                // A saved slot holds the game bytes padded with zeros to 68 bytes, with no 0xFF
                // after them.
                Game(i == 0 ? "Caf" : _texts[i]).CopyTo(_slot, 0);
                if (i == 0)
                    _slot[3] = 0x6E; // é
                _slot.CopyTo(_expected, FIRST_SLOT + i * SLOT_LEN);
            }
            // Bytes before the first slot and after the last one, including the extra 100, must
            // come back unchanged.
            Assert.Equal(_expected, _saved);

            // This text is 69 characters, one more than a slot holds.
            _texts[1] = new string('x', SLOT_LEN + 1);
            Assert.Throws<FF7Exception>(() => _menu.SaveFile(_texts, _path));
            // The file is unchanged after the throw, so the length check comes before any write.
            Assert.Equal(_saved, File.ReadAllBytes(_path));
        }

        [Fact]
        public void WorldGetMessages_ReadsMessageTable()
        {
            string _path = WriteWorldFile(
                Game("Hi").Concat(new byte[] { 0xFF }).ToArray(),
                Game("Caf").Concat(new byte[] { 0x6E, 0xE7 }).Concat(Game(" ok")).Concat(new byte[] { 0xFF }).ToArray());

            List<string> _msgs = new CWorldManager().GetMessages(_path);

            // In the second message, 0x6E reads as é, 0xE7 reads as {EOL}, and 0xFF reads as
            // {END}.
            Assert.Equal(new List<string> { "Hi{END}", "Café{EOL} ok{END}" }, _msgs);
        }

        [Fact]
        public void WorldSetMessages_WritesFileThatReadsBack()
        {
            string _path = WriteWorldFile(Game("Hi").Concat(new byte[] { 0xFF }).ToArray());
            CWorldManager _world = new CWorldManager();
            _world.GetMessages(_path);
            List<string> _msgs = new List<string> { "Café{EOL}über{END}", "Ok{PAUSE}{END}", "{CHOICE}Non{END}" };
            // This copy checks that SetMessages leaves the caller's list unchanged.
            List<string> _copy = new List<string>(_msgs);

            _world.SetMessages(_msgs);

            Assert.Equal(_copy, _msgs);
            byte[] _file = File.ReadAllBytes(_path);
            Assert.Equal(WORLD_SIZE, BitConverter.ToInt32(_file, 0));
            // The stored compressed length equals the file size minus the 8-byte header.
            Assert.Equal(_file.Length - 8, BitConverter.ToInt32(_file, 4));
            Assert.Equal(_copy, new CWorldManager().GetMessages(_path));
        }

        [Fact]
        public void TextTable_DecodesTagsAndEncodesBackOrThrows()
        {
            CResourceManager _field = new CResourceManager(eAsciiTableData.FIELD, eAsciiTableRegion.PAL);
            CResourceManager _kernel = new CResourceManager(eAsciiTableData.KERNEL, eAsciiTableRegion.PAL);
            // Both tables decode these same bytes so their outputs can be compared.
            string _game = new string(new[] { (char)0x00, (char)0x5E, (char)0x5B, (char)0x5F, (char)0x60,
                (char)0xD3, (char)0xD4, (char)0xE0, (char)0xE7, (char)0xE8, (char)0xFF });

            // The field table reads 0xE0, 0xE7, 0xE8 and 0xFF as tags, while the kernel table
            // writes them as hex in braces.
            Assert.Equal(" ~{5B}{5F}ÄÛ{D4}{CHOICE}{EOL}{PAUSE}{END}", _field.DecodeString(_game));
            Assert.Equal(" ~{5B}{5F}ÄÛ{D4}{E0}{E7}{E8}{FF}", _kernel.DecodeString(_game));

            // Every byte comes back, except the second places of Á, Ù and Û, which encode to the first.
            string _all = new string(Enumerable.Range(0, 256).Select(b => (char)b)
                .Where(c => c != 0xC8 && c != 0xD2 && c != 0xD3).ToArray());
            Assert.Equal(_all, _field.EncodeString(_field.DecodeString(_all)));
            Assert.Equal(_all, _kernel.EncodeString(_kernel.DecodeString(_all)));
            // Ù has two byte places and encodes to the first one, 0x84.
            Assert.Equal("\u0084", _field.EncodeString("Ù"));

            // These throw because '€' has no byte, the brace in "a{b" is never closed, and the
            // kernel table has no {EOL} tag.
            Assert.Throws<FF7Exception>(() => _field.EncodeString("5 €"));
            Assert.Throws<FF7Exception>(() => _field.EncodeString("a{b"));
            Assert.Throws<FF7Exception>(() => _kernel.EncodeString("a{EOL}"));
        }
    }
}
