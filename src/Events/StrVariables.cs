namespace soldier.Events
{
    /// <summary>
    /// An operand: a bank and an address in it, or a literal value when the bank is 0.
    /// </summary>
    public struct StrVariables
    {
        public long Bank;
        public long Address;
        public eValueType ValueType;

        public StrVariables(eventBanks p_bank, long p_address)
            : this(p_bank, p_address, eValueType.Normal)
        { }

        public StrVariables(eventBanks p_bank, long p_address, eValueType p_type)
        {
            Bank = (long)p_bank;
            Address = p_address;
            ValueType = p_type;
        }
    }

    /// <summary>
    /// A call between scripts, listed by CEventList.IsCalling and CalledBy.
    /// </summary>
    public struct StrCall
    {
    }
}
