/*
 * Uses the same byte layout and Params keys as EVT_TURN: a bank at byte 1, a byte-sized rotation
 * operand at offset 2, rotate type at 3, step count at 4 and step type at 5. Each property
 * converts the stored number to its enum or byte type on read and back to a number on write.
 */
using System.Collections.Generic;

namespace soldier.Events
{
    public class EVT_TURNGEN : FF7EventObject
    {
        public StrVariables Rotation { 
            get { return new StrVariables((eventBanks)Params["BankF"], Params["ValueF"]); }
            set { Params["BankF"] = (int)value.Bank; Params["ValueF"] = value.Address; }
        }

        public RotateType RotationType 
        { 
            get { return (RotateType)Params["RotateType"]; }
            set { Params["RotateType"] = (uint)value; }
        }

        public byte Steps 
        { 
            get { return (byte)Params["Step"]; }
            set { Params["Step"] = value; }
        }

        /// <summary>
        /// Backed by the Type key, which is read from byte 5.
        /// </summary>
        public StepType TypeId 
        { 
            get { return (StepType)Params["Type"]; }
            set { Params["Type"] = (uint)value; }
        }

        public EVT_TURNGEN(): base(eventOpCodes.EVT_TURNGEN) { }

        internal override void DecodeData()
        {
            Params.Clear();

            Params.Add("BankF", Data[1]);
            Params.Add("ValueF", DecodeOper(Data, 2, zlen.Z_BYTE));
            Params.Add("RotateType", Data[3]);
            Params.Add("Step", Data[4]);
            Params.Add("Type", Data[5]);
        }

        internal override void EncodeData()
        {
            Data = new byte[(int)this.Size];
            List<byte> data = new List<byte>();

            data.Add((byte)OpCode);
            data.Add((byte)Rotation.Bank);
            // The byte-sized operand keeps RotationType at byte 3, where DecodeData expects it.
            data.AddRange(EncodeOper(Rotation.Address, zlen.Z_BYTE));
            data.Add((byte)RotationType);
            data.Add(Steps);
            data.Add((byte)TypeId);

            Data = data.ToArray();
        }
    }
}
