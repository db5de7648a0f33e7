namespace SelbeDor
{
    /// <summary>
    /// The parameters that the game's Tag Manager experiment sets. ExperimentKey stays null until
    /// it is set, so Analytics reads them again until then.
    /// </summary>
    public static class GTMParameters
    {
        public static string ExperimentKey { get; set; }
        public static int ContainerVersion { get; set; }
        public static int SectionDifficultyVersion { get; set; }
    }
}
