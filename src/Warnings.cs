namespace AutomateSystem
{
    /// <summary>
    /// Warning texts shown by MainForm8. Placeholder until issue 7: the texts are not written yet
    /// (each is null).
    /// </summary>
    public static class Warnings
    {
        public static string LongResult { get; }

        public static string NoResult { get; }

        public static string ReplaceFileYesNo { get; }

        public static string DefectFile { get; }
    }
}
