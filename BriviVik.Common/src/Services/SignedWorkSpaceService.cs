/*
 * Converts old workspaces into signed .sws workspaces. An old workspace is an XML attribute file
 * with a DAT layout file of the same name. The parameterless Migrate waits for the workspace cache
 * task, then handles the custom page folder in three steps: it copies every XML/DAT pair into a
 * temporary folder and zips it as a timestamped backup, converts each pair, and then deletes the
 * old files. Import converts one pair and makes no backup. The per-workspace Migrate stages copies
 * in a temporary folder, adjusts the attributes and builds the .sws, adding its path to the
 * caller's list.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BriviVik.Common.Interface;
using ZenleTec.Modules.Interfaces.Sys;
using BriviVik.Modules.Model;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Common.Services
{
    [Export(typeof(ISignedWorkSpaceService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SignedWorkSpaceService : ISignedWorkSpaceService
    {
        /// <summary>
        /// Because this is async void, callers cannot await it or observe its failures, so every
        /// exception is caught and logged here. The file work starts only after the cache build
        /// task completes.
        /// </summary>
        public async void Migrate()
        {
            try
            {
                await WorkspaceCacheExtensions.Instance.BuildOrReadTask;
                CyvaNix.Log.Logger.Info("SignedWorkSpaceService.Migrate....");
                //先加载用户的.
                Migrate(SystemConfig.CustomPagePath, false);
            }
            catch (Exception ex)
            {
                CyvaNix.Log.Logger.Error("SignedWorkSpaceService.Migrate 发生异常:", ex);
            }
        }
        private void Migrate(string workpath, Boolean issys)
        {
            string basePath = Path.GetFullPath(workpath);
            // When the folder has no XML files, the method returns before any backup, conversion
            // or deletion.
            var allFiles = Directory.EnumerateFiles(basePath, "*.XML", SearchOption.TopDirectoryOnly);
            if (allFiles.Count() == 0)
                return;
            String workspace = issys ? "系统" : "用户";
            // The backup name combines the workspace label with the current time to the second, in
            // yyyy-MM-dd_HH_mm_ss form.
            String zipName = string.Format("DalnoTia迁移{0}工作区备份{1:yyyy-MM-dd_HH_mm_ss}", workspace, DateTime.Now);
            string zipfile = Path.Combine(SystemConfig.UserBackUpDir, string.Format("{0}.zip", zipName));
            string tempPath = SystemConfig.GetTmpWorkPath(zipName);
            List<WorkSpaceSetting> list = new List<WorkSpaceSetting>();
            try
            {
                //创建一个临时目录,用于缓存工作区数据,以方便备分.
                Directory.CreateDirectory(tempPath);
                // Each DAT path is built from the XML file's name in the same folder. The setting
                // records the original locations, and the staged copies go into the backup folder.
                foreach (var file in allFiles)
                {
                    var title = Path.GetFileNameWithoutExtension(file);
                    var datfile = title + ".DAT";
                    var tmpdatfile = Path.Combine(basePath, datfile);
                    list.Add(new WorkSpaceSetting() { Name = title, DatFile = tmpdatfile, XmlFile = file });
                    var tmpxmlfile = Path.Combine(tempPath, title + ".XML");
                    var tmpdatfile1 = Path.Combine(tempPath, datfile);
                    FileHelper.FileCopy(file, tmpxmlfile, false);
                    FileHelper.FileCopy(tmpdatfile, tmpdatfile1, false);
                }
                //压缩到备分文件.
                if (list.Count > 0)
                {
                    CyvaNix.Log.Logger.Warn(String.Format("工作区目录:{0}, 迁移: {1} 个工作区, 迁移备分文件至:{2}.", basePath, list.Count, zipfile));
                    ZipFile.CreateFromDirectory(tempPath, zipfile);
                }
            }
            catch(Exception ex)
            {
                CyvaNix.Log.Logger.Error("SignedWorkSpaceService.Migrate 发生异常:", ex);
                return;
            }
            finally
            {
                FileHelper.DeleteDirectory(tempPath);
            }
            List<String> succssfilelist = new List<string>();
            foreach (var pageSetting in list)
            {
                // A workspace whose .sws already exists is skipped with a warning and is not
                // converted.
                string tmpsws = Path.Combine(basePath, pageSetting.Name + ".sws");
                if (File.Exists(tmpsws))
                {
                    CyvaNix.Log.Logger.Warn("工作区目录:" + basePath + ", 已存在同名的工作区:" + pageSetting.Name + ", 请手动迁移.");
                    continue;
                }
                try
                {
                    // Failures inside the conversion are logged there. This catch only sees
                    // exceptions raised before its try block, such as from reading the attributes.
                    Migrate(issys, basePath, pageSetting, zipfile, ref succssfilelist);
                }
                catch (Exception ex)
                {
                    CyvaNix.Log.Logger.Error("工作区:" + pageSetting.Name + ",  自动迁移失败，请从备分文件:" + zipfile + "恢复，手动迁移.失败原因:" + ex.Message, ex); 
                }
            }
            //迁移完成.清理DAT文件
            foreach (var pageSetting in list)
            {
                if (File.Exists(pageSetting.DatFile))
                {
                    File.Delete(pageSetting.DatFile);
                }
                if (File.Exists(pageSetting.XmlFile))
                {
                    File.Delete(pageSetting.XmlFile);
                }
            }
            // Only the .sws paths that were created are reported, and always under User mode.
            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(WorkspaceMode.User, succssfilelist);
        }

        /// <summary>
        /// 导入一个旧工作区文件(XML及同名DAT),迁移为用户签名工作区.
        /// </summary>
        public void Import(string filename)
        {
            string basePath = Path.GetFullPath(SystemConfig.CustomPagePath);
            // The DAT path is the import path with its extension changed, for example a.XML
            // becomes a.DAT. The source files are not deleted.
            var pageSetting = new WorkSpaceSetting() { Name = Path.GetFileNameWithoutExtension(filename), XmlFile = filename, DatFile = Path.ChangeExtension(filename, ".DAT") };
            List<String> succssfilelist = new List<string>();
            // The import path fills the backup-file parameter, so failure messages point at the
            // source file.
            Migrate(false, basePath, pageSetting, filename, ref succssfilelist);
            WorkspaceFolderCacheManager.Instance.UpdateWorkspaceFiles(WorkspaceMode.User, succssfilelist);
        }

        public void Migrate(bool issystem, string basePath, WorkSpaceSetting pageSetting, string zipfile, ref List<String> listSuccessFile)
        {
            string title = pageSetting.Name;
            // Trailing $ signs are removed, so a name like Report$$ becomes Report. The result
            // names the temporary folder, the staged files and the .sws.
            while(title.EndsWith("$"))
            {
                title = title.Substring(0, title.Length - 1);
            }
            var setting = DockingHelper.GetTmpPageAttr(pageSetting.XmlFile);
            // A null result means the XML could not be parsed, so nothing is added to the success
            // list.
            if(setting == null)
            {
                CyvaNix.Log.Logger.Warn("工作区文件:" + pageSetting.XmlFile + ", 解析出错, 自动迁移失败，请从备分文件:" + zipfile + "恢复，手动迁移.");
                return;
            }
            //构建临时目录. 如果是组，则采用组提取
            string temppath = SystemConfig.GetTmpWorkPath(title);
            try
            {
                //构建临时目录
                Directory.CreateDirectory(temppath);
                string newbasePath = basePath;
                string tmppath2 = temppath;
                Boolean xmlchange = false;
                // The group name is captured before it is cleared below, with null turned into
                // empty. The .sws keeps the group through Data.GroupName.
                string groupname = setting.GroupName;
                if (setting.GroupName == default(string))
                    groupname = string.Empty;
                // For a grouped workspace, the staging goes into a subfolder named after the
                // group, and the target folder is created under basePath. The group is cleared
                // from the staged attributes.
                if (!string.IsNullOrEmpty(setting.GroupName))
                {
                    tmppath2 = Path.Combine(temppath, setting.GroupName);
                    Directory.CreateDirectory(tmppath2);
                    newbasePath = FileHelper.CreateDirectory(basePath, setting.GroupName);
                    setting.GroupName = String.Empty;
                    xmlchange = true;
                }
                // This fixed title is written to the build page folder instead, overriding any
                // group folder, and its IsUserCustom flag is left unchanged.
                if (String.Compare(title, "行情报价") == 0)
                {
                    newbasePath = Path.GetFullPath(SystemConfig.BuildPagePath);
                }
                else if(!setting.IsUserCustom)
                {
                    setting.IsUserCustom = true;
                    xmlchange = true;
                }
                var tmpdat = SystemConfig.GetTmpPageLayoutFile(tmppath2, title);
                var tmpxml = SystemConfig.GetTmpPageAttrFile(tmppath2, title);
                FileHelper.FileCopy(pageSetting.DatFile, tmpdat, false);
                FileHelper.FileCopy(pageSetting.XmlFile, tmpxml, false);
                //保存
                if (xmlchange)
                {
                    // Only the staged XML copy is rewritten; the original file is untouched.
                    DockingHelper.SaveTmpPageAttr(setting, tmpxml);
                }
                //创建最终工作区数据
                SignedWorkspaceData Data = new SignedWorkspaceData(setting);
                Data.GroupName = groupname;
                Data.Title = title;
                string sws = Path.Combine(newbasePath, title + ".sws");
                WorkspaceFolderCacheManager.Instance.RemoveWorkspace(issystem ? WorkspaceMode.System : WorkspaceMode.User, title);
                // The root staging folder is passed in, so the group subfolder is included. The
                // old cache entry for the title is removed first.
                DockingHelper.CreateSignedWordSpaceNoExportTactics(issystem, title, groupname, sws, temppath, null, Data);
                // A path is added only when creation did not throw.
                listSuccessFile.Add(sws);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed here, so the caller cannot tell success from
                // failure except through the list.
                CyvaNix.Log.Logger.Error("SignedWorkSpaceService.Migrate.Detail 发生异常:", ex);
            }
            finally
            {
                // The staging folder is deleted whether or not creation succeeded.
                FileHelper.DeleteDirectory(temppath);
            }
        }
    }
}
