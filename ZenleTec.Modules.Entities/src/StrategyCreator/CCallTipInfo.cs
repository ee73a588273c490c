using System;

namespace ZenleTec.Modules.Entities.StrategyCreator
{
	/// <summary>
	/// 提示信息
	/// </summary>
    public class CCallTipInfo
    {
        public CCallTipInfo()
        {
            Enable = false;
            Visible = false;
            Text = String.Empty;
            LightStart = LightEnd = 0;
        }

        #region Enable 是否可用
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool Enable { get; set; }
        #endregion

        #region Visitble 是否可见
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible { get; set; }
        #endregion

        #region Text 提示信息
        /// <summary>
        /// 提示信息
        /// </summary>
        public string Text { get; private set; }
        #endregion

        #region LightStart 需要高亮的起始
        /// <summary>
        /// 需要高亮的起始
        /// </summary>
        public int LightStart { get; set; }
        #endregion

        #region LightEnd 需要高亮的结束
        /// <summary>
        /// 需要高亮的结束
        /// </summary>
        public int LightEnd { get; set; }
        #endregion

        #region Key
        /// <summary>
        /// KEY值
        /// </summary>
        public string Key { get; private set; }
        #endregion

        /// <summary>
        /// 设置信息
        /// </summary>
        /// <param name="key"></param>
        /// <param name="text"></param>
        public void SetInfo(string key, string text)
        {
            Key = key;
            Text = text;

            if (!String.IsNullOrEmpty(text))
            {
                // Position 0 is treated as not found as well, so the key must appear after at
                // least one character.
                LightStart = text.IndexOf(key);
                Enable = LightStart > 0;
                if (Enable)
                {
                    // Skips the key and the one following separator so the highlight starts at the
                    // value.
                    LightStart += key.Length + 1; // 去掉: 开始的位置
                    // LightEnd is -1 when no comma follows; a text starting with or lacking the
                    // key turns Enable off.
                    LightEnd = LightStart <= text.Length ? text.IndexOf(',', LightStart) : -1;
                }
            }
            else
            {
                Enable = false;
            }

            // Every call hides the tip again, whatever the text.
            Visible = false;
        }
    }
}
