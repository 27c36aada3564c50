namespace GartaFen.Properties
{
    /// <summary>
    /// Text resources of the main windows' tray icon. No resource file ships with the code: each name comes back as its own text.
    /// </summary>
    internal static class Resources
    {
        internal static string NoAnswer => nameof(NoAnswer);
        internal static string PrincipalNotifyIconExit => nameof(PrincipalNotifyIconExit);
        internal static string PrincipalNotifyIconShow => nameof(PrincipalNotifyIconShow);
        internal static string PrincipalNotifyQuestionNotifyIconExit => nameof(PrincipalNotifyQuestionNotifyIconExit);
        internal static string YesAnswer => nameof(YesAnswer);
    }
}
