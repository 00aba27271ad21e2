/*
 * Carries no operands, only an opcode written across two bytes.
 */
namespace soldier.Events
{
    public class EVT_SPECIAL_CLITM : FF7EventObject
    {
        public EVT_SPECIAL_CLITM() : base(eventOpCodes.EVT_SPECIAL_CLITM) { }
        internal override void DecodeData()
        {
            Params.Clear();
        }
        
        internal override void EncodeData()
        {
            Data = new byte[Size];
            // The high byte goes first: an opcode of 0x1234 writes 0x12, then 0x34.
            Data[0] = (byte)(((ushort)OpCode) >> 8);
            Data[1] = (byte)(((ushort)OpCode) & 0xFF);
        }
    }
}
