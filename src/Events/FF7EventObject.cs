using System;
using System.Collections.Generic;

namespace soldier.Events
{
    /// <summary>
    /// A command of a field script: its opcode, its bytes (Data) and the parameters decoded from
    /// them (Params).
    /// </summary>
    public abstract class FF7EventObject
    {
        #region Declarations

        /// <summary>
        /// Length of each command, opcode included. The jumps give their own length.
        /// </summary>
        private static readonly Dictionary<eventOpCodes, ushort> m_sizes = new Dictionary<eventOpCodes, ushort>
        {
            { eventOpCodes.EVT_PREQ, 3 }, { eventOpCodes.EVT_PRQSW, 3 },
            { eventOpCodes.EVT_IFUB, 6 }, { eventOpCodes.EVT_IFUBL, 7 },
            { eventOpCodes.EVT_IFSW, 8 }, { eventOpCodes.EVT_IFSWL, 9 },
            { eventOpCodes.EVT_IFUW, 8 }, { eventOpCodes.EVT_IFUWL, 9 },
            { eventOpCodes.EVT_BTMD2, 5 }, { eventOpCodes.EVT_BGSCR, 7 },
            { eventOpCodes.EVT_UC, 2 }, { eventOpCodes.EVT_WMOVE, 6 },
            { eventOpCodes.EVT_STITM, 5 }, { eventOpCodes.EVT_SCRLA, 6 },
            { eventOpCodes.EVT_SCR2DC, 9 }, { eventOpCodes.EVT_IDLCK, 4 },
            { eventOpCodes.EVT_LSTMP, 3 }, { eventOpCodes.EVT_GETPC, 4 },
            { eventOpCodes.EVT_PXYZI, 8 }, { eventOpCodes.EVT_INCi, 3 },
            { eventOpCodes.EVT_BITXOR, 4 }, { eventOpCodes.EVT_AND, 4 },
            { eventOpCodes.EVT_AND2, 5 }, { eventOpCodes.EVT_INC2, 3 },
            { eventOpCodes.EVT_TURNGEN, 6 }, { eventOpCodes.EVT_TURN, 6 },
            { eventOpCodes.EVT_DIRA, 2 }, { eventOpCodes.EVT_CANIM2, 5 },
            { eventOpCodes.EVT_ASPED, 4 }, { eventOpCodes.EVT_SLINE, 16 },
            { eventOpCodes.EVT_CCANM, 4 }, { eventOpCodes.EVT_TURNW, 1 },
            { eventOpCodes.EVT_MULCK, 2 }, { eventOpCodes.EVT_CHMST, 3 },
            { eventOpCodes.EVT_GAMEOVER, 1 }, { eventOpCodes.EVT_SPECIAL_CLITM, 2 }
        };
        private static long m_lastId = 0;
        private static CEventList m_eventsAlone = new CEventList();

        private long m_id;
        private eventOpCodes m_opCode;
        private ushort m_size;
        private byte[] m_data;
        private Dictionary<string, long> m_params;
        private List<long> m_flags;
        private CEventList m_currentScript;
        private eventFlowTypes m_eventType;

        #endregion

        #region Constructors

        protected FF7EventObject(eventOpCodes p_opCode)
        {
            m_id = ++m_lastId;
            m_opCode = p_opCode;
            m_sizes.TryGetValue(p_opCode, out m_size);
            m_data = new byte[m_size];
            m_params = new Dictionary<string, long>();
            m_flags = new List<long>();
            m_eventType = eventFlowTypes.NONE;
        }

        #endregion

        #region Properties

        /// <summary>The commands that belong to no script.</summary>
        public static CEventList EventsAlone
        {
            get { return m_eventsAlone; }
        }

        /// <summary>Default method to show the data of a command.</summary>
        public static Func<FF7EventObject, string> DataToStringPrototype = delegate(FF7EventObject p_event)
        { return p_event.OpCode.ToString(); };

        /// <summary>Unique identifier, from 1 up.</summary>
        public long Id
        {
            get { return m_id; }
        }

        public eventOpCodes OpCode
        {
            get { return m_opCode; }
        }

        /// <summary>Length of the command in bytes.</summary>
        public ushort Size
        {
            get { return m_size; }
            protected set { m_size = value; }
        }

        public byte[] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }

        public Dictionary<string, long> Params
        {
            get { return m_params; }
            set { m_params = value; }
        }

        /// <summary>Ids of the flow commands that jump to this one.</summary>
        public List<long> Flags
        {
            get { return m_flags; }
            set { m_flags = value; }
        }

        public CEventList CurrentScript
        {
            get { return m_currentScript; }
            set { m_currentScript = value; }
        }

        public eventFlowTypes EventType
        {
            get { return m_eventType; }
            set { m_eventType = value; }
        }

        public virtual bool HasJump
        {
            get { return false; }
        }

        #endregion

        #region Methods

        /// <summary>Is the command of the type <paramref name="p_type" />, or derived from it.</summary>
        public bool IsType(Type p_type)
        {
            return p_type.IsInstanceOfType(this);
        }

        /// <summary>Fills Params from Data.</summary>
        internal abstract void DecodeData();
        /// <summary>Fills Data from Params.</summary>
        internal abstract void EncodeData();

        /// <summary>Reads a little-endian operand; a signed one is sign-extended.</summary>
        protected static long DecodeOper(byte[] p_data, int p_pos, zlen p_len, bool p_signed = false)
        {
            if (p_len == zlen.Z_BYTE)
                return p_signed ? (long)(sbyte)p_data[p_pos] : (long)p_data[p_pos];
            if (p_signed)
                return (long)BitConverter.ToInt16(p_data, p_pos);
            return (long)BitConverter.ToUInt16(p_data, p_pos);
        }

        /// <summary>Writes an operand little-endian; a negative value takes its two's complement.</summary>
        protected static byte[] EncodeOper(long p_value, zlen p_len, bool p_signed = false)
        {
            if (p_len == zlen.Z_BYTE)
                return new byte[] { (byte)p_value };
            return new byte[] { (byte)p_value, (byte)(p_value >> 8) };
        }

        /// <summary>Shows an operand: Var[bank][address], or the value itself for bank 0.</summary>
        protected static string DecodeVariable(StrVariables p_var)
        {
            if (p_var.Bank == (long)eventBanks.VALUE)
                return p_var.Address.ToString();
            return string.Format("Var[{0}][{1}]", p_var.Bank, p_var.Address);
        }

        #endregion
    }
}
