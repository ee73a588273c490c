using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Modules.Services.Common;

namespace BriviVik.Modules.Common.View.QuoteServer
{
    /// <summary>
    /// 调整行情源顺序：上移/下移选中的行情源，确定时调用 Init 给的动作后关闭。
    /// </summary>
    public class QuoteServerMove : UserControl
    {
        private readonly ListBox lbServers = new ListBox { Left = 10, Top = 10, Width = 220, Height = 180, DisplayMember = "ServerName" };
        private Func<string> onOk;

        public List<ServerEntity> ServerList { get; private set; }

        /// <summary>
        /// True once the order was changed.
        /// </summary>
        public bool IsChanged { get; private set; }

        public QuoteServerMove()
        {
            Size = new System.Drawing.Size(330, 200);
            var btnUp = new Button { Text = "上移", Left = 240, Top = 10 };
            var btnDown = new Button { Text = "下移", Left = 240, Top = 40 };
            var btnOk = new Button { Text = "确定", Left = 240, Top = 135 };
            var btnCancel = new Button { Text = "取消", Left = 240, Top = 165 };
            btnUp.Click += (s, e) => Move(-1);
            btnDown.Click += (s, e) => Move(1);
            btnOk.Click += (s, e) =>
            {
                if (IsChanged)
                {
                    onOk?.Invoke();
                }
                ClientHelper.CloseWindow(this, DialogResult.OK);
            };
            btnCancel.Click += (s, e) => ClientHelper.CloseWindow(this, DialogResult.Cancel);
            Controls.AddRange(new Control[] { lbServers, btnUp, btnDown, btnOk, btnCancel });
        }

        public void Init(List<ServerEntity> servers, int selectedIndex, Func<string> onOk)
        {
            ServerList = new List<ServerEntity>(servers);
            this.onOk = onOk;
            lbServers.DataSource = ServerList;
            if (selectedIndex >= 0 && selectedIndex < ServerList.Count)
            {
                lbServers.SelectedIndex = selectedIndex;
            }
        }

        private void Move(int step)
        {
            int index = lbServers.SelectedIndex, target = index + step;
            if (index < 0 || target < 0 || target >= ServerList.Count)
            {
                return;
            }
            var server = ServerList[index];
            ServerList.RemoveAt(index);
            ServerList.Insert(target, server);
            IsChanged = true;
            lbServers.DataSource = null;
            lbServers.DataSource = ServerList;
            lbServers.DisplayMember = "ServerName";
            lbServers.SelectedIndex = target;
        }
    }
}
