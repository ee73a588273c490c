namespace DumpSender.Settings
{
    /// <summary>
    /// Log locations from -log in the order main;dc;cloud; missing trailing parts become empty
    /// strings.
    /// </summary>
    class LogSetting
    {
        public string Main { get; set; }
        public string Dc { get; set; }
        public string Cloud { get; set; }
    }
}
