/*
 * Holds one switch byte. DecodeData reads it from byte 1, and EncodeData writes it after the
 * opcode.
 */
namespace soldier.Events
{
    public class EVT_MULCK : FF7EventObject
    {
        public EVT_MULCK()
            : base(eventOpCodes.EVT_MULCK)
        { }

        public bool Switch
        {
            // Only a byte of exactly 1 reads as true; 0 and every other value read as false.
            get { return this.Params["Switch"] == 1L; }
            set { this.Params["Switch"] = (value ? 1L : 0L); }
        }

        internal override void DecodeData()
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
