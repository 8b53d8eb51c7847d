namespace Belrador.IMS.Enums
{
    /// <summary>
    /// The EXM1 series instruments whose IMS replies IMSModel_New parses. Only the E7410 ends a
    /// value at ';'.
    /// </summary>
    public enum InstrumentType
    {
        E7310,
        E7320,
        E7410,
        E7420
    }
}
