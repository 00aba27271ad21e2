namespace soldier.Events
{
    /// <summary>
    /// Jump command built on the shared jump base with a width of 2; both directions pass the same
    /// two flags so a decode and encode round-trip.
    /// </summary>
    public class EVT_JMPB : FF7EventJMP
    {
        public EVT_JMPB()
            : base(eventOpCodes.EVT_JMPB, 2)
        { }

        internal override void DecodeData()// Permet la génération du Script à partir du Data
        {
            DecodeData(false, true);
        }
        internal override void EncodeData()
        {
            EncodeData(false, true);
        }
    }
}
