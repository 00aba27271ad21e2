/*
 * Conditional jump with unsigned one-byte operands and a one-byte jump: six bytes.
 */
namespace soldier.Events
{
    public class EVT_IFUB : FF7EventIF
    {
        public EVT_IFUB()
            : base(eventOpCodes.EVT_IFUB, zlen.Z_BYTE, false, false)
        { }
    }
}
