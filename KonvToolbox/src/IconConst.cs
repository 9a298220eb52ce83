namespace KonvToolbox
{
    /// <summary>
    /// The program's name and icon (a base64 image) for its notifications, set once at start.
    /// </summary>
    public static class IconConst
    {
        public static string ProgramIconName { get; set; }
        public static string ProgramIcon { get; set; }
    }
}
