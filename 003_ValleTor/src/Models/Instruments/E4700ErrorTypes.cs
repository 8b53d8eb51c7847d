namespace ValleTor.Models.Instruments
{
    /// <summary>
    /// Keys of the 4700's own messages in ErrorDictionary.
    /// </summary>
    internal static class E4700ErrorTypes
    {
        internal const int MethodMaxPsiaExceeded = 499;
    }
}
