namespace DumpSender.Settings
{
    /// <summary>
    /// Everything the command line sets; parts whose flags were not given stay null.
    /// </summary>
    class ProgramArgSetting
    {
        public RunMode Mode { get; set; }

        public string User { get; set; }

        public string Version { get; set; }

        public string Platform { get; set; }

        public ArgManualSetting ArgManualSetting { get; set; }

        public ArgCollectSetting ArgCollectSetting { get; set; }

        public BriviVik.Base.Oss.AccessToken AccessTokenSetting { get; set; }

        public LogSetting Log { get; set; }
    }
}
