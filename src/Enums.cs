namespace soldier
{
    /// <summary>
    /// Error codes carried by FF7Exception.
    /// </summary>
    public enum eErrorCodes
    {
        NO_ERROR = 0
    }

    /// <summary>
    /// Kind of text a character table serves: menu (kernel) text or field dialogue text.
    /// </summary>
    public enum eAsciiTableData
    {
        KERNEL,
        FIELD
    }

    /// <summary>
    /// Region of the character table.
    /// </summary>
    public enum eAsciiTableRegion
    {
        PAL
    }
}
