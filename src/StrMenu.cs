namespace soldier
{
    /// <summary>
    /// One text slot of a menu file: its address and its length in bytes.
    /// </summary>
    public struct StrMenu
    {
        public uint adrMsg;
        public int lenMsg;

        public StrMenu(uint p_adrMsg, int p_lenMsg)
        {
            adrMsg = p_adrMsg;
            lenMsg = p_lenMsg;
        }
    }
}
