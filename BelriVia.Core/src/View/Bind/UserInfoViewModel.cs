/*
 * View model for an account panel that shows and changes the user's WeChat and phone bindings, the
 * WeChat follow state and the asset credit. Every shown value comes from DefineHelper's cached
 * bind info through refreshBindStatus. The constructor runs it once at once, and runs it again on
 * the main form's thread after a background load. Binding flows scan a QR code first;
 * checkNewWechart then vets the scanned id with a native status query, and the bind or change-bind
 * step follows. On success the cached social table is written, the WeChat name cache is refreshed
 * and the status is rebuilt. m_form and m_wechartSocial are shared state that the private flows
 * read.
 */
using System;

using BriviVik.Common.Interface;
using DevExpress.Mvvm;
using BelriVia.Core.Service;
using BriviVik.Modules.Services.Futures;
using BriviVik.Common;
using System.Windows.Forms;
using Newtonsoft.Json;
using torsafen;
using CyvaNix.Common;
using BriviVik.Modules.Entities.Bind;
using BriviVik.Modules.Common;
using Microsoft.Practices.ServiceLocation;
using System.Threading.Tasks;
using System.Security.Cryptography;

namespace BelriVia.Core.View.Bind
{
    public class UserInfoViewModel : BindableBase
    {
        LoginUserService m_userService;

        public UserInfoViewModel()
        {
            EnableBind = true;
            UserName = SysGlobals.CurrentUser.UserName;
            // The first refresh shows whatever bind info is already cached, so the panel fills
            // before the background load finishes.
            refreshBindStatus();
            m_userService = new LoginUserService(DataManager.Instance.AuthenService, UserName);
            Task.Run(() =>
              {
                  m_userService.GetInfo();
                  m_userService.CheckInitBoundInfos();
                  // The second refresh is marshalled onto the main form's thread because it sets
                  // bound properties; if MainForm is null it is skipped.
                  AppHelper.MainForm?.Invoke(new Action(() => { refreshBindStatus(); }));
              });

        }


        public string UserName
        {
            get; private set;
        }

        public String AssetCredit
        {
            get { return GetProperty(() => AssetCredit); }
            set { SetProperty(() => AssetCredit, value); }
        }

        public Boolean EnableBind
        {
            get { return GetProperty(() => EnableBind); }
            set { SetProperty(() => EnableBind, value); }
        }

        /// <summary>
        /// Backing flags for the derived status and button-text properties; those properties have
        /// no setters, so these setters raise their change notifications.
        /// </summary>
        bool isWechartBinded = false, isPhoneBinded = false;
        public bool IsWechartBinded
        {
            get
            {
                return isWechartBinded;
            }
            set
            {
                isWechartBinded = value;
                RaisePropertiesChanged(nameof(WechartStatu));
                RaisePropertiesChanged(nameof(BindWechartText));
            }
        }
        public string WechartStatu
        {
            get
            {

                if (!isWechartBinded)
                {
                    return "未绑定";
                }

                // When bound, the value returned for key 22 is shown if it is non-empty, else the
                // generic bound label.
                var name = DefineHelper.Instance.BindInfo.GetBindSocial(22);
                if (!string.IsNullOrEmpty(name)) return name;


                return "已绑定";
            }
        }
        public string BindWechartText
        {
            get
            {
                if (!isWechartBinded)
                {
                    return "绑定";
                }
                return "换绑";
            }
        }

        string m_wechartSocial = string.Empty;
        /// <summary>
        /// Three states: null when no WeChat is bound, so the label is empty; false and true pick
        /// the not-followed and followed labels.
        /// </summary>
        bool? isWechartSubed = false;
        public bool? IsWechartSubed
        {
            get
            {
                return isWechartSubed;
            }
            set
            {
                isWechartSubed = value;
                RaisePropertiesChanged(nameof(WechatSubStatu));
            }
        }

        public string WechatSubStatu
        {
            get
            {
                if (isWechartSubed == null)
                {
                    return string.Empty;
                }
                if (!isWechartSubed.Value)
                {
                    return "(未关注)";
                }
                return "(已关注)";
            }
        }


        public bool IsPhoneBinded
        {
            get
            {
                return isPhoneBinded;
            }

            set
            {
                isPhoneBinded = value;
                RaisePropertiesChanged(nameof(PhoneStatu));
                RaisePropertiesChanged(nameof(BindPhoneText));
            }
        }
        /// <summary>
        /// Display form of the phone number; an empty value is what makes IsPhoneBinded false.
        /// </summary>
        string m_phoneShow = string.Empty;
        public string PhoneStatu
        {
            get
            {
                if (!IsPhoneBinded)
                {
                    return "未绑定";
                }
                return m_phoneShow;
            }
        }

        public string BindPhoneText
        {
            get
            {
                if (!IsPhoneBinded)
                {
                    return "绑定";
                }
                return "换绑";
            }
        }

