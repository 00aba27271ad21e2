/*
 * Packs one 32-bit battle-property value, most significant byte first, into bytes 1 to 4 after the
 * opcode. DecodeData rebuilds it in Params and EncodeData splits it back out.
 */
using System;

namespace soldier.Events
{
    public class EVT_BTMD2 : FF7EventObject
    {
        public BattleProperty BattleProperties
        { 
            get { return (BattleProperty)Params["BattleProperties"]; }
            set { Params["BattleProperties"] = (uint)value; }
        }

        public EVT_BTMD2() : base(eventOpCodes.EVT_BTMD2) { }

        internal override void DecodeData()
        {
            Params.Clear();
            Params.Add("BattleProperties", 0);
            // Each byte is multiplied by its weight, so bytes 01 02 03 04 give 0x01020304.
            Params["BattleProperties"] += Data[1] * 0x1000000;
            Params["BattleProperties"] += Data[2] * 0x10000;
            Params["BattleProperties"] += Data[3] * 0x100;
            Params["BattleProperties"] += Data[4];
        }
        
        internal override void EncodeData()
        {
            Data = new byte[(int)this.Size];

            Data[0] = (byte)OpCode;
            // On a little-endian host, index 3 of GetBytes is the top byte, which matches the
            // order DecodeData reads.
            Data[1] = BitConverter.GetBytes(Params["BattleProperties"])[3];
            Data[2] = BitConverter.GetBytes(Params["BattleProperties"])[2];
            Data[3] = BitConverter.GetBytes(Params["BattleProperties"])[1];
            Data[4] = BitConverter.GetBytes(Params["BattleProperties"])[0];
        }
    }
}
