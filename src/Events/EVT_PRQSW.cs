namespace soldier.Events
{
    /// <summary>
    /// Same layout and GOSUB flow as EVT_PREQ, with a different opcode.
    /// </summary>
    public class EVT_PRQSW : EVT_PREQ
    {
        public EVT_PRQSW()
            : base(eventOpCodes.EVT_PRQSW)
        {
            // Par défaut, le type d'évènement EVT_PRQSW est un GOSUB
            this.EventType = eventFlowTypes.GOSUB;
        }
    }
}
