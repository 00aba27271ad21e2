/*
 * Holds X, Y and speed operands for one event, each a bank and a word address. DecodeData reads
 * banks X and Y from byte 1, the speed bank from the high nibble of byte 2, and three word
 * operands starting at byte 3. EncodeData writes that layout back from the properties.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_SCR2DC : FF7EventObject
    {
        public EVT_SCR2DC()
            : base(eventOpCodes.EVT_SCR2DC)
        { }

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
        /// <summary>
        /// The speed bank is kept in a 4-bit nibble, so only banks 0 to 15 survive encoding.
        /// </summary>
        public StrVariables Speed
        {
            get { return new StrVariables((eventBanks)this.Params["BankS"], this.Params["ValueS"]); }
            set
            {
                this.Params["BankS"] = (int)value.Bank;
                this.Params["ValueS"] = value.Address;
            }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();
            Params.Add("BankX", (long)(Data[1] >> 4));
            Params.Add("BankY", (long)(Data[1] & 0xF));
            // The low nibble of byte 2 is not read, and encoding writes it as 0.
            Params.Add("BankS", (long)(Data[2] >> 4));
            // Word operands sit two bytes apart: X at byte 3, Y at byte 5 and speed at byte 7.
            Params.Add("ValueX", DecodeOper(Data, 3, zlen.Z_WORD, true));
            Params.Add("ValueY", DecodeOper(Data, 5, zlen.Z_WORD, true));
            Params.Add("ValueS", DecodeOper(Data, 7, zlen.Z_WORD, false));
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            List<byte> donnees = new List<byte>();
            donnees.Add((byte)this.OpCode);
            // Bank X 3 and bank Y 4 pack as 0x34.
            donnees.Add((byte)(((uint)X.Bank << 4) + (uint)Y.Bank));
            // The speed bank goes in the high nibble, where DecodeData reads it.
            donnees.Add((byte)((uint)Speed.Bank << 4));
            donnees.AddRange(EncodeOper(X.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Y.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(Speed.Address, zlen.Z_WORD, true));

            this.Data = donnees.ToArray();
        }
    }
}
