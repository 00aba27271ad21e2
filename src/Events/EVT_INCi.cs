namespace soldier.Events
{
    /// <summary>
    /// Increment command built on EVT_OPE2B.
    /// </summary>
    public class EVT_INCi : EVT_OPE2B
    {
        public EVT_INCi()
            : base(eventOpCodes.EVT_INCi)
        { }

        /// <summary>
        /// Méthode par défaut pour afficher les données de cet évènement (celle du prototype).
        /// </summary>
        public new static DataToStringFunc DataToStringPrototype = delegate(EVT_INCi pEvent)
        { return string.Format("{0}++", DecodeVariable(pEvent.Destination)); };

        public delegate string DataToStringFunc(EVT_INCi pEvent);
    }
}
