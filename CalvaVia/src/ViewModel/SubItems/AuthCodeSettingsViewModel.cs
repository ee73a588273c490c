/*
 * Shows and changes the current user's authorization code details. AuthId and Email show asterisks
 * until Authenticated turns true; then the stored values are loaded. Reset saves a freshly
 * generated code, and SaveAuthCode saves the code that was last loaded. After a successful save,
 * the mobile service is reset.
 */
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.DAL;

namespace CalvaVia.ViewModel.SubItems
{
    public class AuthCodeSettingsViewModel : ViewModelCore
    {
        private string authId;
        /// <summary>
        /// Only LoadAuthCode fills this field; it is never bound to the view.
        /// </summary>
        private string authCode;
        private string email;

        private readonly IAuthCodePersister persister = PersisterExtensions.GetAuthCodePersister();

        public AuthCodeSettingsViewModel()
        {
            SetUnauthCode();
        }

        public string OldAuthId { get; private set; }

        public string AuthId
        {
            get { return authId; }
            set { SetProperty(ref authId, value, () => AuthId); }
        }

        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value, () => Email); }
        }

        private bool authenticated;
        public bool Authenticated
        {
            get { return authenticated; }
            set
            {
                // The callback runs only when the value actually changes: true loads the stored
                // values, false masks them again.
                SetProperty(ref authenticated, value, () => Authenticated, () =>
                {
                    if (value)
                    {
                        LoadAuthCode();
                        return;
                    }
                    SetUnauthCode();
                });
            }
        }

        private void SetUnauthCode()
        {
            // Writes the asterisk string into both properties, so a save made while
            // unauthenticated would send that text as AuthId and Email.
            AuthId = "******";
            Email = "******";
        }

        private void LoadAuthCode()
        {
            var info = persister.Get(SysGlobals.CurrentUser.UserName);
            // When no record exists, the fields keep their current values, but OldAuthId is still
            // set from AuthId.
            if (info != null)
            {
                AuthId = info.AuthId;
                authCode = info.AuthCode;
                Email = info.Email;
            }
            OldAuthId = AuthId;
        }

        public torsafen.CallResult Reset()
        {
            // The stored values are reloaded first, so the new code is saved with the persisted
            // AuthId and Email rather than what was edited in the view.
            LoadAuthCode();
            var newcode = persister.NewCode();
            return ChangeCodeCore(newcode);
        }

        private torsafen.CallResult ChangeCodeCore(string code)
        {
            // AuthId and Email are taken from the current property values at the time of the call.
            var rst = persister.InsertOrUpdate(SysGlobals.CurrentUser.UserName, AuthId, code, Email);
            if (rst.Succcess)
            {
                CommonHelper.ResetMobileService();
            }
            return rst;
        }
        public torsafen.CallResult SaveAuthCode()
        {
            return ChangeCodeCore(authCode);
        }
    }


}
