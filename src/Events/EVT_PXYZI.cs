/*
 * Describes one event that has a party member and four variables: X, Y, Z and a triangle id, each
 * made of a bank and a byte address. DecodeData splits bytes 1 and 2 into four 4-bit banks. It
 * then takes the member from byte 3 and one byte operand each from bytes 4 to 7. EncodeData
 * rebuilds the same layout from the properties, so Params must be filled by decoding or by the
 * setters before encoding.
 */
using System;
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_PXYZI : FF7EventObject
    {
        public EVT_PXYZI()
            : base(eventOpCodes.EVT_PXYZI)
        { }

        /// <summary>
        /// Each getter builds a new StrVariables from its Bank and Value keys, so changing the
        /// returned object leaves Params as it was; only the setter updates both keys.
        /// </summary>
        public StrVariables X
        {
            get { return new StrVariables((eventBanks)this.Params["BankX"], this.Params["ValueX"]); }
            set
            {
                this.Params["BankX"] = (int)value.Bank;
                this.Params["ValueX"] = value.Address;
            }
        }
        public StrVariables Y
        {
            get { return new StrVariables((eventBanks)this.Params["BankY"], this.Params["ValueY"]); }
            set
            {
                this.Params["BankY"] = (int)value.Bank;
                this.Params["ValueY"] = value.Address;
            }
        }
        public StrVariables Z
        {
            get { return new StrVariables((eventBanks)this.Params["BankZ"], this.Params["ValueZ"]); }
            set
            {
                this.Params["BankZ"] = (int)value.Bank;
                this.Params["ValueZ"] = value.Address;
            }
        }
        public StrVariables TriangleId
        {
            get { return new StrVariables((eventBanks)this.Params["BankI"], this.Params["ValueI"]); }
            set
            {
                this.Params["BankI"] = (int)value.Bank;
                this.Params["ValueI"] = value.Address;
            }
        }
        public PartyMember Member
        {
            get { return (PartyMember)this.Params["Party"]; }
            set { this.Params["Party"] = (uint)value; }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();
            // Byte 1 holds bank X in the high nibble and bank Y in the low one, and byte 2 does
            // the same for Z and the triangle id: 0x23 gives BankZ 2 and BankI 3.
            Params.Add("BankX", (long)(Data[1] >> 4));
            Params.Add("BankY", (long)(Data[1] & 0xF));
            Params.Add("BankZ", (long)(Data[2] >> 4));
            Params.Add("BankI", (long)(Data[2] & 0xF));
            this.Params.Add("Party", (long)this.Data[3]);
            Params.Add("ValueX", DecodeOper(Data, 4, zlen.Z_BYTE, false));
            Params.Add("ValueY", DecodeOper(Data, 5, zlen.Z_BYTE, false));
            Params.Add("ValueZ", DecodeOper(Data, 6, zlen.Z_BYTE, false));
            Params.Add("ValueI", DecodeOper(Data, 7, zlen.Z_BYTE, false));
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            List<byte> donnees = new List<byte>();
            donnees.Add((byte)this.OpCode);
            // Each bank must fit in 4 bits for the packed bytes to decode back to the same banks.
            donnees.Add((byte)(((uint)X.Bank << 4) + (uint)Y.Bank));
            donnees.Add((byte)(((uint)Z.Bank << 4) + (uint)TriangleId.Bank));
            donnees.Add((byte)Member);
            donnees.AddRange(EncodeOper(X.Address, zlen.Z_BYTE, false));
            donnees.AddRange(EncodeOper(Y.Address, zlen.Z_BYTE, false));
            donnees.AddRange(EncodeOper(Z.Address, zlen.Z_BYTE, false));
            donnees.AddRange(EncodeOper(TriangleId.Address, zlen.Z_BYTE, false));
            this.Data = donnees.ToArray();
        }
    }
}
