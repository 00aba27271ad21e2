using System.Collections.Generic;

namespace soldier.Events
{
    /// <summary>
    /// Operation between two variables: the layout of EVT_OPE2B with the source bank in the low
    /// nibble of the bank byte, and the source value or address (one byte here) at the end.
    /// </summary>
    public abstract class EVT_OPEB : EVT_OPE2B
    {
        private zlen m_sourceLen;

        protected EVT_OPEB(eventOpCodes p_opCode)
            : this(p_opCode, zlen.Z_BYTE)
        { }

        protected EVT_OPEB(eventOpCodes p_opCode, zlen p_sourceLen)
            : base(p_opCode)
        {
            m_sourceLen = p_sourceLen;
        }

        public StrVariables Source
        {
            get { return new StrVariables((eventBanks)Params["BankS"], Params["ValueS"]); }
            set { Params["BankS"] = value.Bank; Params["ValueS"] = value.Address; }
        }

        internal override void DecodeData()
        {
            base.DecodeData();
            Params.Add("BankS", Data[1] & 0xF);
            Params.Add("ValueS", DecodeOper(Data, 3, m_sourceLen));
        }

        internal override void EncodeData()
        {
            base.EncodeData();
            List<byte> _data = new List<byte>(Data);
            _data[1] += (byte)Source.Bank;
            _data.AddRange(EncodeOper(Source.Address, m_sourceLen));
            Data = _data.ToArray();
        }
    }
}
