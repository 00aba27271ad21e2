/*
 * Links a party member to a destination variable made of a bank and a byte address. DecodeData
 * reads the bank, the member and a byte operand from bytes 1 to 3. EncodeData writes them back in
 * that order after the opcode, taking them from the Member and Destination properties.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_GETPC : FF7EventObject
    {
        public EVT_GETPC()
            : base(eventOpCodes.EVT_GETPC)
        { }

        public PartyMember Member
        {
            get { return (PartyMember)this.Params["PartyMember"]; }
            // The member is stored as a number; DecodeData puts the raw byte 2 here, and the
            // getter casts it back to PartyMember.
            set { this.Params["PartyMember"] = (uint)value; }
        }
        public StrVariables Destination
        {
            get { return new StrVariables((eventBanks)this.Params["Bank"], this.Params["Value"]); }
            set
            {
                this.Params["Bank"] = (int)value.Bank;
                this.Params["Value"] = value.Address;
            }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();
            this.Params.Add("Bank", (long)this.Data[1]);
            this.Params.Add("PartyMember", (long)this.Data[2]);
            this.Params.Add("Value", DecodeOper(this.Data, 3, zlen.Z_BYTE, false));
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            List<byte> donnees = new List<byte>();
            donnees.Add((byte)this.OpCode);
            donnees.Add((byte)this.Destination.Bank);
            donnees.Add((byte)this.Member);
            donnees.AddRange(EncodeOper(this.Destination.Address, zlen.Z_BYTE, false));

            this.Data = donnees.ToArray();
        }
    }
}
