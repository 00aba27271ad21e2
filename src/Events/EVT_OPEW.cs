namespace soldier.Events
{
    /// <summary>
    /// The layout of EVT_OPEB with a 16-bit source.
    /// </summary>
    public abstract class EVT_OPEW : EVT_OPEB
    {
        protected EVT_OPEW(eventOpCodes p_opCode)
            : base(p_opCode, zlen.Z_WORD)
        { }
    }
}
