/*
 * Defines a user login record and an XML-persisted list of such users. AppUser holds login
 * settings. Its copy constructor and CopyFrom copy the same seven properties, and CryPwd is not
 * among them. Equality and hashing go by Code alone. AppUserXmlConfigs holds the user list plus
 * the code of the last successful login, and reads or writes itself through the shared
 * XmlSerialize helper under the root name AppUserConfigs.
 */
using BriviVik.Entities.Enums;
using System;
using BriviVik.Entities.SoftUser;
using System.Xml.Serialization;


namespace BriviVik.Entities.SoftUser
{
    public enum ELineType
    {
        dx,//电信
        wt//网通
    }

    public class AppUser
    {
        /// <summary>
        /// Code and LocalPwd start empty and LineType starts as dx. SavePwd and
        /// PauseAutoLoginTradeAccount keep their false default, and CryPwd stays null.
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
        /// Reads User's members directly, so a null argument throws NullReferenceException.
        /// </summary>
        public AppUser(AppUser User)
        {
            this.Code = User.Code;
            this.LocalPwd = User.LocalPwd;
            this.LineType = User.LineType;
            this.SavePwd = User.SavePwd;
            this.PauseAutoLoginTradeAccount = User.PauseAutoLoginTradeAccount;
            this.NewUser = User.NewUser;
            this.Offline = User.Offline;
        }

        public void CopyFrom(AppUser User)
        {
            this.Code = User.Code;
            this.LocalPwd = User.LocalPwd;
            this.LineType = User.LineType;
            this.SavePwd = User.SavePwd;
            this.PauseAutoLoginTradeAccount = User.PauseAutoLoginTradeAccount;
            this.NewUser = User.NewUser;
            this.Offline = User.Offline;
        }

        [XmlAttribute]
        public string Code { set; get; }

        [XmlAttribute]
        public ELineType LineType { set; get; }
        [XmlAttribute]
        public bool SavePwd { set; get; }
        [XmlAttribute]
        public string LocalPwd { set; get; }
        [XmlAttribute]
        public string CryPwd { set; get; }
        /// <summary>
        /// 暂停自动登录交易接口
        /// </summary>
        [XmlAttribute]
        public bool PauseAutoLoginTradeAccount { set; get; }

        /// <summary>
        /// NewUser and Offline are runtime-only flags. XmlIgnore keeps them out of the file, so
        /// after deserialization they hold the false set by the parameterless constructor.
        /// </summary>
        [XmlIgnore]
        public bool NewUser { set; get; }

        /// <summary>
        /// 离线标志
        /// </summary>
        [XmlIgnore]
        public bool Offline { set; get; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            AppUser _user = obj as AppUser;
            if (_user == null)
            {
                return false;
            }

            // string.Compare is culture-based and case-sensitive, so codes differing only in case
            // are unequal. Two null codes compare equal.
            return string.Compare(_user.Code, this.Code) == 0;
        }

        public override int GetHashCode()
        {
            // Hashes with the current culture to match the culture-based comparison in Equals. A
            // null code hashes to 0, consistent with null codes being equal.
            return Code == null ? 0 : StringComparer.CurrentCulture.GetHashCode(Code);
        }
    }

    /// <summary>
    /// 软件用户配置信息文件
    /// </summary>
    [Serializable]
    [XmlRootAttribute("AppUserConfigs")]
    public class AppUserXmlConfigs
    {
        public AppUserXmlConfigs()
        {
            this.strLastUserCode = string.Empty;
            this.AppUsers = new System.Collections.Generic.List<AppUser>();
        }

        public static void Serializer(AppUserXmlConfigs _tpMonitor, string filename)
        {
            BriviVik.Common.XmlSerialize.Serializer<AppUserXmlConfigs>(_tpMonitor, filename, true);
        }

        public static AppUserXmlConfigs Deserializer(string filename)
        {
            return BriviVik.Common.XmlSerialize.Deserialize<AppUserXmlConfigs>(filename, "AppUserConfigs", true);
        }

        /// <summary>
        /// Each user is written as an AppUserItem element nested inside one AppUsers element.
        /// </summary>
        [XmlArray("AppUsers"), XmlArrayItem("AppUserItem")]
        public System.Collections.Generic.List<AppUser> AppUsers { get; set; }

        /// <summary>
        /// 最后一次成功登陆的用户代码
        /// </summary>
        public string strLastUserCode { get; set; }
    }
}
