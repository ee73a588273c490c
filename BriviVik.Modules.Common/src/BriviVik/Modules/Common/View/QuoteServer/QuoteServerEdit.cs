using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Common.View.QuoteServer
{
    /// <summary>
    /// 添加/修改一个实时行情CTP通道：名称、地址、经纪商、用户、密码。确定时先写回 Server，
    /// 再调用 Init 给的检查；它返回的非空文字作为错误提示，窗口保持打开。
    /// </summary>
    public class QuoteServerEdit : UserControl
    {
        private readonly TextBox txtName = new TextBox();
        private readonly TextBox txtAddress = new TextBox();
        private readonly TextBox txtBrokerID = new TextBox();
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        private Func<string> onOk;

        public NativeQuoteChannel Server { get; private set; }

        public QuoteServerEdit()
        {
            Size = new System.Drawing.Size(320, 200);
            var rows = new[] { ("名称", txtName), ("地址", txtAddress), ("经纪商", txtBrokerID), ("用户", txtUser), ("密码", txtPassword) };
            for (int i = 0; i < rows.Length; i++)
            {
                Controls.Add(new Label { Text = rows[i].Item1, Left = 10, Top = 14 + i * 28, Width = 60 });
                rows[i].Item2.SetBounds(75, 10 + i * 28, 230, 20);
                Controls.Add(rows[i].Item2);
            }
            var btnOk = new Button { Text = "确定", Left = 149, Top = 155 };
            var btnCancel = new Button { Text = "取消", Left = 230, Top = 155 };
            btnOk.Click += BtnOk_Click;
            btnCancel.Click += (s, e) => ClientHelper.CloseWindow(this, DialogResult.Cancel);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
        }

        /// <summary>
        /// A null server starts a new user CTP market channel.
        /// </summary>
        public void Init(NativeQuoteChannel server, Func<string> onOk)
        {
            Server = server ?? new NativeQuoteChannel
            {
                serviceType = NativeServiceType.kRealTime,
                interfaceType = NativeQSrcSrvType.ST_CTP,
                supportMarkets = new List<NativeMarketType> { NativeMarketType.CHNFutureMarket },
                isUserChannel = true,
            };
            this.onOk = onOk;
            txtName.Text = Server.name;
            txtAddress.Text = Server.address;
            txtBrokerID.Text = Server.brokerID;
            txtUser.Text = Server.user;
            txtPassword.Text = Server.password;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            Server.name = txtName.Text.Trim();
            Server.address = txtAddress.Text.Trim();
            Server.brokerID = txtBrokerID.Text.Trim();
            Server.user = txtUser.Text.Trim();
            Server.password = txtPassword.Text;
            var error = onOk?.Invoke();
            if (!string.IsNullOrEmpty(error))
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, error);
                return;
            }
            ClientHelper.CloseWindow(this, DialogResult.OK);
        }
    }
}
