/*
 * Binds the EVT_AND opcode to the EVT_OPEB base, adding no members of its own.
 */
namespace soldier.Events
{
    public class EVT_AND : EVT_OPEB
    {
        public EVT_AND() : base(eventOpCodes.EVT_AND) { }
    }
}
