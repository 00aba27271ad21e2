/*
 * Maps the five-byte animation command between its bytes and four named byte parameters;
 * DecodeData fills Params from Data, EncodeData rebuilds Data from them, and the properties read
 * and write Params in between.
 */
namespace soldier.Events
{
    /// <summary>
    /// Animation command: opcode, animation id, first frame, last frame, speed (a byte each).
    /// </summary>
    public abstract class FF7EventAnim2 : FF7EventObject
    {
        protected FF7EventAnim2(eventOpCodes p_opCode)
            : base(p_opCode)
        { }

        public byte Animation
        {
            // Reading before DecodeData or a set throws, since the key is then absent from Params.
            get { return (byte)Params["Animation"]; }
            set { Params["Animation"] = value; }
        }
        public byte FirstFrame
        {
            get { return (byte)Params["FirstFrame"]; }
            set { Params["FirstFrame"] = value; }
        }
        public byte LastFrame
        {
            get { return (byte)Params["LastFrame"]; }
            set { Params["LastFrame"] = value; }
        }
        public byte Speed
        {
            get { return (byte)Params["Speed"]; }
            set { Params["Speed"] = value; }
        }

        internal override void DecodeData()
        {
            // Clearing first keeps Add from throwing on keys left by an earlier decode.
            Params.Clear();
            Params.Add("Animation", Data[1]);
            Params.Add("FirstFrame", Data[2]);
            Params.Add("LastFrame", Data[3]);
            Params.Add("Speed", Data[4]);
        }

        internal override void EncodeData()
        {
            Data = new byte[] { (byte)OpCode, Animation, FirstFrame, LastFrame, Speed };
        }
    }
}
