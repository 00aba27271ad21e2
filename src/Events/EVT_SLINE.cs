/*
 * Holds two points, a and b, each with X, Y and Z operands made of a bank and a word address.
 * DecodeData unpacks six 4-bit banks from bytes 1 to 3 and six word operands starting at byte 4
 * into Params. EncodeData packs them back in the same order from the properties, so DecodeData or
 * the setters must fill Params before encoding.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_SLINE : FF7EventObject
    {
        public EVT_SLINE()
            : base(eventOpCodes.EVT_SLINE)
        { }

        /// <summary>
        /// Each getter builds a new StrVariables from its two keys, so only the setter changes what
        /// EncodeData writes.
        /// </summary>
        public StrVariables Xa
        {
            get { return new StrVariables((eventBanks)this.Params["BankXa"], this.Params["ValueXa"]); }
            set
            {
                this.Params["BankXa"] = (int)value.Bank;
                this.Params["ValueXa"] = value.Address;
            }
        }
        public StrVariables Ya
        {
            get { return new StrVariables((eventBanks)this.Params["BankYa"], this.Params["ValueYa"]); }
            set
            {
                this.Params["BankYa"] = (int)value.Bank;
                this.Params["ValueYa"] = value.Address;
            }
        }
        public StrVariables Za
        {
            get { return new StrVariables((eventBanks)this.Params["BankZa"], this.Params["ValueZa"]); }
            set
            {
                this.Params["BankZa"] = (int)value.Bank;
                this.Params["ValueZa"] = value.Address;
            }
        }
        public StrVariables Xb
        {
            get { return new StrVariables((eventBanks)this.Params["BankXb"], this.Params["ValueXb"]); }
            set
            {
                this.Params["BankXb"] = (int)value.Bank;
                this.Params["ValueXb"] = value.Address;
            }
        }
        public StrVariables Yb
        {
            get { return new StrVariables((eventBanks)this.Params["BankYb"], this.Params["ValueYb"]); }
            set
            {
                this.Params["BankYb"] = (int)value.Bank;
                this.Params["ValueYb"] = value.Address;
            }
        }
        public StrVariables Zb
        {
            get { return new StrVariables((eventBanks)this.Params["BankZb"], this.Params["ValueZb"]); }
            set
            {
                this.Params["BankZb"] = (int)value.Bank;
                this.Params["ValueZb"] = value.Address;
            }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();

            // The banks run Xa, Ya, Za, Xb, Yb, Zb, high nibble before low: byte 3 = 0x7A gives
            // BankYb 7 and BankZb 10.
            Params.Add("BankXa", (long)(Data[1] >> 4));
            Params.Add("BankYa", (long)(Data[1] & 0xF));
            Params.Add("BankZa", (long)(Data[2] >> 4));
            Params.Add("BankXb", (long)(Data[2] & 0xF));
            Params.Add("BankYb", (long)(Data[3] >> 4));
            Params.Add("BankZb", (long)(Data[3] & 0xF));
            // Word operands sit two bytes apart, from Xa at byte 4 through Zb at byte 14.
            Params.Add("ValueXa", DecodeOper(Data, 4, zlen.Z_WORD, true));
            Params.Add("ValueYa", DecodeOper(Data, 6, zlen.Z_WORD, true));
            Params.Add("ValueZa", DecodeOper(Data, 8, zlen.Z_WORD, true));
            Params.Add("ValueXb", DecodeOper(Data, 10, zlen.Z_WORD, true));
            Params.Add("ValueYb", DecodeOper(Data, 12, zlen.Z_WORD, true));
            Params.Add("ValueZb", DecodeOper(Data, 14, zlen.Z_WORD, true));

        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            List<byte> donnees = new List<byte>();
            donnees.Add((byte)this.OpCode);
            // Packing mirrors DecodeData: bank Za 2 and bank Xb 9 give 0x29, and each bank must be
            // 0 to 15 to fit its nibble.
            donnees.Add((byte)(((uint)Xa.Bank << 4) + (uint)Ya.Bank));
            donnees.Add((byte)(((uint)Za.Bank << 4) + (uint)Xb.Bank));
            donnees.Add((byte)(((uint)Yb.Bank << 4) + (uint)Zb.Bank));
            donnees.AddRange(EncodeOper(Xa.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Ya.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Za.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Xb.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Yb.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Zb.Address, zlen.Z_WORD, true));

            // The array built from the list replaces the Size-long array made at the start, so the
            // final length is the sum of the packed bytes: the opcode, three bank bytes and
            // whatever the six EncodeOper calls returned.
            this.Data = donnees.ToArray();
        }
    }
}
