using System.Collections.Generic;

namespace soldier.Events
{
    /// <summary>
    /// Unconditional jump: the opcode, then the jump operand (one byte, 16 bits for the long
    /// forms). A backward jump counts back from the command's first byte.
    /// </summary>
    public abstract class FF7EventJMP : FF7EventObjectFlow
    {
        protected FF7EventJMP(eventOpCodes p_opCode, ushort p_size)
            : base(p_opCode)
        {
            Size = p_size;
            EventType = eventFlowTypes.JMP;
        }

        internal void DecodeData(bool p_long, bool p_backward)
        {
            Params.Clear();
            long _value = DecodeOper(Data, 1, p_long ? zlen.Z_WORD : zlen.Z_BYTE);
            long _address = CurrentScript.AddressOf(Id);
            DecodeJump(p_backward ? _address - _value : _address + 1 + _value);
        }

        /// <summary>The direction comes from the opcode, through CalculateJump.</summary>
        internal void EncodeData(bool p_long, bool p_backward)
        {
            List<byte> _data = new List<byte>();
            _data.Add((byte)OpCode);
            _data.AddRange(EncodeOper(CalculateJump(p_long), p_long ? zlen.Z_WORD : zlen.Z_BYTE));
            Data = _data.ToArray();
        }
    }
}
