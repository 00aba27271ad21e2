/*
 * Requests a script on a party member and marks the event as a GOSUB flow. Byte 1 names the
 * member, and byte 2 packs the script id together with a priority. The protected constructor lets
 * subclasses reuse this layout under their own opcode.
 */
namespace soldier.Events
{
    public class EVT_PREQ : FF7EventObject
    {
        public EVT_PREQ()
            : base(eventOpCodes.EVT_PREQ)
        {
            // Par défaut, le type d'évènement EVT_PRQ est un GOSUB
            this.EventType = eventFlowTypes.GOSUB;
        }

        protected EVT_PREQ(eventOpCodes pOpCode)
            : base(pOpCode)
        {
            // Par défaut, le type d'évènement EVT_PRQ est un GOSUB
            EventType = eventFlowTypes.GOSUB;
        }

        public PartyMember PartyMember
        {
            get { return (PartyMember)this.Params["PartyMember"]; }
            set { this.Params["PartyMember"] = (uint)value; }
        }
        public byte ScriptId
        {
            get { return (byte)this.Params["Script"]; }
            set { this.Params["Script"] = (long)value; }
        }
        public byte Priority
        {
            get { return (byte)this.Params["Priority"]; }
            set { this.Params["Priority"] = (long)value; }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            this.Params.Clear();
            this.Params.Add("PartyMember", (long)this.Data[1]);
            // The low 5 bits are the script (0 to 31) and the top 3 bits the priority (0 to 7):
            // 0x65 gives script 5 and priority 3.
            this.Params.Add("Script", (long)(this.Data[2] & 0x1F));
            this.Params.Add("Priority", (long)(this.Data[2] >> 5));
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
            this.Data[1] = (byte)this.PartyMember;
            // ScriptId must stay below 32 so it does not overlap the priority bits, which start at
            // bit 5.
            this.Data[2] = (byte)(this.ScriptId + (this.Priority << 5));
        }
    }
}
