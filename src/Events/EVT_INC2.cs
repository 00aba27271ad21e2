/*
 * Binds the EVT_INC2 opcode to the EVT_OPE2B base, adding no members of its own.
 */
namespace soldier.Events
{
    public class EVT_INC2 : EVT_OPE2B
    {
        public EVT_INC2() : base(eventOpCodes.EVT_INC2) { }
    }
}
