/*
 * Validates user input with static checks. A password change is checked against configured length
 * limits and an allowed-character test. Email and phone text are matched against regular
 * expressions, and XML text is scanned for an element of a given name. The password check stops at
 * the first failing rule and reports it through the ref message; the other checks return only true
 * or false.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace CyvaNix.Common
{
    /// <summary>
    /// 常规验证类
    /// </summary>
    public class ValidationHelper
    {
        /// <summary>
        /// 检测更改密码，成功返回True，失败返回False,并且返回ErrorMsg
        /// </summary>
        public static bool ValidationChangePassWord(string OldPassWord, string NewPassWord, string VerifyPassWord, ref string ErrorMsg)
        {
            if (string.IsNullOrEmpty(OldPassWord))
            {
                ErrorMsg = "旧密码不可为空";
                return false;
            }
            if (string.IsNullOrEmpty(NewPassWord))
            {
                ErrorMsg = "密码不可为空";
                return false;
            }
            // Both limits come from DefineHelper. With configured bounds of 6 and 16, a
            // 5-character password fails here and the message shows 6-16.
            if (DefineHelper.Instance.IsBelowDefineNumric(ENumricDefineType.PassWord_MIN, NewPassWord.Length) ||
                DefineHelper.Instance.IsBeyondDefineNumric(ENumricDefineType.PassWord_MAX, NewPassWord.Length))
            {
                ErrorMsg = string.Format("密码长度为{0}-{1}！", DefineHelper.Instance.GetDefineTypeNumric(ENumricDefineType.PassWord_MIN),
                    DefineHelper.Instance.GetDefineTypeNumric(ENumricDefineType.PassWord_MAX));
                return false;
            }
            if (!NormalCommon.IsStringDetection(NewPassWord))
            {
                ErrorMsg = "密码必须由字母数字下划线组成";
                return false;
            }
            // Culture-sensitive and case-sensitive comparison. A null confirmation counts as
            // different because the new password is non-empty by this point. ErrorMsg is left
            // untouched on success.
            if (string.Compare(NewPassWord, VerifyPassWord) != 0)
            {
                ErrorMsg = "两次输入密码不同";
                return false;
            }
            return true;
        }

        /// <summary>
        /// 验证邮箱是否合法
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static bool ValidateEmail(string email)
        {
            bool isOK = false;
            if (string.IsNullOrEmpty(email))
                return isOK;

            Regex regex = new Regex(@"^([a-zA-Z0-9_\.\-\+])+\@(([a-zA-Z0-9\-])+\.)+([a-zA-Z0-9]{2,5})+$", RegexOptions.None);
            isOK = regex.IsMatch(email.Trim());

            return isOK;
        }

        /// <summary>
        /// 验证手机号是否合法 手机号是11-20位数字
        /// </summary>
        /// <param name="phoneNumber"></param>
        /// <returns></returns>
        public static bool ValidatePhone(string phoneNumber)
        {
            bool isOK = false;
            if (string.IsNullOrEmpty(phoneNumber))
                return isOK;

            // Only 11 to 20 digits after trimming. A leading plus sign, spaces or dashes make it
            // fail.
            Regex regex = new Regex(@"^\d{11,20}$", RegexOptions.None);
            isOK = regex.IsMatch(phoneNumber.Trim());

            return isOK;
        }

        /// <summary>
        /// xml的指定节点是否存在
        /// </summary>
        public static bool ValidateXmlNode(string xmlContent, string nodeName)
        {
            bool isOk = false;
            // The scan stops at the first element whose Name matches, including any prefix, so
            // later content is never parsed. Malformed XML reached before a match raises
            // XmlException out of this method.
            using (StringReader sr = new StringReader(xmlContent))
            {
                XmlReader xr = XmlReader.Create(sr);
                while (xr.Read())
                {
                    if (xr.NodeType == XmlNodeType.Element && xr.Name == nodeName)
                    {
                        isOk = true;
                        break;
                    }                    
                }
                xr.Dispose();
            }
            return isOk;
        }
    }


}
