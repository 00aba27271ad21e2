namespace soldier.Events
{
    /// <summary>
    /// Operation on one variable: opcode, bank byte (destination bank in the high nibble, low
    /// nibble 0), destination address.
    /// </summary>
    public abstract class EVT_OPE2B : FF7EventObject
    {
        protected EVT_OPE2B(eventOpCodes p_opCode)
            : base(p_opCode)
        { }

        public StrVariables Destination
        {
            get { return new StrVariables((eventBanks)Params["BankD"], Params["ValueD"]); }
            set { Params["BankD"] = value.Bank; Params["ValueD"] = value.Address; }
        }

        internal override void DecodeData()
        {
            Params.Clear();
            Params.Add("BankD", Data[1] >> 4);
            Params.Add("ValueD", DecodeOper(Data, 2, zlen.Z_BYTE));
        }

        internal override void EncodeData()
        {
            Data = new byte[] { (byte)OpCode, (byte)(Destination.Bank << 4), (byte)Destination.Address };
        }
    }
}
