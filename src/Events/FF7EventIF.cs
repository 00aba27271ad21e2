using System.Collections.Generic;

namespace soldier.Events
{
    /// <summary>
    /// Conditional jump: opcode, bank byte (first operand's bank in the high nibble, second's in
    /// the low one), the two operands, the comparison byte and the jump, taken when the comparison
    /// does not hold.
    /// </summary>
    public abstract class FF7EventIF : FF7EventObjectFlow
    {
        private zlen m_operLen;
        private bool m_signed;
        private bool m_long;

        /// <param name="p_operLen">Width of the two operands.</param>
        /// <param name="p_signed">Are the operands signed.</param>
        /// <param name="p_long">Is the jump operand 16 bits.</param>
        protected FF7EventIF(eventOpCodes p_opCode, zlen p_operLen, bool p_signed, bool p_long)
            : base(p_opCode)
        {
            m_operLen = p_operLen;
            m_signed = p_signed;
            m_long = p_long;
            EventType = eventFlowTypes.IF;
        }

        public StrVariables FirstValue
        {
            get { return new StrVariables((eventBanks)Params["Bank1"], Params["Value1"]); }
            set { Params["Bank1"] = value.Bank; Params["Value1"] = value.Address; }
        }

        public StrVariables SecondValue
        {
            get { return new StrVariables((eventBanks)Params["Bank2"], Params["Value2"]); }
            set { Params["Bank2"] = value.Bank; Params["Value2"] = value.Address; }
        }

        public eventConditions Condition
        {
            get { return (eventConditions)Params["Condition"]; }
            set { Params["Condition"] = (long)value; }
        }

        /// <summary>Replaces the comparison by its negation; &amp;, ^ and | have none.</summary>
        public void InvertCondition()
        {
            switch (Condition)
            {
                case eventConditions.EQUAL: Condition = eventConditions.NOT_EQUAL; break;
                case eventConditions.NOT_EQUAL: Condition = eventConditions.EQUAL; break;
                case eventConditions.GREATER: Condition = eventConditions.LESS_EQUAL; break;
                case eventConditions.LESS_EQUAL: Condition = eventConditions.GREATER; break;
                case eventConditions.LESS: Condition = eventConditions.GREATER_EQUAL; break;
                case eventConditions.GREATER_EQUAL: Condition = eventConditions.LESS; break;
                case eventConditions.BIT_ON: Condition = eventConditions.BIT_OFF; break;
                case eventConditions.BIT_OFF: Condition = eventConditions.BIT_ON; break;
                default: throw new FF7Exception("This condition can't be inverted!");
            }
        }

        internal override void DecodeData()
        {
            int _width = (m_operLen == zlen.Z_BYTE) ? 1 : 2;
            Params.Clear();
            Params.Add("Bank1", Data[1] >> 4);
            Params.Add("Bank2", Data[1] & 0xF);
            Params.Add("Value1", DecodeOper(Data, 2, m_operLen, m_signed));
            Params.Add("Value2", DecodeOper(Data, 2 + _width, m_operLen, m_signed));
            Params.Add("Condition", Data[2 + 2 * _width]);
            // The jump counts from its own first byte, the last one or two of the command.
            int _jumpPos = 3 + 2 * _width;
            DecodeJump(CurrentScript.AddressOf(Id) + _jumpPos
                + DecodeOper(Data, _jumpPos, m_long ? zlen.Z_WORD : zlen.Z_BYTE));
        }

        internal override void EncodeData()
        {
            List<byte> _data = new List<byte>();
            _data.Add((byte)OpCode);
            _data.Add((byte)((FirstValue.Bank << 4) + SecondValue.Bank));
            _data.AddRange(EncodeOper(FirstValue.Address, m_operLen, m_signed));
            _data.AddRange(EncodeOper(SecondValue.Address, m_operLen, m_signed));
            _data.Add((byte)Condition);
            _data.AddRange(EncodeOper(CalculateJump(m_long), m_long ? zlen.Z_WORD : zlen.Z_BYTE));
            Data = _data.ToArray();
        }
    }
}
