/*
 * Login settings for one user, bound to the UI and XML-serializable. They cover the user name,
 * stored password, plain-text password, save-password and read-document flags, and an encrypted
 * version type. PlainText is excluded from XML, while Password and VersionType are written.
 * GetPwdToCore picks the password handed on at login, and NativeVersionType decrypts and parses
 * VersionType on each read.
 */
using System;
using System.Xml.Serialization;
using BriviVik.Modules.Entities;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Model
{
    [Serializable]
    public class UserEntity : ObservableEntity
    {
        private string userName;

        private string password;
        private string lainText = string.Empty;

        private bool isSavePassword;
        private bool isReadDoc;

        public string UserName
        {
            get { return userName; }
            set
            {
                // Compares the raw value before trimming: with "bob" stored, assigning " bob "
                // passes the check, stores "bob" again and still raises the notification.
                if (string.Equals(value, userName))
                {
                    return;
                }
                userName = value;
                if (userName != null)
                    userName = userName.Trim();
                RaisePropertyChanged("UserName");
            }
        }



        public string Password
        {
            get { return password; }
            set
            {
                // Equals is called on the incoming value, so it must not be null; equal text
                // returns without a notification. PlainText below follows the same rule.
                if (value.Equals(password))
                {
                    return;
                }
                password = value;
                RaisePropertyChanged("Password");
            }
        }

        [XmlIgnore]
        public string PlainText
        {
            get { return lainText; }
            set
            {
                if (value.Equals(lainText))
                {
                    return;
                }
                lainText = value;
                RaisePropertyChanged("PlainText");
            }
        }

        public bool IsSavePassword
        {
            get { return isSavePassword; }
            set
            {
                if (value.Equals(isSavePassword))
                {
                    return;
                }
                isSavePassword = value;
                RaisePropertyChanged("IsSavePassword");
            }
        }

        public bool IsReadDoc
        {
            get { return isReadDoc; }
            set
            {
                if (value.Equals(isReadDoc))
                {
                    return;
                }
                isReadDoc = value;
                RaisePropertyChanged("IsReadDoc");
            }
        }

        public string VersionType { get; set; }

        public NativeVersionType NativeVersionType
        {
            get
            {
                NativeVersionType nativeVersionType;
                // If the decrypted text is not a member name or number of NativeVersionType,
                // TryParse fails and the result is the enum's default value.
                Enum.TryParse(DesEncrypt.GetDecryptPwd(VersionType), out nativeVersionType);
                return nativeVersionType;
            }
        }

        public string GetPwdToCore()
        {
            // The guest name comparison ignores case; for any other user, or when IsTBSmart is
            // false, the plain-text password is returned.
            if (DefineHelper.Instance.IsTBSmart && string.Compare(UserName, DefineHelper.Instance.TBGuestUser, true) == 0)
            {
                return DefineHelper.Instance.TBGuestPwd;
            }
            return PlainText;
        }
    }
}
