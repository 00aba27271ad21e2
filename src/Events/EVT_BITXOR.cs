/*
 * Binds opcode EVT_BITXOR to EVT_OPEB; every other member is inherited.
 */
namespace soldier.Events
{
    public class EVT_BITXOR : EVT_OPEB
    {
        public EVT_BITXOR()
            : base(eventOpCodes.EVT_BITXOR)
        { }
    }
}
