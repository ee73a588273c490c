using System;
using System.Drawing;
using System.Windows.Forms;
using torsafen;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 微信扫码：向认证服务取二维码并轮询扫码状态；扫码成功后 QrInfo 保存结果并关闭所在窗口。
    /// 选择“其他方式”时 IsResultOther 为 true。
    /// </summary>
    public class QrCodeUC : UserControl
    {
        /// <summary>
        /// 扫码状态查询结果
        /// </summary>
        public class QrStatuResponseInfo
        {
            public string unionid { get; set; }
            public int source { get; set; }
            public string access_token { get; set; }
        }

        private class QrCodeInfo
        {
            public string ticket { get; set; }
            public string url { get; set; }
        }

        private readonly PictureBox picQr = new PictureBox();
        private readonly Label lblTip = new Label();
        private readonly Timer timer = new Timer { Interval = 2000 };
        private readonly bool isLogin;
        private string ticket;

        public QrCodeUC(bool isLogin, bool showOther)
        {
            this.isLogin = isLogin;
            this.Size = new Size(300, 340);
            picQr.SetBounds(50, 20, 200, 200);
            picQr.SizeMode = PictureBoxSizeMode.Zoom;
            lblTip.SetBounds(0, 230, 300, 30);
            lblTip.TextAlign = ContentAlignment.MiddleCenter;
            lblTip.Text = "请使用微信扫描二维码";
            this.Controls.Add(picQr);
            this.Controls.Add(lblTip);
            if (showOther)
            {
                var linkOther = new LinkLabel { Text = "其他方式", TextAlign = ContentAlignment.MiddleCenter };
                linkOther.SetBounds(0, 270, 300, 30);
                linkOther.Click += (s, e) => { IsResultOther = true; this.FindForm()?.Close(); };
                this.Controls.Add(linkOther);
            }
            timer.Tick += Timer_Tick;
        }

        public QrStatuResponseInfo QrInfo { get; private set; }

        public bool IsResultOther { get; private set; }

        /// <summary>
        /// 是否必须微信扫码：当前用户已绑定微信
        /// </summary>
        public static bool mustWeChart()
        {
            return CyvaNix.Common.DefineHelper.Instance.BindInfo.IsTypeBinded(CyvaNix.Common.UserBindInfo.WechartTypeValue);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            var info = Invoke<QrCodeInfo>(NativeSocialInvokeType.SIT_GET_QR_CODE, new { login = isLogin });
            if (info == null)
            {
                lblTip.Text = "获取二维码失败";
                return;
            }
            ticket = info.ticket;
            if (!string.IsNullOrEmpty(info.url))
            {
                picQr.ImageLocation = info.url;
            }
            timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            var status = Invoke<QrStatuResponseInfo>(NativeSocialInvokeType.SIT_CHK_QR_STATUS, new { ticket });
            if (string.IsNullOrEmpty(status?.unionid))
            {
                return;
            }
            timer.Stop();
            QrInfo = status;
            this.FindForm()?.Close();
        }

        private T Invoke<T>(NativeSocialInvokeType type, object req) where T : class
        {
            return BindDialogUC.Invoke<T>(type, req, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
