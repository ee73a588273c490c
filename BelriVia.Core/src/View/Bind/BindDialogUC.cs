using System.Drawing;
using System.Windows.Forms;
using BriviVik.Modules.Entities.Bind;
using BriviVik.Modules.Services.Futures;
using Newtonsoft.Json;
using torsafen;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// 账户类对话框的共同部分：一列“标签 + 输入框”，底部确定/取消。
    /// 确定时 OnOk 返回 true 才以 OK 关闭所在窗口。
    /// </summary>
    public abstract class BindDialogUC : UserControl
    {
        private class Response<T>
        {
            public BindErrorResData error { get; set; }
            public T result { get; set; }
        }

        private int top = 16;

        protected BindDialogUC()
        {
            this.Size = new Size(380, 80);
        }

        protected TextBox AddField(string label, bool password = false, string text = "")
        {
            var lbl = new Label { Text = label, TextAlign = ContentAlignment.MiddleRight };
            lbl.SetBounds(10, top, 100, 24);
            var txt = new TextBox { Text = text ?? string.Empty, UseSystemPasswordChar = password };
            txt.SetBounds(116, top, 240, 24);
            this.Controls.Add(lbl);
            this.Controls.Add(txt);
            NextRow();
            return txt;
        }

        protected Label AddText(string text, int height = 24)
        {
            var lbl = new Label { Text = text };
            lbl.SetBounds(20, top, 340, height);
            this.Controls.Add(lbl);
            NextRow(height + 8);
            return lbl;
        }

        protected void AddLink(string url)
        {
            var link = new LinkLabel { Text = url };
            link.SetBounds(20, top, 340, 24);
            link.Click += (s, e) => System.Diagnostics.Process.Start(url);
            this.Controls.Add(link);
            NextRow();
        }

        protected Button AddButton(string text, int left, System.EventHandler click)
        {
            var btn = new Button { Text = text };
            btn.SetBounds(left, top, 100, 28);
            btn.Click += click;
            this.Controls.Add(btn);
            return btn;
        }

        protected void AddOkCancel(string okText = "确定")
        {
            AddButton(okText, 80, (s, e) => { if (OnOk()) CloseWith(DialogResult.OK); });
            AddButton("取消", 200, (s, e) => CloseWith(DialogResult.Cancel));
            NextRow(40);
        }

        protected void NextRow(int height = 32)
        {
            top += height;
            this.Height = top + 16;
        }

        protected virtual bool OnOk()
        {
            return true;
        }

        protected void CloseWith(DialogResult result)
        {
            var form = this.FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }

        protected static bool Check(bool ok, string message)
        {
            if (!ok)
            {
                MessageBox.Show(message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return ok;
        }

        /// <summary>
        /// 调用认证服务的社交接口；调用失败或服务返回错误时返回 null（showError 时提示其消息）。
        /// </summary>
        public static T Invoke<T>(NativeSocialInvokeType type, object req, bool showError = true) where T : class
        {
            string json = string.Empty;
            var err = DataManager.Instance.AuthenService.SocialInvoke(type, JsonConvert.SerializeObject(req), ref json);
            if (!err.Succcess || string.IsNullOrEmpty(json))
            {
                Check(!showError, err.note);
                return null;
            }
            var res = JsonConvert.DeserializeObject<Response<T>>(BindReqRes.ConvertToUtf8(json));
            if (res?.error != null)
            {
                Check(!showError, res.error.message);
                return null;
            }
            return res?.result;
        }

        /// <summary>
        /// 短信验证码：向手机号发送，成功时返回 true。
        /// </summary>
        protected static bool SendSms(string mobile)
        {
            if (!Check(!string.IsNullOrWhiteSpace(mobile), "请输入手机号！"))
            {
                return false;
            }
            return Invoke<SendSmsData>(NativeSocialInvokeType.SIT_SEND_SMS, new BindUserUC.QryUserMobileResData { mobile = mobile }) != null;
        }
    }
}
