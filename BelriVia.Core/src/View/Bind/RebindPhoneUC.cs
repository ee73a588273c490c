/*
 * A WinForms panel that rebinds an account's mobile number in two steps. BtSend_Click and sendCode
 * request an SMS code through SocialInvoke on a worker thread, store the reply in m_ssd, then
 * count down on the send button. btOK_Click and CallModify check the typed number against
 * m_ssd.mobile and send a change request built from m_ssd.biz_no, the code and m_qrinfo. On
 * success they store the number in DefineHelper.Instance.BindInfo.TelPhone and set the form's
 * DialogResult. Both flows read m_closed after each await, so they stop touching controls once the
 * dialog is closing.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Modules.Entities.Bind;
using CyvaNix.Common;

namespace BelriVia.Core.View.Bind
{
    /// <summary>
    /// Panel that changes the mobile number bound to an account: request a code for a number, then
    /// submit the code for that number.
    /// </summary>
    public class RebindPhoneUC : UserControl
    {
        /// <summary>
        /// Supplies the social (unionid) and source fields of the change request.
        /// </summary>
        private QrCodeUC.QrStatuResponseInfo m_qrinfo;
        /// <summary>
        /// Set by CloseForm and by the form's FormClosing handler and never cleared; both async
        /// flows read it after awaiting.
        /// </summary>
        private bool m_closed;
        /// <summary>
        /// The reply of the last successful send; its mobile and biz_no tie a code to one number,
        /// and each new send replaces it, possibly with null.
        /// </summary>
        private SendSmsData m_ssd;
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private Button btCancel;
        private Button btOK;
        private TableLayoutPanel tableLayoutPanel2;
        private Label label3;
        private TextBox tbCode;
        private Label label2;
        private TextBox tbTel;
        private Button btSend;
        private string m_user = string.Empty;
        /// <summary>
        /// The Load handler is attached here rather than hooking the form directly, since the
        /// control has no parent form yet during construction.
        /// </summary>
        public RebindPhoneUC(QrCodeUC.QrStatuResponseInfo qrinfo, string user)
        {
            InitializeComponent();
            m_qrinfo = qrinfo;
            m_user = user;
            Load += FindUserPwdUC_Load;
            this.ControlAutoSize(false, false, true, false);
        }

        private void FindUserPwdUC_Load(object sender, EventArgs e)
        {
            // Runs once, and only at load, because FindForm needs the control to already sit on a
            // form; this hooks closing from the title bar as well as Cancel.
            Load -= FindUserPwdUC_Load;
            FindForm().FormClosing += FindUserPwdUC_FormClosing;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            // The returned task is not awaited, so the click returns at once and CallModify
            // resumes on the UI thread after its own await.
            CallModify();
        }

        /// <summary>
        /// Validates the input, sends the rebind request off the UI thread and closes the form only
        /// on success.
        /// </summary>
        private async Task CallModify()
        {
            // The number is trimmed before validation and before the comparison with m_ssd.mobile,
            // while the code from tbCode is used as typed.
            string tel = tbTel.Text.Trim();
            if (string.IsNullOrEmpty(tel))
            {
                MessageBox.Show("请输入手机号！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!NormalCommon.IsTelPhone(tel))
            {
                MessageBox.Show("请输入正确的手机号!", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            string code = tbCode.Text;
            if (string.IsNullOrEmpty(code))
            {
                MessageBox.Show("请输入验证码！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // A code is only accepted for the number it was sent to; m_ssd is filled by sendCode,
            // so this also rejects submitting before a code was requested.
            if (!tel.Equals(m_ssd?.mobile))
            {
                MessageBox.Show("请获取验证码！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Only the OK button is locked, so a second submit cannot start while this one runs.
            SetCtrlEnalbe(false);
            // Stays null until the worker assigns it, and is read only after the await.
            torsafen.NativeError err = null;
            string strError = string.Empty; 
            // Built on the UI thread before Task.Run, so the worker reads no controls; biz_no
            // comes from the send reply and the two social fields from m_qrinfo.
            ChangePhoneRequest req = new ChangePhoneRequest() { biz_no = m_ssd?.biz_no,code =code,mobile =tel, social =m_qrinfo.unionid, source =m_qrinfo.source };
            await Task.Run(() =>
            {
                string json = string.Empty;
                // SocialInvoke fills json by reference and returns the transport status; the text
                // goes through ConvertToUtf8 before deserializing, and if parsing yields null,
                // strError stays empty.
                err = BriviVik.Modules.Services.Futures.DataManager.Instance.AuthenService.SocialInvoke(torsafen.NativeSocialInvokeType.SIT_CHG_SOCIAL_MOBILE, Newtonsoft.Json.JsonConvert.SerializeObject(req),ref json);
                json = BindReqRes.ConvertToUtf8(json);
                var res = JsonHelper.DeserializeObject<BindRes>(json);

                // A server error message wins over a result message, and any result message is
                // also treated as a failure.
                if(!string.IsNullOrEmpty(res?.error?.message))
                {
                    strError = res.error.message;
                    return;
                }
                if(!string.IsNullOrEmpty(res?.result?.message))
                {
                    strError = res.result.message;
                }
            });
            // The dialog may have been closed while the request ran, so stop here without touching
            // its controls or showing a message.
            if (m_closed)
            {
                return;
            }
            // The transport error is checked first, so err.note is shown even when the reply also
            // carried a message.
            if (!err.Succcess)
            {
                MessageBox.Show(err.note, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                SetCtrlEnalbe(true);
                return;
            }
            if(!string.IsNullOrEmpty(strError))
            {
                MessageBox.Show(strError, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                SetCtrlEnalbe(true);
                return;
            }
            MessageBox.Show("绑定手机成功！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // The stored number changes only on this path, after neither an error nor a result
            // message came back.
            DefineHelper.Instance.BindInfo.TelPhone = tel;
            // Setting DialogResult closes the modal form; the new number is stored only after the
            // server reported no error.
            FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            CloseForm();
        }


        /// <summary>
        /// Send, Cancel and both text boxes stay usable while a submit runs.
        /// </summary>
        private void SetCtrlEnalbe(bool enable)
        {
            btOK.Enabled = enable;
        }

        /// <summary>
        /// The flag is set before Close so a flow that resumes during or after closing sees it.
        /// </summary>
        private void CloseForm()
        {
            m_closed = true;
            FindForm().Close();
        }

        /// <summary>
        /// Covers every close of the hosting form, including the title bar and the one caused by
        /// setting DialogResult in CallModify.
        /// </summary>
        private void FindUserPwdUC_FormClosing(object sender, FormClosingEventArgs e)
        {
            m_closed = true;
        }

        /// <summary>
        /// Serialized with Json.NET, so these property names become the JSON keys of the change
        /// request.
        /// </summary>
        public class ChangePhoneRequest
        {
            public string biz_no { get; set; }
            public string code { get; set; }
            public string mobile { get; set; }
            public string social { get; set; }
            public int source { get; set; }
        }

        /// <summary>
        /// Whitespace-only input is rejected here, but the text is sent untrimmed and unformatted,
        /// and that value comes back as m_ssd.mobile.
        /// </summary>
        private void BtSend_Click(object sender, EventArgs e)
        {
            string tel = tbTel.Text;
            if (string.IsNullOrWhiteSpace(tel))
            {
                MessageBox.Show("请输入手机号！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            sendCode(tel);
        }

        private async Task sendCode(string tel)
        {
            // Stays disabled until an error is shown or the countdown finishes.
            btSend.Enabled = false;
            string strJson = string.Empty;
            string strError = string.Empty;
            var err = new torsafen.NativeError { no = default(torsafen.NativeErrCode) };
            await Task.Run(() =>
            {
                // The send request reuses BindUserUC.QryUserMobileResData with only mobile set as
                // its body.
                err = BriviVik.Modules.Services.Futures.DataManager.Instance.AuthenService.SocialInvoke(torsafen.NativeSocialInvokeType.SIT_SEND_SMS, Newtonsoft.Json.JsonConvert.SerializeObject(new BindUserUC.QryUserMobileResData { mobile = tel }), ref strJson);
                // After a close, the reply is dropped so m_ssd is not replaced.
                if (!m_closed)
                {
                    if (err.Succcess)
                    {
                        strJson = BindReqRes.ConvertToUtf8(strJson);
                        var msg = JsonHelper.DeserializeObject<SendSmsRes>(strJson);
                        // A reply without a result sets m_ssd to null, so a later OK asks for a
                        // code again.
                        m_ssd = msg?.result;
                        strError = msg?.error?.message;
                    }
                }
            });
            if (m_closed)
            {
                return;
            }
            if (!err.Succcess)
            {
                btSend.Enabled = true;
                MessageBox.Show(err.note, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!string.IsNullOrEmpty(strError))
            {
                btSend.Enabled = true;
                MessageBox.Show(strError, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Saved so the button's label can be restored after the countdown.
            string oldtext = btSend.Text;
            // Counts 60 times, showing 59 down to 0, one second apart; the button stays disabled
            // until the loop ends or the dialog closes.
            for (int sec = 60; sec-- > 0; )
            {
                if (m_closed)
                {
                    return;
                }
                btSend.Text = sec.ToString();
                // The await resumes on the UI thread, so updating the button text is allowed; the
                // whole countdown takes about 60 seconds.
                await Task.Delay(1000);
            }
            btSend.Text = oldtext;
            btSend.Enabled = true;
        }

        /// <summary>
        /// Releases the designer's component container before the base control cleans up.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out a bottom row with OK and Cancel at half width each, and a filling table with a
        /// number row (label, box, send button) and a code row whose box spans two columns.
        /// </summary>
        private void InitializeComponent()
        {
            tableLayoutPanel1 = new TableLayoutPanel();
            btCancel = new Button();
            btOK = new Button();
            tableLayoutPanel2 = new TableLayoutPanel();
            label3 = new Label();
            tbCode = new TextBox();
            label2 = new Label();
            tbTel = new TextBox();
            btSend = new Button();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 2;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Controls.Add(btCancel, 1, 0);
            tableLayoutPanel1.Controls.Add(btOK, 0, 0);
            tableLayoutPanel1.Dock = DockStyle.Bottom;
            tableLayoutPanel1.Location = new Point(0, 117);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 1;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new Size(304, 38);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // btCancel
            // 
            btCancel.Location = new Point(155, 3);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 1;
            btCancel.Text = "取消(&C)";
            btCancel.UseVisualStyleBackColor = true;
            btCancel.Click += btCancel_Click;
            // 
            // btOK
            // 
            btOK.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btOK.Location = new Point(74, 3);
            btOK.Name = "btOK";
            btOK.Size = new Size(75, 23);
            btOK.TabIndex = 0;
            btOK.Text = "确定(&O)";
            btOK.UseVisualStyleBackColor = true;
            btOK.Click += btOK_Click;
            // 
            // tableLayoutPanel2
            // 
            tableLayoutPanel2.ColumnCount = 3;
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel2.Controls.Add(label3, 0, 1);
            tableLayoutPanel2.Controls.Add(tbCode, 1, 1);
            tableLayoutPanel2.Controls.Add(label2, 0, 0);
            tableLayoutPanel2.Controls.Add(tbTel, 1, 0);
            tableLayoutPanel2.Controls.Add(btSend, 2, 0);
            tableLayoutPanel2.Dock = DockStyle.Fill;
            tableLayoutPanel2.Location = new Point(0, 0);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            tableLayoutPanel2.RowCount = 3;
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle());
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            tableLayoutPanel2.Size = new Size(304, 117);
            tableLayoutPanel2.TabIndex = 1;
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            label3.AutoSize = true;
            label3.Location = new Point(3, 29);
            label3.Name = "label3";
            label3.Size = new Size(53, 27);
            label3.TabIndex = 4;
            label3.Text = "验证码：";
            label3.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbCode
            // 
            tableLayoutPanel2.SetColumnSpan(tbCode, 2);
            tbCode.Dock = DockStyle.Fill;
            tbCode.Location = new Point(62, 32);
            tbCode.Name = "tbCode";
            tbCode.Size = new Size(239, 21);
            tbCode.TabIndex = 0;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new Point(3, 0);
            label2.Name = "label2";
            label2.Size = new Size(53, 29);
            label2.TabIndex = 2;
            label2.Text = "手机号：";
            label2.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // tbTel
            // 
            tbTel.Dock = DockStyle.Fill;
            tbTel.Location = new Point(62, 3);
            tbTel.Name = "tbTel";
            tbTel.Size = new Size(157, 21);
            tbTel.TabIndex = 4;
            // 
            // btSend
            // 
            btSend.Location = new Point(223, 3);
            btSend.Margin = new Padding(1, 3, 1, 3);
            btSend.Name = "btSend";
            btSend.Size = new Size(80, 23);
            btSend.TabIndex = 12;
            btSend.Text = "获取验证码";
            btSend.UseVisualStyleBackColor = true;
            btSend.Click += BtSend_Click;
            // 
            // RebindPhoneUC
            // 
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(tableLayoutPanel2);
            Controls.Add(tableLayoutPanel1);
            Name = "RebindPhoneUC";
            Size = new Size(304, 155);
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            ResumeLayout(false);
        }
    }
}
