/*
 * Holds a layer number and two speed operands, X and Y, for one event; each operand is a bank plus
 * a word value. DecodeData splits byte 1 into two 4-bit banks, then reads the layer from byte 2
 * and the word operands from bytes 3 and 5. EncodeData writes the same layout back from the
 * properties, so Params must be filled first.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_BGSCR : FF7EventObject
    {
        public EVT_BGSCR()
            : base(eventOpCodes.EVT_BGSCR)
        { }

        public byte Layer
        {
            get { return (byte)this.Params["Layer"]; }
            set { this.Params["Layer"] = (long)value; }
        }
        public StrVariables SpeedX
        {
            get { return new StrVariables((eventBanks)this.Params["BankX"], this.Params["ValueX"]); }
            set
            {
                this.Params["BankX"] = (int)value.Bank;
                this.Params["ValueX"] = value.Address;
            }
        }
        public StrVariables SpeedY
        {
            get { return new StrVariables((eventBanks)this.Params["BankY"], this.Params["ValueY"]); }
            set
            {
                this.Params["BankY"] = (int)value.Bank;
                this.Params["ValueY"] = value.Address;
            }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();
            // Bank X is the high nibble and bank Y the low one: byte 0x51 gives BankX 5 and BankY
            // 1.
            Params.Add("BankX", (long)(Data[1] >> 4));
            Params.Add("BankY", (long)(Data[1] & 0xF));
            Params.Add("Layer", (long)(Data[2]));
            // Each word operand takes two bytes, so X starts at byte 3 and Y at byte 5.
            Params.Add("ValueX", DecodeOper(Data, 3, zlen.Z_WORD, true));
            Params.Add("ValueY", DecodeOper(Data, 5, zlen.Z_WORD, true));
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            List<byte> donnees = new List<byte>();
            donnees.Add((byte)this.OpCode);
            // Each bank must fit in 4 bits (0 to 15): bank X 5 and bank Y 1 give 0x50 + 0x01 =
            // 0x51, which DecodeData splits back into 5 and 1.
            donnees.Add((byte)(((uint)SpeedX.Bank << 4) + (uint)SpeedY.Bank));
            donnees.Add(this.Layer);
            donnees.AddRange(EncodeOper(SpeedX.Address, zlen.Z_WORD, true));
            donnees.AddRange(EncodeOper(SpeedY.Address, zlen.Z_WORD, true));

            this.Data = donnees.ToArray();
        }
    }
}
