namespace soldier.Events
{
    /// <summary>
    /// Command with no parameters: only the opcode byte is encoded.
    /// </summary>
    public class EVT_GAMEOVER : FF7EventObject
    {
        public EVT_GAMEOVER()
            : base(eventOpCodes.EVT_GAMEOVER)
        { }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            Params.Clear();
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
        }
    }
}
