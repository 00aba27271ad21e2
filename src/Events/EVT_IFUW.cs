/*
 * Conditional jump with unsigned 16-bit operands and a one-byte jump: eight bytes.
 */
namespace soldier.Events
{
    public class EVT_IFUW : FF7EventIF
    {
        public EVT_IFUW()
            : base(eventOpCodes.EVT_IFUW, zlen.Z_WORD, false, false)
        { }
    }
}
