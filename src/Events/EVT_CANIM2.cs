/*
 * Binds the EVT_CANIM2 opcode to the FF7EventAnim2 base, adding no members of its own.
 */
namespace soldier.Events
{
    public class EVT_CANIM2 : FF7EventAnim2
    {
        public EVT_CANIM2() : base(eventOpCodes.EVT_CANIM2) { }
    }
}
