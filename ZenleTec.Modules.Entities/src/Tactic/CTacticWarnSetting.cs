/*
 * Holds the alert options for the tactic named by TacticID: an enable flag for each channel, plus
 * a voice mode, a repeat count and a Weibo setting ID. It is plain data with no logic.
 */
namespace ZenleTec.Modules.Entities.Tactic
{
    public class CTacticWarnSetting
    {
        public int TacticID { get; set; }

        public bool EnableVoice { get; set; }

        public int VoiceMode { get; set; }

        public int VoiceTimes { get; set; }

        public bool EnableVidio { get; set; }
   
        public bool EnableTaskbar { get; set; }

        public bool EnableMessage { get; set; }

        public bool EnableWeibo { get; set; }

        public int WeiboSettingID { get; set; }

        public bool EnableEmail { get; set; }
    }
}
