namespace BankAfstemningUI.UiHelper
{
    /// <summary>
    /// Severity levels
    /// </summary>
    public enum SeverityLevel
    {
        /// <summary>
        /// Each value is set explicitly, so members cannot be reordered or renumbered by accident.
        /// </summary>
        Low = 0x4C, // L
        Info = 0x49, // I
        Warning = 0x57, // W
        Critical = 0x43, // C
        Event = 0x45, // E
        Hint = 0x48 // H
    }
}
