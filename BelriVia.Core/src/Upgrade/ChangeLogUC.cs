using System.Diagnostics;
using System.Windows.Forms;

namespace BelriVia.Core.Upgrade
{
    /// <summary>
    /// 升级提示：给出更新说明的地址，选择“备份并升级”、“直接升级”或第三项（由调用方命名，结果为 Cancel）。
    /// 未作选择就关闭时 UpgradeChooseResult 为 null。
    /// </summary>
    internal class ChangeLogUC : UserControl
    {
        public ChangeLogUC(string noticeUrl, string thirdString)
        {
            this.Size = new System.Drawing.Size(420, 150);
            var lbl = new Label { Text = "发现新版本，更新说明：" };
            lbl.SetBounds(20, 16, 380, 24);
            var link = new LinkLabel { Text = noticeUrl ?? string.Empty };
            link.SetBounds(20, 44, 380, 24);
            link.Click += (s, e) => { if (!string.IsNullOrEmpty(noticeUrl)) Process.Start(noticeUrl); };
            this.Controls.Add(lbl);
            this.Controls.Add(link);
            AddChoice("备份并升级", 20, UpgradeChoose.BackupAndUpgrade);
            AddChoice("直接升级", 150, UpgradeChoose.JustUpgrade);
            AddChoice(thirdString, 280, UpgradeChoose.Cancel);
        }

        public UpgradeChoose? UpgradeChooseResult { get; private set; }

        private void AddChoice(string text, int left, UpgradeChoose choose)
        {
            var btn = new Button { Text = text };
            btn.SetBounds(left, 90, 120, 30);
            btn.Click += (s, e) =>
            {
                UpgradeChooseResult = choose;
                this.FindForm()?.Close();
            };
            this.Controls.Add(btn);
        }
    }
}
