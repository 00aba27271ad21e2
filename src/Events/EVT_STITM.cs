/*
 * Sets an item operand pair. Byte 1 packs both banks as nibbles, followed by a word-sized
 * item-type operand at offset 2 and a byte-sized amount operand at offset 4, and each property
 * pairs one bank with one value in Params.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_STITM : FF7EventObject
    {
        public StrVariables ItemType
        {
            get { return new StrVariables((eventBanks)Params["BankT"], Params["ValueT"], eValueType.Item); }
            set { Params["BankT"] = (int)value.Bank; Params["ValueT"] = value.Address; }
        }

        public StrVariables Amount
        {
            get { return new StrVariables((eventBanks)Params["BankA"], Params["ValueA"]); }
            set { Params["BankA"] = (int)value.Bank; Params["ValueA"] = value.Address; }
        }

        public EVT_STITM() : base(eventOpCodes.EVT_STITM) { }

        internal override void DecodeData()
        {
            Params.Clear();

            // The high nibble is the item-type bank and the low nibble is the amount bank, so 0x21
            // gives BankT 2 and BankA 1.
            Params.Add("BankT", (Data[1] >> 4));
            Params.Add("BankA", (Data[1] & 0xF));

            Params.Add("ValueT", DecodeOper(Data, 2, zlen.Z_WORD));
            Params.Add("ValueA", DecodeOper(Data, 4, zlen.Z_BYTE));
        }

        internal override void EncodeData()
        {
            Data = new byte[(int)this.Size];
            List<byte> data = new List<byte>();

            data.Add((byte)OpCode);
            // This rebuilds the nibble pair, so each bank must fit in four bits.
            data.Add((byte)(((byte)ItemType.Bank << 4) + (byte)Amount.Bank));
            data.AddRange(EncodeOper(ItemType.Address, zlen.Z_WORD));
            data.AddRange(EncodeOper(Amount.Address, zlen.Z_BYTE));

            Data = data.ToArray();
        }
    }
}
