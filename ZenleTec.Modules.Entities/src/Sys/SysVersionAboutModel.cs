/*
 * Holds the strings shown on a version or about screen. The constructor fills the two contact
 * fields with fixed defaults and leaves the others null.
 */
namespace ZenleTec.Modules.Entities.Sys
{
    public class SysVersionAboutModel
    {
        public SysVersionAboutModel()
        {
            Website = "www.vendor.example";
            MailBox = "admin@vendor.example";
        }

        public string AuthorizationCode { get; set; }
        public string Website { get; set; }
        public string SysVersion { get; set; }
        public string CompleVersion { get; set; }
        public string MailBox { get; set; }
    }
}
