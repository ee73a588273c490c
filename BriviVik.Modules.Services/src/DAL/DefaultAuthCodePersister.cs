/*
 * Keeps per-user authorization records (auth id, auth code, email, encrypted password) and a
 * per-user promotion snapshot in keyed sections through AuthenticationClrExtensions. On
 * construction it migrates records from AuthCodeManagerDAL once, completing each one and then
 * stamping a metadata entry so later runs skip the migration. Records created by the migration or
 * by InitAndGet pass through Complete. Complete fills a missing email, derives a missing auth id
 * from the machine name, and replaces a missing or short auth code with a fresh GUID code. Write
 * failures surface as IniPersistenceException, except in InsertOrUpdate and UpdatePassword, which
 * turn them into a CallResult of -1.
 */
namespace BriviVik.Modules.Services.DAL
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Net;
    using torsafen;
    using BriviVik.Modules.Common;
    using BriviVik.Modules.Entities;
    using CyvaNix.Common;
    using CyvaNix.Log;

    /// <summary>
    /// Shared creation means the container hands out a single instance, so the migration in the
    /// constructor runs once per container.
    /// </summary>
    [Export(typeof(IAuthCodePersister))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DefaultAuthCodePersister : IAuthCodePersister
    {
        private class Metadata
        {
            public string Version { get; set; }
        }

        /// <summary>
        /// Holds both the per-user records, keyed by user name, and the metadata entry stored under
        /// InfoKey.
        /// </summary>
        public const string Section = "AuthCodePersisterConsts_Unique";

        private const int RandomWordLength = 8;

        public const string InfoKey = "InfoKey";

        // 此处维护版本：v? 的形式 版本号；跟其他版本区别开
        public const string Version = "v0.1";

        public const string PromotionSection = "PromotionInfo_Unique";

        private DefaultAuthCodePersister()
        {
            Migrate();
        }

        private void Migrate()
        {
            // Any stored metadata entry counts as migrated, whatever its Version value. A read
            // that throws IniPersistenceException is logged and treated as not migrated, so the
            // migration runs again.
            bool CheckInfoIsOk()
            {
                try
                {
                    return ReadMetadata() != null;
                }
                catch (IniPersistenceException e)
                {
                    Logger.Error(e.Message);
                    return false;
                }
            }

            IEnumerable<AuthCodeInfo> ReadOldData()
            {
                return AuthCodeManagerDAL.GetAllAuthCodes();
            }

            void OperateOldSource()
            {
            }

            void PostOldData(IEnumerable<AuthCodeInfo> data)
            {
                foreach (var info in data)
                {
                    Complete(info);
                }
            }

            void WriteData(IEnumerable<AuthCodeInfo> data)
            {
                WriteCodeCore(data);
            }

            void UpdateInfo()
            {
                WriteMetadata();
            }

            if (CheckInfoIsOk())
            {
                return;
            }

            var data = ReadOldData();
            if (data.Any())
            {
                OperateOldSource();
                // Old records are completed in place first and then written together in one batch.
                PostOldData(data);
                WriteData(data);
            }
            // The metadata is written even when there is no old data, so an empty legacy source is
            // also checked only once. A write failure here throws out of the constructor.
            UpdateInfo();
        }

        private void Complete(AuthCodeInfo info)
        {
            bool IsOldCodeVersion()
            {
                // GuidCodeLength is the length of a fresh GUID code (32 hex characters), so any
                // shorter code, for example a 6-character one, counts as old and is regenerated.
                var isOldVersion = info.AuthCode.Length < GuidCodeLength;
                if (isOldVersion)
                {
                    Logger.Info(@"授权码：发现旧版本授权码，将自动迁移");
                }
                return isOldVersion;
            }

            if (info.Email == null)
            {
                info.Email = string.Empty;
            }

            if (string.IsNullOrEmpty(info.AuthId))
            {
                Logger.Info(@"授权码：自动生成AuthId");
                // Falls back to the machine name when no auth id is stored. The value is then
                // passed through LimitToAsciiLetterOrDigit with the replacement text shown, and
                // the result is what gets logged and stored.
                info.AuthId = GetComputerName();
            }

            // 规则定制
            info.AuthId = info.AuthId.LimitToAsciiLetterOrDigit(@"x");
            Logger.Info(@"授权码：当前AuthId " + info.AuthId);

            // An existing code of full length is kept and only empty or short codes are replaced,
            // so completing the same record twice leaves its code unchanged.
            if (string.IsNullOrEmpty(info.AuthCode) || IsOldCodeVersion())
            {
                Logger.Info(@"授权码：自动生成AuthCode");
                // GUID随机数
                info.AuthCode = NewGuidCode();
            }
        }

        private static string GetRandomWord(int count)
        {
            return Guid.NewGuid().ToString(@"N").Substring(0, count).ToUpper();
        }

        // 授权时获取机器名称
        private static string GetComputerName()
        {
            return Environment.MachineName;
        }

        private static string GetComputerFullName()
        {
            return Dns.GetHostEntry(@"localhost").HostName;
        }

        public string NewCode()
        {
            return NewGuidCode();
        }

        /// <summary>
        /// Computed once from a sample code rather than fixed, so it always matches the output
        /// length of NewGuidCode.
        /// </summary>
        private static readonly int GuidCodeLength = NewGuidCode().Length;

        // GUID随机数
        private static string NewGuidCode()
        {
            return Guid.NewGuid().ToString(@"N").ToUpper();
        }

        public AuthCodeInfo InitAndGet(string userName, string defaultPassword)
        {
            // An unknown user starts from an empty record. A stored password is kept, and the
            // default is encrypted only when none is present; the completed record is written back
            // on every call.
            AuthCodeInfo info = ReadCodeCore(userName);
            if (info == null)
            {
                info = new AuthCodeInfo();
            }
            info.UserName = userName;
            // 授权中关于密码的逻辑
            if (string.IsNullOrEmpty(info.Password))
            {
                info.Password = DesEncrypt.GetEncryptPwd(defaultPassword);
            }
            Complete(info);
            WriteCodeCore(info);
            return info;
        }

        public AuthCodeInfo Get(string userName)
        {
            return ReadCodeCore(userName);
        }

        public CallResult InsertOrUpdate(string userName, string authId, string authCode, string email)
        {
            try
            {
                // All four fields are overwritten from the arguments, while other fields such as
                // Password on an existing record stay as stored. No Complete step runs, so the
                // values are written exactly as given.
                AuthCodeInfo info = ReadCodeCore(userName);
                if (info == null)
                {
                    info = new AuthCodeInfo
                    {
                        UserName = userName,
                        AuthId = authId,
                        AuthCode = authCode,
                        Email = email,
                    };
                }
                else
                {
                    info.UserName = userName;
                    info.AuthId = authId;
                    info.AuthCode = authCode;
                    info.Email = email;
                }
                WriteCodeCore(info);
                // Code 0 with an empty message signals success; any exception becomes code -1
                // carrying the exception message.
                return new CallResult(0, string.Empty);
            }
            catch (Exception e)
            {
                Logger.Error(e.Message);
                return new CallResult(-1, e.Message);
            }
        }

        public CallResult UpdatePassword(string userName, string passWord)
        {
            try
            {
                var info = ReadCodeCore(userName);
                info.UserName = userName;
                // The password is stored encrypted. Unlike InsertOrUpdate, a failure here returns
                // -1 without logging.
                info.Password = DesEncrypt.GetEncryptPwd(passWord);
                WriteCodeCore(info);
                return new CallResult(0, string.Empty);
            }
            catch (Exception e)
            {
                return new CallResult(-1, e.Message);
            }
        }

        // 授权信息定制
        private void WriteCodeCore(IEnumerable<AuthCodeInfo> codes)
        {
            // Each record is stored under its user name, so records that share a user name map to
            // one key.
            NativeError res = AuthenticationClrExtensions.Write(Section, c => c.UserName, codes);
            if (!res.Succcess)
            {
                throw new IniPersistenceException(res);
            }
        }

        // 授权信息定制
        private void WriteCodeCore(AuthCodeInfo code)
        {
            NativeError res = AuthenticationClrExtensions.Write(Section, code.UserName, code);
            if (!res.Succcess)
            {
                throw new IniPersistenceException(res);
            }
        }

        // 授权信息定制
        private AuthCodeInfo ReadCodeCore(string userName)
        {
            return AuthenticationClrExtensions.Read<AuthCodeInfo>(Section, userName);
        }

        // 授权信息元数据定制
        private void WriteMetadata()
        {
            // Stamps the current Version under InfoKey, which is the entry the migration check
            // reads on the next start.
            NativeError res = AuthenticationClrExtensions.Write(Section, InfoKey, new Metadata { Version = Version });
            if (!res.Succcess)
            {
                throw new IniPersistenceException(res);
            }
        }

        // 授权信息元数据定制
        private Metadata ReadMetadata()
        {
            return AuthenticationClrExtensions.Read<Metadata>(Section, InfoKey);
        }

        // 机构号限免逻辑
        public static void SavePromotionInfo(string user)
        {
            if (string.IsNullOrEmpty(user))
            {
                return;
            }
            // Only items that are valid and whose info is free are kept, together with the current
            // update time, so a later LoadPromotionInfo restores just that subset.
            var result = new PromotionResData(
                DefineHelper.Instance.PromotionInfo.UpdateTime,
                (from c in DefineHelper.Instance.PromotionInfo.Items
                let info = c.Info
                where c.Valid() && info.Free()
                select info).ToList()
                );

            NativeError res = AuthenticationClrExtensions.Write(PromotionSection, user, result);
            if (!res.Succcess)
            {
                throw new IniPersistenceException(res);
            }
        }

        // 机构号限免逻辑
        public static void LoadPromotionInfo(string user)
        {
            if (string.IsNullOrEmpty(user))
            {
                return;
            }
            var info = AuthenticationClrExtensions.Read<PromotionResData>(PromotionSection, user);
            // A missing entry or one without articles leaves the in-memory promotion state
            // untouched. Otherwise both the update time and the item list are replaced, with each
            // article wrapped in a new PromotionInfoTask.
            if (info?.articles == null)
            {
                return;
            }
            DefineHelper.Instance.PromotionInfo.UpdateTime = info.system_time;
            DefineHelper.Instance.PromotionInfo.Items = (from c in info.articles select new PromotionInfoTask(c)).ToList();
        }
    }
}
