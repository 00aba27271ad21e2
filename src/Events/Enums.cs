namespace soldier.Events
{
    /// <summary>
    /// Opcodes of the field script commands. EVT_SPECIAL_CLITM is the two bytes 0x0F 0xFF;
    /// EVTFLOW_IF stands for a flow structure that has no bytes of its own.
    /// </summary>
    public enum eventOpCodes : ushort
    {
        EVT_PREQ = 0x04,
        EVT_PRQSW = 0x05,
        EVT_JMPF = 0x10,
        EVT_JMPFL = 0x11,
        EVT_JMPB = 0x12,
        EVT_JMPBL = 0x13,
        EVT_IFUB = 0x14,
        EVT_IFUBL = 0x15,
        EVT_IFSW = 0x16,
        EVT_IFSWL = 0x17,
        EVT_IFUW = 0x18,
        EVT_IFUWL = 0x19,
        EVT_BTMD2 = 0x22,
        EVT_BGSCR = 0x2D,
        EVT_UC = 0x33,
        EVT_WMOVE = 0x51,
        EVT_STITM = 0x58,
        EVT_SCRLA = 0x63,
        EVT_SCR2DC = 0x66,
        EVT_IDLCK = 0x6D,
        EVT_LSTMP = 0x6E,
        EVT_GETPC = 0x74,
        EVT_PXYZI = 0x75,
        EVT_INCi = 0x7A,
        EVT_BITXOR = 0x84,
        EVT_AND = 0x8F,
        EVT_AND2 = 0x90,
        EVT_INC2 = 0x96,
        EVT_TURNGEN = 0xB4,
        EVT_TURN = 0xB5,
        EVT_DIRA = 0xB6,
        EVT_CANIM2 = 0xBB,
        EVT_ASPED = 0xBD,
        EVT_SLINE = 0xD3,
        EVT_CCANM = 0xDC,
        EVT_TURNW = 0xDE,
        EVT_MULCK = 0xF5,
        EVT_CHMST = 0xFE,
        EVT_GAMEOVER = 0xFF,
        EVT_SPECIAL_CLITM = 0x0FFF,
        EVTFLOW_IF = 0x1000
    }

    /// <summary>Bank of an operand: 0 means the operand is a literal value.</summary>
    public enum eventBanks
    {
        VALUE = 0,
        BANK1, BANK2, BANK3, BANK4, BANK5, BANK6, BANK7, BANK8,
        BANK9, BANK10, BANK11, BANK12, BANK13, BANK14, BANK15
    }

    /// <summary>Width of an operand.</summary>
    public enum zlen
    {
        Z_BYTE,
        Z_WORD
    }

    /// <summary>What an operand's value stands for.</summary>
    public enum eValueType
    {
        Normal,
        Item,
        Field
    }

    /// <summary>Role of a command in the script's flow.</summary>
    public enum eventFlowTypes
    {
        NONE,
        JMP,
        IF,
        ELSE,
        ELSE_IF,
        REPEAT_UNTIL,
        GOSUB
    }

    /// <summary>Comparison byte of the IF commands.</summary>
    public enum eventConditions
    {
        EQUAL = 0,
        NOT_EQUAL = 1,
        GREATER = 2,
        LESS = 3,
        GREATER_EQUAL = 4,
        LESS_EQUAL = 5,
        AND = 6,
        XOR = 7,
        OR = 8,
        BIT_ON = 9,
        BIT_OFF = 10
    }

    /// <summary>How the expressions of a FlowCondition are linked.</summary>
    public enum eventExpressionLink
    {
        NONE,
        AND,
        OR
    }

    /// <summary>Party slot.</summary>
    public enum PartyMember
    {
        MEMBER1 = 0,
        MEMBER2 = 1,
        MEMBER3 = 2
    }

    /// <summary>Battle mode bits of EVT_BTMD2, as the game stores them.</summary>
    public enum BattleProperty : uint
    {
    }

    /// <summary>Rotation of EVT_TURN and EVT_TURNGEN.</summary>
    public enum RotateType
    {
        CLOCKWISE = 0,
        ANTICLOCKWISE = 1,
        CLOSEST = 2
    }

    /// <summary>Step type of EVT_TURN and EVT_TURNGEN.</summary>
    public enum StepType
    {
        LINEAR = 1,
        SMOOTH = 2
    }

    /// <summary>Scroll type of EVT_SCRLA, as the game stores it.</summary>
    public enum ScrollType
    {
    }
}
