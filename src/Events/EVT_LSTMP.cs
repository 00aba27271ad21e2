/*
 * Holds a field id operand, laid out as a bank in byte 1 and a byte-sized value from offset 2,
 * stored in Params as Bank and Value.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_LSTMP : FF7EventObject
    {
        public StrVariables FieldId 
        { 
            // Each get builds a new StrVariables tagged as a field value, so edits to it reach
            // Params only when assigned back through the setter.
            get { return new StrVariables((eventBanks)Params["Bank"], Params["Value"], eValueType.Field); }
            set { Params["Bank"] = (int)value.Bank; Params["Value"] = value.Address; }
        }

        public EVT_LSTMP() : base(eventOpCodes.EVT_LSTMP) { }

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
            data.Add((byte)FieldId.Bank);
            data.AddRange(EncodeOper(FieldId.Address, zlen.Z_BYTE));
            
            Data = data.ToArray();
        }
    }
}
