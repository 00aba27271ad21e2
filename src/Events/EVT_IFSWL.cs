/*
 * Conditional jump with signed 16-bit operands and a 16-bit jump: nine bytes.
 */
namespace soldier.Events
{
    public class EVT_IFSWL : FF7EventIF
    {
        public EVT_IFSWL()
            : base(eventOpCodes.EVT_IFSWL, zlen.Z_WORD, true, true)
        { }
    }
}
