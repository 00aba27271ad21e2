/*
 * Conditional jump with unsigned 16-bit operands and a 16-bit jump: nine bytes.
 */
namespace soldier.Events
{
    public class EVT_IFUWL : FF7EventIF
    {
        public EVT_IFUWL()
            : base(eventOpCodes.EVT_IFUWL, zlen.Z_WORD, false, true)
        { }
    }
}
