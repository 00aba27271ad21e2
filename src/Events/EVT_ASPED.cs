/*
 * Turns one event's bytes into a speed bank and value in Params and back again. DecodeData reads
 * the bank from byte 1 and a word operand from byte 2. The Speed property reads and writes those
 * same two keys. EncodeData rebuilds the opcode, bank and operand from Speed, so DecodeData or the
 * Speed setter must fill Params before encoding.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_ASPED : FF7EventObject
    {
        public EVT_ASPED()
            : base(eventOpCodes.EVT_ASPED)
        { }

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
            this.Params.Add("BankS", (long)this.Data[1]);
            this.Params.Add("ValueS", DecodeOper(this.Data, 2, zlen.Z_WORD, false));
        }
        internal override void EncodeData()
        {
            // This Size-long array is replaced by the list's array at the end.
            this.Data = new byte[(int)this.Size];
            List<byte> donnees = new List<byte>();
            donnees.Add((byte)this.OpCode);
            donnees.Add((byte)this.Speed.Bank);
            donnees.AddRange(EncodeOper(this.Speed.Address, zlen.Z_WORD, false));

            this.Data = donnees.ToArray();
        }
    }
}
