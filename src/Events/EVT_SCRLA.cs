/*
 * Holds a scroll command: a bank in byte 1, a word-sized speed operand from offset 2, an entity id
 * at byte 4 and a scroll type at byte 5. DecodeData fills Params under Bank, Value, EntityId and
 * Scroll, and EncodeData writes the same fields back in that order.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_SCRLA : FF7EventObject
    {
        public StrVariables Speed
        {
            get { return new StrVariables((eventBanks)Params["Bank"], Params["Value"]); }
            set { Params["Bank"] = (int)value.Bank; Params["Value"] = value.Address; }
        }

        public byte EntityId
        {
            get { return (byte)Params["EntityId"]; }
            set { Params["EntityId"] = value; }
        }

        public ScrollType Scroll
        {
            get { return (ScrollType)Params["Scroll"]; }
            set { Params["Scroll"] = (uint)value; }
        }

        public EVT_SCRLA() : base(eventOpCodes.EVT_SCRLA) { }

        internal override void DecodeData()
        {
            Params.Clear();

            Params.Add("Bank", Data[1]);
            Params.Add("Value", DecodeOper(Data, 2, zlen.Z_WORD));
            // Fixed offsets 4 and 5 assume the word operand spans bytes 2 and 3.
            Params.Add("EntityId", Data[4]);
            Params.Add("Scroll", Data[5]);
        }

        internal override void EncodeData()
        {
            Data = new byte[(int)this.Size];
            List<byte> data = new List<byte>();

            data.Add((byte)OpCode);
            data.Add((byte)Speed.Bank);
            data.AddRange(EncodeOper(Speed.Address, zlen.Z_WORD));
            data.Add(EntityId);
            data.Add((byte)Scroll);
            Data = data.ToArray();
        }
    }
}
