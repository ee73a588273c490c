/*
 * Holds the current user's auth id, code and email for a settings view and masks id and email with
 * asterisks until Authenticated is set to true. Turning Authenticated on loads the stored record
 * for SysGlobals.CurrentUser.UserName through the persister, and turning it off masks the fields
 * again. Reset and SaveAuthCode both write through ChangeCodeCore, which resets the mobile service
 * only when the write succeeds.
 */
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.DAL;
using CyvaNix.Common;

namespace BriviVik.Modules.Smart.ViewModel.Common
{
    public class AuthCodeSettingsViewModel : ViewModelCore
    {
        public string OldAuthId { get; private set; }

        /// <summary>
        /// One persister instance per view model, used for every read and write below.
        /// </summary>
        private readonly IAuthCodePersister persister = PersisterExtensions.GetAuthCodePersister();

        private string authId;
        public string AuthId
        {
            get { return authId; }
            set { SetProperty(ref authId, value, "AuthId"); }
        }

        private string authCode;

        private string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value, "Email"); }
        }

        private bool authenticated;

        public bool Authenticated
        {
            get { return authenticated; }
            set
            {
                // The callback gets the assigned value and either loads the stored record or puts
                // back the placeholders.
                SetProperty(ref authenticated, value, "Authenticated", () =>
                {
                    if (value)
                        LoadAuthCode();
                    else
                        SetUnauthCode();
                });
            }
        }

        public AuthCodeSettingsViewModel()
        {
            SetUnauthCode();
        }

        private void LoadAuthCode()
        {
            var authCodeInfo = persister.Get(SysGlobals.CurrentUser.UserName);
            // With no stored record, AuthId and Email keep their previous values, which are the
            // asterisk placeholders if nothing was loaded before.
            if (authCodeInfo != null)
            {
                AuthId = authCodeInfo.AuthId;
                authCode = authCodeInfo.AuthCode;
                Email = authCodeInfo.Email;
            }
            // Set even when no record was found, so it always mirrors AuthId after a load.
            OldAuthId = AuthId;
        }

        public CallResult Reset()
        {
            // Reloading first makes the write below use the stored AuthId and Email instead of
            // placeholders or unsaved edits.
            LoadAuthCode();

            var newCode = persister.NewCode();

            return ChangeCodeCore(newCode);
        }

        private CallResult ChangeCodeCore(string code)
        {
            // Keyed by the current user name and written with whatever AuthId and Email hold at
            // this moment.
            var res = persister.InsertOrUpdate(SysGlobals.CurrentUser.UserName, AuthId, code, Email);

            if (res.Succcess)
                CommonHelper.ResetMobileService();

            return res;
        }

        public CallResult SaveAuthCode()
        {
            // Writes back the code read by the last LoadAuthCode, so only AuthId and Email edits
            // change.
            return ChangeCodeCore(authCode);
        }

        private void SetUnauthCode()
        {
            AuthId = "******";
            Email = "******";
        }
    }
}
