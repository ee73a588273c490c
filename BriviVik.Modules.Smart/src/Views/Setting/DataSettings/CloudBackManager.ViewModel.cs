/*
 * Lists and deletes backup files kept in the cloud backup directory of object storage, holding a
 * bindable list for the view. Init reads the storage configuration, builds an access token, starts
 * the storage service and fills the list; Close stops the service. Delete removes the remote files
 * first and only then the matching list entries.
 */
namespace BriviVik.Modules.Smart.Views.Setting.DataSettings
{
    using System.ComponentModel;
    using System.Collections.Generic;
    using BriviVik.Common;
    using BriviVik.Base.Oss;
    using BriviVik.Modules.Services.Futures;
    using DevExpress.Mvvm;

    public class CloudBackManagerViewModel : ViewModelBase
    {
        public BindingList<BackupFileItem> BackupFiles { get; set; }= new BindingList<BackupFileItem>();

        private OssManagerService ossManagerService;

        public CloudBackManagerViewModel() { }

        #region Methods

        public void Init()
        {
            string strInfo=string.Empty;
            // On failure the list stays empty and no service is created.
            if (!DataManager.Instance.AuthenService.QryOssConfig(ref strInfo).Succcess)
            {
                CyvaNix.Log.Logger.Error($"查询Oss配置出错!");
                return ;
            }

            var dumpSenderConfigResult = CyvaNix.Common.JsonHelper.DeserializeObject<DumpSenderConfig>(strInfo);
            DumpSenderConfigResult configResult = dumpSenderConfigResult?.Result;
            // DoEncrypt with the native common component runs before the credentials go into the
            // access token.
            configResult?.DoEncrypt(DataManager.Instance.NativeCommon);

            var accessToken = new AccessToken(configResult.appid, configResult.Appsecuret, configResult.addr, configResult.name);
            ossManagerService = new OssManagerService(accessToken);
            ossManagerService.Start();
            var ossFileList= ossManagerService.QueryOssFileList(LogPathConsts.CloudBackDir + "/");
            using
            (BackupFiles.BatchUpdate(false))
            {
                ossFileList.ForEach(c => BackupFiles.Add(new BackupFileItem() {Name = c}));
            }
        }

        public void Close()
        {
            ossManagerService?.Stop();
        }

        /// <summary>
        /// Needs a successful Init, because it uses the service created there; the list is left
        /// untouched when the remote deletion fails.
        /// </summary>
        public bool Delete(List<BackupFileItem> backupFileItems)
        {
            var remotePaths = new List<string>();
            foreach (var backupFile in backupFileItems)
            {
                remotePaths.Add(LogPathConsts.CloudBackDir + "/" + backupFile.Name);
            }
            if (ossManagerService.DeleteOssFileList(remotePaths))
            {
                using (BackupFiles.BatchUpdate(false))
                {
                    backupFileItems.ForEach(c => BackupFiles.Remove(c));
                }
                return true;
            }
            return false;
        }
        #endregion
    }
}
