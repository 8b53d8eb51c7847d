namespace ValleTor.Models.Messages
{
    /// <summary>
    /// Step names shown as the current event of the standards-prep steps.
    /// </summary>
    internal static class MessageModel
    {
        internal const string Channel1Step = "Channel1Step";
        internal const string Channel7Step = "Channel7Step";
    }
}
