/*
 * Carries no operands: decoding leaves Params empty, and encoding writes only the opcode into byte
 * 0 of a Size-length array.
 */
namespace soldier.Events
{
    public class EVT_TURNW : FF7EventObject
    {
        public EVT_TURNW() : base(eventOpCodes.EVT_TURNW) { }
        internal override void DecodeData()
        {
            Params.Clear();
        }

        internal override void EncodeData()
        {           
            Data = new byte[Size];

            Data[0] = (byte)OpCode;
        }
    }
}
