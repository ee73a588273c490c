/*
 * Stores a login user's settings for XML persistence, and two users count as equal when their Code
 * matches. Code, line type, the password-saving flag, the local and CryPwd passwords, and the
 * auto-login pause are written as XML attributes. NewUser and Offline exist only at runtime and
 * are left out of the XML. The copy constructor and CopyFrom copy the same seven properties.
 */
using System;
using System.Xml.Serialization;

namespace ZenleTec.Modules.Entities.SoftUser
{
    public class AppUser
    {
        /// <summary>
        /// SavePwd and PauseAutoLoginTradeAccount keep their default of false, and CryPwd stays
        /// null.
        /// </summary>
        public AppUser()
        {
            Code = string.Empty;
            LocalPwd = string.Empty;
            LineType = ELineType.dx;
            NewUser = false;
            Offline = false;
        }

        /// <summary>
        /// User is dereferenced for every property, so it must not be null.
        /// </summary>
        public AppUser(AppUser User)
        {
            Code = User.Code;
            LocalPwd = User.LocalPwd;
            LineType = User.LineType;
            SavePwd = User.SavePwd;
            PauseAutoLoginTradeAccount = User.PauseAutoLoginTradeAccount;
            NewUser = User.NewUser;
            Offline = User.Offline;
        }

        public void CopyFrom(AppUser User)
        {
            Code = User.Code;
            LocalPwd = User.LocalPwd;
            LineType = User.LineType;
            SavePwd = User.SavePwd;
            PauseAutoLoginTradeAccount = User.PauseAutoLoginTradeAccount;
            NewUser = User.NewUser;
            Offline = User.Offline;
        }

        /// <summary>
        /// Code is the only input to Equals and GetHashCode, so changing it while the user sits in
        /// a hashed collection leaves the user in the wrong bucket.
        /// </summary>
        [XmlAttribute]
        public string Code { get; set; }

        [XmlAttribute]
        public ELineType LineType { get; set; }

        [XmlAttribute]
        public bool SavePwd { get; set; }

        [XmlAttribute]
        public string LocalPwd { get; set; }

        [XmlAttribute]
        public string CryPwd { get; set; }

        [XmlAttribute]
        public bool PauseAutoLoginTradeAccount { get; set; }

        [XmlIgnore]
        public bool NewUser { get; set; }

        [XmlIgnore]
        public bool Offline { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            AppUser Data = obj as AppUser;

            if (Data == null)
            {
                return false;
            }

            // string.Compare is a culture-sensitive, case-sensitive comparison. Two null codes
            // compare equal, while a null code and a non-null code do not.
            return string.Compare(Data.Code, Code) == 0;
        }

        /// <summary>
        /// The hash is taken from Code with the same comparison Equals uses, so equal users share
        /// a hash bucket.
        /// </summary>
        public override int GetHashCode()
        {
            return Code == null ? 0 : StringComparer.CurrentCulture.GetHashCode(Code);
        }
    }
}
