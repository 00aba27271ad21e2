/*
 * Stores an animation byte and an action byte for one event. DecodeData copies bytes 1 and 3 into
 * Params, and EncodeData writes them back after the opcode.
 */
using System;

namespace soldier.Events
{
    public class EVT_CCANM : FF7EventObject
    {
        public EVT_CCANM()
            : base(eventOpCodes.EVT_CCANM)
        { }

        public byte Animation
        {
            get { return (byte)this.Params["Animation"]; }
            set { this.Params["Animation"] = (long)value; }
        }
        public byte Action
        {
            get { return (byte)this.Params["Action"]; }
            set { this.Params["Action"] = (long)value; }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            Params.Clear();
            Params.Add("Animation", (long)this.Data[1]);
            Params.Add("Action", (long)this.Data[3]);
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
            this.Data[1] = Animation;
            // DecodeData never reads byte 2, and encoding always writes 0x01 there, so decoded
            // bytes round-trip unchanged only when byte 2 was 0x01.
            this.Data[2] = 0x01;
            this.Data[3] = Action;
        }
    }
}
