namespace DumpSender.Settings
{
    /// <summary>
    /// Filled from -d and -l; either flag alone creates it, so unset members stay null.
    /// </summary>
    class ArgCollectSetting
    {
        /// <summary>
        /// PID | PResource
        /// </summary>
        public string Main { get; set; }

        /// <summary>
        /// PID | PResource
        /// </summary>
        public string Second { get; set; }

        public string JsonPath { get; set; }
    }
}
