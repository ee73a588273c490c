using System;
using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Services.DAL;
using MiniBlinkPinvoke;

namespace BelriVia.Core.View.Common
{
    /// <summary>
    /// 文本公告：标题、时间和正文
    /// </summary>
    public class NoticeTextFlyoutUC : UserControl
    {
        private readonly Label lblTitle = new Label { Dock = DockStyle.Top, Height = 30, Font = new Font("微软雅黑", 12F, FontStyle.Bold), TextAlign = ContentAlignment.MiddleLeft };
        private readonly Label lblContent = new Label { Dock = DockStyle.Fill, Font = new Font("微软雅黑", 10F) };

        public NoticeTextFlyoutUC()
        {
            this.Controls.Add(lblContent);
            this.Controls.Add(lblTitle);
        }

        /// <summary>
        /// 完整显示正文所需的高度
        /// </summary>
        public int WindowHeight { get; private set; }

        public void SetData(NotifyData notifyData)
        {
            lblTitle.Text = notifyData.Title;
            lblContent.Text = string.Format("{0}{1}{1}{2:yyyy-MM-dd HH:mm:ss}", notifyData.Content, Environment.NewLine, notifyData.DateTime);
            MeaseDisplay();
        }

        /// <summary>
        /// 按当前宽度测量正文，更新 WindowHeight
        /// </summary>
        public void MeaseDisplay()
        {
            Size size = TextRenderer.MeasureText(lblContent.Text, lblContent.Font, new Size(Math.Max(1, this.Width), int.MaxValue), TextFormatFlags.WordBreak);
            WindowHeight = lblTitle.Height + size.Height + this.Padding.Vertical + 20;
        }
    }

    /// <summary>
    /// 网址、网页和图片公告，按比例缩放显示
    /// </summary>
    public class NoticeUrlFlyoutUC : UserControl
    {
        private readonly BlinkBrowser browser = new BlinkBrowser { Dock = DockStyle.Fill };

        public NoticeUrlFlyoutUC()
        {
            this.Controls.Add(browser);
        }

        public void SetData(NotifyData notifyData, double scale = 1)
        {
            browser.ZoomFactor = (float)scale;
            switch (notifyData.Type)
            {
                case NotifyDataTypeConsts.NotifyDataType.Image:
                    browser.HTML = string.Format("<img src=\"{0}\" style=\"width:100%\"/>", notifyData.Content);
                    break;
                default:
                    browser.Url = notifyData.Content;
                    break;
            }
        }
    }
}
