/*
 * Binds opcode EVT_AND2 to EVT_OPEW; every other member is inherited.
 */
namespace soldier.Events
{
    public class EVT_AND2 : EVT_OPEW
    {
        public EVT_AND2()
            : base(eventOpCodes.EVT_AND2)
        { }
    }
}
