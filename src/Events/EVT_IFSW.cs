/*
 * Conditional jump with signed 16-bit operands and a one-byte jump: eight bytes.
 */
namespace soldier.Events
{
    public class EVT_IFSW : FF7EventIF
    {
        public EVT_IFSW()
            : base(eventOpCodes.EVT_IFSW, zlen.Z_WORD, true, false)
        { }
    }
}
