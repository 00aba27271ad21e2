/*
 * Conditional jump with unsigned one-byte operands and a 16-bit jump: seven bytes.
 */
namespace soldier.Events
{
    public class EVT_IFUBL : FF7EventIF
    {
        public EVT_IFUBL()
            : base(eventOpCodes.EVT_IFUBL, zlen.Z_BYTE, false, true)
        { }
    }
}
