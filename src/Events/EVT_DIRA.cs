/*
 * Carries one entity id byte for its opcode. DecodeData reads byte 1 into Params, and EncodeData
 * writes the opcode and that id into an array of Size bytes.
 */
namespace soldier.Events
{
    public class EVT_DIRA : FF7EventObject
    {
        public EVT_DIRA()
            : base(eventOpCodes.EVT_DIRA)
        { }

        public byte EntityId
        {
            get { return (byte)this.Params["EntityId"]; }
            set { this.Params["EntityId"] = (long)value; }
        }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            Params.Clear();
            Params.Add("EntityId", (long)this.Data[1]);
        }
        internal override void EncodeData()
        {
            this.Data = new byte[(int)this.Size];
            this.Data[0] = (byte)this.OpCode;
            // This reads Params directly, so EntityId must be set or decoded first.
            this.Data[1] = (byte)this.Params["EntityId"];
        }
    }
}
