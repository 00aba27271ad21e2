/*
 * Holds a window id byte and 16-bit X and Y values for one event. DecodeData reads them from bytes
 * 1 to 5, and EncodeData writes them back in the same order after the opcode.
 */
using System;

namespace soldier.Events
{
    public class EVT_WMOVE : FF7EventObject
    {
        public EVT_WMOVE()
            : base(eventOpCodes.EVT_WMOVE)
        { }

        public byte IdWindow
        {
            get { return (byte)this.Params["IdWindow"]; }
            set { this.Params["IdWindow"] = (long)value; }
        }
        public UInt16 X
        {
            get { return (UInt16)this.Params["X"]; }
            set { this.Params["X"] = (long)value; }
        }
        public UInt16 Y
        {
            get { return (UInt16)this.Params["Y"]; }
            set { this.Params["Y"] = (long)value; }
        }

        internal override void DecodeData() // Décodage complet de la donnée
        {
            Params.Clear();
            Params.Add("IdWindow", (long)this.Data[1]);
            // X and Y are little-endian: bytes 0x40, 0x01 give 0x40 + 1*256 = 320.
            Params.Add("X", (long)this.Data[2] + (long)this.Data[3] * 256L);
            Params.Add("Y", (long)this.Data[4] + (long)this.Data[5] * 256L);
        }
        internal override void EncodeData()
        {
            // Size must be at least 6 so that the writes to indexes 1 to 5 fit.
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
            this.Data[1] = (byte)this.Params["IdWindow"];
            // The low byte goes first and the high byte second, matching DecodeData: 320 writes
            // 0x40 then 0x01.
            this.Data[2] = (byte)((UInt16)this.Params["X"] & 0xFF);
            this.Data[3] = (byte)((UInt16)this.Params["X"] >> 8);
            this.Data[4] = (byte)((UInt16)this.Params["Y"] & 0xFF);
            this.Data[5] = (byte)((UInt16)this.Params["Y"] >> 8);
        }
    }
}
