/*
 * Stores one switch byte, read from byte 1 and written back after the opcode.
 */
namespace soldier.Events
{
    public class EVT_UC : FF7EventObject
    {
        public EVT_UC()
            : base(eventOpCodes.EVT_UC)
        { }

        public bool Movability
        {
            // Movability is inverted: true stores 0 and false stores 1, and any nonzero byte reads
            // as false.
            get { return this.Params["Switch"] == 0; }
            set { this.Params["Switch"] = (value ? 0L : 1L); }
        }
        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();
            this.Params.Add("Switch", (long)this.Data[1]);
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
            this.Data[1] = (byte)this.Params["Switch"];
        }
    }
}
