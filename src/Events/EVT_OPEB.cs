using System.Collections.Generic;

namespace soldier.Events
{
    /// <summary>
    /// Operation on a variable: opcode, bank byte (destination bank in the high nibble, source bank
    /// in the low one), destination address, then the source value or address (one byte here).
    /// </summary>
    public abstract class EVT_OPEB : FF7EventObject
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

        public StrVariables Destination
        {
            get { return new StrVariables((eventBanks)Params["BankD"], Params["ValueD"]); }
            set { Params["BankD"] = value.Bank; Params["ValueD"] = value.Address; }
        }

        public StrVariables Source
        {
            get { return new StrVariables((eventBanks)Params["BankS"], Params["ValueS"]); }
            set { Params["BankS"] = value.Bank; Params["ValueS"] = value.Address; }
        }

        internal override void DecodeData()
        {
            Params.Clear();
            Params.Add("BankD", Data[1] >> 4);
            Params.Add("BankS", Data[1] & 0xF);
            Params.Add("ValueD", DecodeOper(Data, 2, zlen.Z_BYTE));
            Params.Add("ValueS", DecodeOper(Data, 3, m_sourceLen));
        }

        internal override void EncodeData()
        {
            List<byte> _data = new List<byte>();
            _data.Add((byte)OpCode);
            _data.Add((byte)((Destination.Bank << 4) + Source.Bank));
            _data.AddRange(EncodeOper(Destination.Address, zlen.Z_BYTE));
            _data.AddRange(EncodeOper(Source.Address, m_sourceLen));
            Data = _data.ToArray();
        }
    }
}
