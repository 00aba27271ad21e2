/*
 * Holds one destination operand. Byte 1 is its bank and the byte-sized operand at offset 2 is its
 * value, kept in Params as Bank and Value and exposed together through Destination.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_CHMST : FF7EventObject
    {
        public StrVariables Destination 
        {
            get { return new StrVariables((eventBanks)Params["Bank"], Params["Value"]); }
            set { Params["Bank"] = (int)value.Bank; Params["Value"] = value.Address; }
        }

        public EVT_CHMST() : base(eventOpCodes.EVT_CHMST) { }

        internal override void DecodeData()
        {
            Params.Clear();

            Params.Add("Bank", Data[1]);
            Params.Add("Value", DecodeOper(Data, 2, zlen.Z_BYTE));
        }

        internal override void EncodeData()
        {
            Data = new byte[(int)this.Size];
            List<byte> data = new List<byte>();

            data.Add((byte)OpCode);
            data.Add((byte)Destination.Bank);
            data.AddRange(EncodeOper(Destination.Address, zlen.Z_BYTE));
            // The list replaces the array sized above, so the final length comes from what
            // EncodeOper emits.
            Data = data.ToArray();
        }
    }
}
