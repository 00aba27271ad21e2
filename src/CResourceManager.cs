using System;
using System.Text;

namespace soldier
{
    /// <summary>
    /// Character table of the game text. A game string holds one char per byte (char value = byte
    /// value); DecodeString turns it into readable text and EncodeString turns that text back into
    /// the same bytes. A byte with no character reads as a tag: {END}, {EOL}, {PAUSE} and {CHOICE}
    /// for the control bytes of field text, {XX} (two uppercase hex digits) for any other.
    /// </summary>
    public class CResourceManager
    {
        /// <summary>
        /// Marks a byte with no character of its own in EXTENDED.
        /// </summary>
        private const char NONE = '∅';

        /// <summary>
        /// Characters of the bytes 0x60 to 0xD3, row by row; the bytes 0x00-0x5E are ASCII 0x20-0x7E.
        /// </summary>
        private const string EXTENDED =
            "ÄÁÇÉÑÖÜáàâäãåçéèêëíìîïñóòôöõúùûü⌘°¢£ÙÛ¶ß®©™´¨≠ÆØ∞±≤≥¥µ∂ΣΠπ⌡ªºΩæø" +
            "¿¡¬√ƒ≈∆«»…∅ÀÃÕŒœ–—“”‘’÷◊ÿŸ⁄¤‹›ﬁﬂ■▪‚„‰ÂÊËÁÈÍÎÏÌÓÔ∅ÒÙÛ";

        private soldier.Properties.Settings m_myParams;

        /// <summary>
        /// The text of each byte: its character, or its tag in braces.
        /// </summary>
        private string[] m_table;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="p_data">Field text reads its control bytes as named tags, kernel text does not</param>
        /// <param name="p_region">Region of the table; PAL is the only one</param>
        public CResourceManager(eAsciiTableData p_data, eAsciiTableRegion p_region)
        {
            m_myParams = new soldier.Properties.Settings();
            m_table = new string[256];
            for (int i = 0; i < m_table.Length; i++)
            {
                char _c = NONE;
                if (i < 0x5F)
                    _c = (char)(i + 0x20);
                else if (i >= 0x60 && i < 0x60 + EXTENDED.Length)
                    _c = EXTENDED[i - 0x60];
                // '{' opens the tags, so its byte reads as a tag too and the text stays unambiguous.
                m_table[i] = (_c == NONE || _c == '{') ? "{" + i.ToString("X2") + "}" : _c.ToString();
            }
            if (p_data == eAsciiTableData.FIELD)
            {
                m_table[m_myParams.END_TEXT] = "{END}";
                m_table[m_myParams.EOL] = "{EOL}";
                m_table[m_myParams.PAUSE] = "{PAUSE}";
                m_table[m_myParams.CHOICE] = "{CHOICE}";
            }
        }

        /// <summary>
        /// Turns a game string (one char per byte) into text.
        /// </summary>
        public string DecodeString(string p_str)
        {
            StringBuilder _res = new StringBuilder();
            foreach (char _c in p_str)
                _res.Append(m_table[_c]);
            return _res.ToString();
        }

        /// <summary>
        /// Turns text back into a game string (one char per byte). A character that stands at two
        /// bytes takes the first one. Throws FF7Exception on a character or tag with no byte.
        /// </summary>
        public string EncodeString(string p_str)
        {
            StringBuilder _res = new StringBuilder();
            int i = 0;
            while (i < p_str.Length)
            {
                // A tag runs up to its '}', anything else is one character.
                int _len = 1;
                if (p_str[i] == '{' && p_str.IndexOf('}', i) > i)
                    _len = p_str.IndexOf('}', i) - i + 1;
                string _token = p_str.Substring(i, _len);
                int _byte = Array.IndexOf(m_table, _token);
                if (_byte < 0)
                    throw new FF7Exception("Cannot encode \"" + _token + "\" at " + i);
                _res.Append((char)_byte);
                i += _len;
            }
            return _res.ToString();
        }
    }
}
