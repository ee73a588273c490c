/*
 * Keeps an in-memory list of remembered logins, most recent first, in a single shared instance;
 * the list is loaded from an XML file and saved back to it. LoadUserPwdFile must run before
 * UpdateToUserPwdFile or RemoveFromUserPwdFile, because the list stays null until then. Every
 * change rewrites the whole file on a background task, using a snapshot of the list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using BriviVik.Modules.Model;
using CyvaNix.Common;

namespace BriviVik.Common.Common
{
    public class UserPwdFile
    {
        public static UserPwdFile instance = new UserPwdFile();

        public static UserPwdFile Instance
        {
            get
            {
                return instance;
            }
        }

        public List<UserEntity> LoginedUserList
        {
            get;
            private set;
        }

        public void LoadUserPwdFile()
        {
            var list = Serializer.XmlDeserializerFromFile<List<UserEntity>>(SystemConfig.TBUserPwdFile);

            // A missing or unreadable file gives null here; it becomes an empty list so later
            // lookups never see null.
            if (list == null)
            {
                list = new List<UserEntity>();
            }
            LoginedUserList = list;
            foreach (UserEntity ue in LoginedUserList)
            {
                // Decrypts each stored Password into PlainText, so callers get the readable value
                // after loading while Password keeps the encrypted form.
                ue.PlainText = DesEncrypt.GetDecryptPwd(ue.Password);
            }
        }

        public void UpdateToUserPwdFile(UserEntity ue)
        {
            ue.VersionType = DesEncrypt.GetEncryptPwd(AppHelper.SoftVersion.versionType.ToString());
            ue.UserName = ue.UserName.Trim();
            // Entries match by the trimmed user name, compared case-sensitively, so an existing
            // entry is replaced rather than duplicated.
            int idx = this.IndexOf(ue);

            if (idx != -1)
            {
                LoginedUserList.RemoveAt(idx);
            }

            // Inserting at index 0 keeps the most recently updated user first.
            LoginedUserList.Insert(0, ue);

            this.SaveUserPwdFile();
        }

        public void RemoveFromUserPwdFile(UserEntity ue)
        {
            int idx = this.IndexOf(ue);

            if (idx != -1)
            {
                LoginedUserList.RemoveAt(idx);

                this.SaveUserPwdFile();
            }
        }

        private void SaveUserPwdFile()
        {
            // The copy lets the background write serialize a fixed snapshot while the live list
            // can still change.
            List<UserEntity> userList = new List<UserEntity>(this.LoginedUserList);

            Task.Run(() => {
                Serializer.XmlSerializerToFile(userList, SystemConfig.TBUserPwdFile, Encoding.Unicode);
            });
        }

        private int IndexOf(UserEntity ue)
        {
            return this.LoginedUserList.FindIndex((c) => { return String.Compare(c.UserName, ue.UserName) == 0; });
        }
    }
}
