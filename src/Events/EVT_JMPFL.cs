/*
 * Long forward jump of three bytes, whose 16-bit operand reaches past the one-byte range.
 */
namespace soldier.Events
{
    public class EVT_JMPFL : FF7EventJMP
    {
        public EVT_JMPFL()
            : base(eventOpCodes.EVT_JMPFL, 3)
        { }

        internal override void DecodeData()
        {
            // Target is address plus 1 plus value, e.g. at 100 with 300 it is 401.
            DecodeData(true, false);
        }
        internal override void EncodeData()
        {
            EncodeData(true, false);
        }
    }
}
