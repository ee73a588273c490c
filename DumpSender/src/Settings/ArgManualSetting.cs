using DumpSender.Args;

namespace DumpSender.Settings
{
	/// <summary>
	/// Holds the -pid value split into at most two process keys; Second is empty when only one was
	/// given.
	/// </summary>
	internal class ArgManualSetting
	{
        /// <summary>
        /// PID | PResource
        /// </summary>
        public string Main { get; set; }

        /// <summary>
        /// PID | PResource
        /// </summary>
        public string Second { get; set; }
	}
}