        /// <summary>
        /// Rebuilds every shown value from the cached bind info: the phone text, the WeChat social
        /// id, the credit formatted N0 (whole number with group separators), and the follow state.
        /// The follow state is queried only when a WeChat is bound. It runs after each successful
        /// bind flow so the panel matches the cache.
        /// </summary>
        void refreshBindStatus()
        {
            m_phoneShow = DefineHelper.Instance.BindInfo.GetShowTelPhone();
            IsPhoneBinded = !string.IsNullOrEmpty(m_phoneShow);


            m_wechartSocial = DefineHelper.Instance.BindInfo.GetBindSocial(UserBindInfo.WechartTypeValue);
            IsWechartBinded = !string.IsNullOrEmpty(m_wechartSocial);
            AssetCredit = CyvaNix.Common.DefineHelper.Instance.BindInfo.AssetCredit.ToString("N0");
            if (IsWechartBinded)
            {
                IsWechartSubed = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().IsWechatSubScribed(m_wechartSocial);
            }
            else
            {
                IsWechartSubed = null;
            }
        }

        /// <summary>
        /// Owner form for every dialog; each public entry point stores it before calling the
        /// private flows that read it.
        /// </summary>
        Form m_form;
        public void ChangePwd(Form form)
        {
            m_form = form;
            QrCodeUC.QrStatuResponseInfo qrinfo = null;
            // Stays true unless the WeChat check below ran and the scan matched the bound id; true
            // sends the password dialog null instead of the QR info.
            var isResultOther = true;
            // A scan is needed only when a WeChat is bound and QrCodeUC.mustWeChart() holds. A
            // different WeChat goes on only if the user answers Yes. An empty scan ends here
            // unless the dialog reported IsResultOther.
            if (IsWechartBinded && QrCodeUC.mustWeChart())
            {
                QrCodeUC qr = new QrCodeUC(false, true);
                FormHelper.DialogUserControl(qr, new FormOptions("修改密码-微信登录", qr.Size, true, m_form));
                qrinfo = qr.QrInfo;
                isResultOther = qr.IsResultOther;
                if (!string.IsNullOrEmpty(qrinfo?.unionid))
                {
                    if (!qrinfo.unionid.Equals(m_wechartSocial))
                    {
                        if (MessageBox.Show("不是绑定的微信，是否使用旧密码修改密码?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return;
                        }
                        isResultOther = true;
                    }
                }
                else if (!isResultOther)
                {
                    return;
                }
            }

            ChangeUserPwdUC chgform = new ChangeUserPwdUC(UserName, false, isResultOther ? null : qrinfo, "修改密码");
            FormHelper.DialogUserControl(chgform, new FormOptions("修改密码", chgform.Size, true, m_form));
        }

        /// <summary>
        /// Rebinding a phone needs a scan of the bound WeChat first. Without a bound WeChat, the
        /// user goes through the WeChat bind flow with the phone-specific title.
        /// </summary>
        public void BindPhone(Form form)
        {
            m_form = form;
            if (IsWechartBinded)
            {
                QrCodeUC qr = new QrCodeUC(false, false);
                FormHelper.DialogUserControl(qr, new FormOptions("请登录已绑定的微信", qr.Size, true, m_form));
                var qrinfo = qr.QrInfo;
                if (string.IsNullOrEmpty(qrinfo?.unionid))
                {
                    return;
                }


                if (!qrinfo.unionid.Equals(m_wechartSocial))
                {
                    MessageBox.Show("该微信与当前绑定的微信不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                RebindPhoneUC bind = new RebindPhoneUC(qrinfo, UserName);
                // Status is refreshed only when the rebind dialog returns OK.
                if (FormHelper.DialogUserControl(bind, new FormOptions("手机绑定", bind.Size, true, m_form)) == DialogResult.OK)
                {
                    refreshBindStatus();
                }
            }
            else
            {
                bindWechart(true, true);
            }

        }

        /// <summary>
        /// Chooses between replacing and newly binding from the cached IsWechartBinded flag; only
        /// the replace path awaits.
        /// </summary>
        public async Task BindWechart(Form form)
        {
            m_form = form;
            if (IsWechartBinded)
            {

                await changeWechart();
            }
            else
            {
                bindWechart(true);
            }
        }

        /// <summary>
        /// Returns true only when the scanned id is free to bind. It returns false on an empty
        /// scan, and on a scan equal to the current social id unless isNewBind. It also returns
        /// false on a failed native call, an error message in the reply, or a reply naming the user
        /// who already owns the id. Each false case except the empty scan shows a message box
        /// first.
        /// </summary>
        bool checkNewWechart(QrCodeUC.QrStatuResponseInfo qrinfo, Boolean isNewBind = false)
        {
            if (string.IsNullOrEmpty(qrinfo?.unionid))
            {
                return false;
            }


            if (!isNewBind && qrinfo.unionid.Equals(m_wechartSocial))
            {
                MessageBox.Show("该微信与当前绑定的微信相同，不需要换绑！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            string strJson = string.Empty;
            // Runs on the caller's thread; the raw reply comes back in strJson through ref.
            var nativeError = DataManager.Instance.AuthenService.SocialInvoke(NativeSocialInvokeType.SIT_CHK_BIND_STATUS, JsonConvert.SerializeObject(new CheckBindStatuReq(qrinfo.source, qrinfo.unionid)), ref strJson);
            if (!nativeError.Succcess)
            {
                MessageBox.Show(nativeError.note, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
            // The raw reply goes through BindReqRes.ConvertToUtf8 before JSON parsing.
            strJson = BindReqRes.ConvertToUtf8(strJson);
            var res = JsonHelper.DeserializeObject<CheckBindStatuResponse>(strJson);
            if (!string.IsNullOrEmpty(res?.error?.message))
            {
                MessageBox.Show(res.error.message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            string boundUser = res?.data?.user;
            if (!string.IsNullOrEmpty(boundUser))
            {
                MessageBox.Show("该微信已绑定软件账户" + boundUser + "，无法换绑到当前登录用户" + UserName, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Two scans are needed: the first must equal the bound social id, and the second is the
        /// replacement, vetted by checkNewWechart. The change request pairs both ids with both
        /// access tokens and the user name.
        /// </summary>
        async Task changeWechart()
        {
            QrCodeUC qr = new QrCodeUC(false, false);
            FormHelper.DialogUserControl(qr, new FormOptions("请登录已绑定的微信", qr.Size, true, m_form));
            var qrinfo = qr.QrInfo;
            if (string.IsNullOrEmpty(qrinfo?.unionid))
            {
                return;
            }

            if (!qrinfo.unionid.Equals(m_wechartSocial))
            {
                MessageBox.Show("该微信与当前绑定的微信不一致！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }


            qr = new QrCodeUC(false, false);
            FormHelper.DialogUserControl(qr, new FormOptions("请登录要绑定的微信", qr.Size, true, m_form));
            var qrinfoNew = qr.QrInfo;

            if (!checkNewWechart(qrinfoNew))
                return;


            NativeError error = new NativeError { no = NativeErrCode.EN_OK };
            ChangeBindRequest data = new ChangeBindRequest
            {
                social = qrinfo.unionid,
                source = qrinfo.source,
                old_access_token = qrinfo.access_token,
                new_social = qrinfoNew.unionid,
                new_access_token = qrinfoNew.access_token,
                user = UserName
            };

            string strJson = string.Empty;
            // strJson is a captured local, so the value assigned through ref inside the task is
            // visible after the await.
            await Task.Run(() =>
            {
                error = DataManager.Instance.AuthenService.SocialInvoke(NativeSocialInvokeType.SIT_BIND_CHG, JsonConvert.SerializeObject(data), ref strJson);
            });
            if (!error.Succcess)
            {
                MessageBox.Show(error.note, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            strJson = BindReqRes.ConvertToUtf8(strJson);
            var res = JsonHelper.DeserializeObject<BindRes>(strJson);
            // Three checks in order: an unparsable reply, then error.message, then result.message.
            // Any of them stops the flow before the cached bind table is touched.
            if (res == null)
            {
                MessageBox.Show("微信换绑失败，结果解析失败", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!string.IsNullOrEmpty(res?.error?.message))
            {
                MessageBox.Show(res.error.message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            if (!string.IsNullOrEmpty(res?.result?.message))
            {
                MessageBox.Show(res.result.message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Writes the new id into the cached table that refreshBindStatus reads back; the name
            // cache is refreshed between the two.
            DefineHelper.Instance.BindInfo.DtUserBindSocials[UserBindInfo.WechartTypeValue] = qrinfoNew.unionid;
            m_userService.RefreshChcheWechatName();
            refreshBindStatus();
            MessageBox.Show("微信换绑成功", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// isNewBind goes to checkNewWechart so that a scan equal to the stored id is not rejected
        /// as the same WeChat; isByPhone only changes the dialog title. Local state changes only
        /// when the BindUserUC dialog returns OK.
        /// </summary>
        void bindWechart(Boolean isNewBind, Boolean isByPhone = false)
        {
            QrCodeUC qr = new QrCodeUC(false, false);
            FormHelper.DialogUserControl(qr, new FormOptions(isByPhone ? "请先绑定微信" : "请登录要绑定的微信", qr.Size, true, m_form));
            var qrinfo = qr.QrInfo;
            if (!checkNewWechart(qrinfo, isNewBind))
                return;


            BindUserUC bind = new BindUserUC(qrinfo, true, false);
            if (FormHelper.DialogUserControl(bind, new FormOptions("用户绑定", bind.Size, true, m_form)) != DialogResult.OK)
            {
                return;
            }

            DefineHelper.Instance.BindInfo.DtUserBindSocials[UserBindInfo.WechartTypeValue] = qrinfo.unionid;
            m_userService.RefreshChcheWechatName();
            refreshBindStatus();
        }


        /// <summary>
        /// Body of the change-bind call, serialized with its lowercase property names as JSON keys.
        /// </summary>
        public class ChangeBindRequest
        {
            public string new_access_token { get; set; }
            public string new_social { get; set; }
            public string old_access_token { get; set; }
            public string social { get; set; }
            public int source { get; set; }
            public string user { get; set; }
        }
    }



}
