using System;

namespace CyvaNix.Common
{
    public class PromotionInfoTask
    {
        private bool m_finished = false;

        public PromotionInfoTask(PromotionInfoItem info)
        {
            Info = info;
        }

        public void UpdateInfo(PromotionInfoItem info)
        {
            Info = info;
            // Clearing the flag lets a finished task become valid again once it holds new info.
            m_finished = false;
        }

        public PromotionInfoItem Info { get; set; } = null;

        public bool Valid()
        {
            // Valid requires an unfinished task, info with a keyword, and a share URL or post
            // image that is not blank.
            return !m_finished && Info != null && !Info.keyword.IsNullOrEmpty() && (!string.IsNullOrWhiteSpace(Info.share_url) || !string.IsNullOrWhiteSpace(Info.post_img));
        }

        public void Finish()
        {
            // Valid stays false from here until UpdateInfo is called.
            m_finished = true;
        }
    }
}
