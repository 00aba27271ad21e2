/*
 * Long backward jump of three bytes, with a 16-bit operand counted back from the command's first
 * byte.
 */
namespace soldier.Events
{
    public class EVT_JMPBL : FF7EventJMP
    {
        public EVT_JMPBL()
            : base(eventOpCodes.EVT_JMPBL, 3)
        { }

        internal override void DecodeData()
        {
            // Target is address minus value, e.g. at 200 with 50 it is 150.
            DecodeData(true, true);
        }
        internal override void EncodeData()
        {
            EncodeData(true, true);
        }
    }
}
