/*
 * Stores a 16-bit triangle number and a switch byte, with Crossing true when the switch is 0.
 */
using System;

namespace soldier.Events
{
    public class EVT_IDLCK : FF7EventObject
    {
        public EVT_IDLCK()
            : base(eventOpCodes.EVT_IDLCK)
        { }

        public UInt16 Triangle
        {
            get { return (UInt16)this.Params["Triangle"]; }
            set { this.Params["Triangle"] = (long)value; }
        }
        public bool Crossing
        {
            get { return this.Params["Switch"] == 0; }
            // The flag is inverted: true writes 0 and false writes 1, and any nonzero byte reads
            // as false.
            set { this.Params["Switch"] = (value ? 0L : 1L); }
        }

        internal override void DecodeData()
        {
            this.Params.Clear();
            // Reads a little-endian word from bytes 1 and 2: bytes 0x34, 0x12 give 0x12*256 + 0x34
            // = 4660.
            this.Params.Add("Triangle", (long)this.Data[2] * 256L + (long)this.Data[1]);
            this.Params.Add("Switch", (long)this.Data[3]);
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
            this.Data[1] = (byte)((UInt16)this.Params["Triangle"] & 0xFF);
            this.Data[2] = (byte)((UInt16)this.Params["Triangle"] >> 8);
            this.Data[3] = (byte)this.Params["Switch"];
        }
    }
}
