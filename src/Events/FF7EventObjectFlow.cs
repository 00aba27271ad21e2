namespace soldier.Events
{
    /// <summary>
    /// A command that jumps to another one of its script. Jump holds the target's Id, 0 for none;
    /// JumpToEnd means the target is the end of the script.
    /// </summary>
    public abstract class FF7EventObjectFlow : FF7EventObject
    {
        private long m_jump;
        private bool m_jumpToEnd;

        protected FF7EventObjectFlow(eventOpCodes p_opCode)
            : base(p_opCode)
        { }

        public override bool HasJump
        {
            get { return true; }
        }

        /// <summary>
        /// Id of the target. Setting it keeps the Flags right: the old target loses this Id and the
        /// new one gains it, when they are in CurrentScript.
        /// </summary>
        public long Jump
        {
            get { return m_jump; }
            set
            {
                if (CurrentScript != null && CurrentScript.Contains(m_jump))
                    CurrentScript.Get(m_jump).Flags.Remove(Id);
                m_jump = value;
                if (CurrentScript != null && CurrentScript.Contains(m_jump)
                    && !CurrentScript.Get(m_jump).Flags.Contains(Id))
                    CurrentScript.Get(m_jump).Flags.Add(Id);
            }
        }

        public bool JumpToEnd
        {
            get { return m_jumpToEnd; }
            set { m_jumpToEnd = value; }
        }

        /// <summary>
        /// The jump operand for the current addresses. A forward jump counts from the first byte of
        /// its operand (16 bits when <paramref name="p_long" /> is true), a backward one back from
        /// the first byte of the command.
        /// </summary>
        public ushort CalculateJump(bool p_long)
        {
            long _address = CurrentScript.AddressOf(Id);
            long _target = (m_jump == 0) ? CurrentScript.Length : CurrentScript.AddressOf(m_jump);
            if (OpCode == eventOpCodes.EVT_JMPB || OpCode == eventOpCodes.EVT_JMPBL)
                return (ushort)(_address - _target);
            return (ushort)(_target - _address - Size + (p_long ? 2 : 1));
        }

        /// <summary>
        /// Points the jump at the command that starts at <paramref name="p_target" />, or at the end
        /// of the script when the address is its length.
        /// </summary>
        protected void DecodeJump(long p_target)
        {
            m_jumpToEnd = (p_target == CurrentScript.Length);
            if (m_jumpToEnd)
            {
                Jump = 0;
                return;
            }
            FF7EventObject _target = CurrentScript.Find(delegate(FF7EventObject pMatch)
            { return CurrentScript.AddressOf(pMatch.Id) == p_target; });
            if (_target == null)
                throw new FF7Exception(string.Format("No event at the address {0}!", p_target));
            Jump = _target.Id;
        }
    }
}
