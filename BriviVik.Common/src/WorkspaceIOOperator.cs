/*
 * Handles workspace files at the file level. Import runs in stages: the signed file is read
 * through TacticService, the JSON in its extended info is decoded, and the base64 payload is
 * written as a zip. That zip is extracted to a temp folder, and the first XML there that
 * deserializes becomes the PageDockAttr, while its sibling .DAT file is copied to a caller-given
 * path. Export moves an existing signed file to a ".tmp" backup before writing the new one.
 * ExtractSignedFile restores such a backup if it is still present.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using DevExpress.Mvvm;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using ZenleTec.Services.Tactic;
using CyvaNix.Common;
using Newtonsoft.Json;
using CyvaNix.Log;

namespace BriviVik.Common
{
    public static class WorkspaceIOOperator
    {
        #region import

        #region 导入
        /// <summary>
        /// 导入核心
        /// </summary>
        /// <param name="signedFile">签名文件</param>
        /// <param name="tmpDataFile">临时生成的xml地址</param>
        /// <param name="signedWorkspaceData">签名工作区的描述信息</param>
        /// <returns></returns>
        public static PageDockAttr ReadWorkspaceAttr(string signedFile, string tmpDataFile, out Interface.SignedWorkspaceData signedWorkspaceData)
        {
            TBSignedStrategyInfo signedStrategyInfo;
            // The strategy info is discarded; this overload only exposes the page and workspace
            // data.
            return ReadWorkspaceAttrCore(signedFile, tmpDataFile, out signedWorkspaceData, out signedStrategyInfo);
        }

        public static PageDockAttr ReadWorkspaceAttr(string signedFile, out Interface.SignedWorkspaceData signedWorkspaceData)
        {
            TBSignedStrategyInfo signedStrategyInfo;
            // These overloads create their own temp file name as the destination for the .DAT
            // copy.
            var tmpDataFile = IOExtensions.GetTempFileName();
            return ReadWorkspaceAttrCore(signedFile, tmpDataFile, out signedWorkspaceData, out signedStrategyInfo);
        }

        public static PageDockAttr ReadWorkspaceAttr(string signedFile, out Interface.SignedWorkspaceData signedWorkspaceData, out TBSignedStrategyInfo signedStrategyInfo)
        {
            var tmpDataFile = IOExtensions.GetTempFileName();
            return ReadWorkspaceAttrCore(signedFile, tmpDataFile, out signedWorkspaceData, out signedStrategyInfo);
        }

        private static PageDockAttr ReadWorkspaceAttrCore(string signedFile, string tmpDataFile, out Interface.SignedWorkspaceData signedWorkspaceData, out TBSignedStrategyInfo signedStrategyInfo)
        {
            ExtractSignedFile(signedFile, out signedStrategyInfo);

            // The error text returned by ExtractSignedFile is ignored; ReadFinished alone decides
            // whether to go on, and both outputs are null on failure.
            if (!signedStrategyInfo.ReadFinished)
            {
                signedWorkspaceData = null;
                return null;
            }
            PageDockAttr pageAttr = GetSysWorksapcePageAttr(signedStrategyInfo, tmpDataFile, out signedWorkspaceData);

            if (signedWorkspaceData != null)
            {
                signedWorkspaceData.Remark = signedStrategyInfo.ImportSetting.desc;
                // An expireDate of 0 gives an empty string; any other value is formatted by the
                // helper. This runs even when pageAttr is null, as long as the workspace data was
                // decoded.
                signedWorkspaceData.ExpireDate = signedStrategyInfo.ImportSetting.expireDate == 0
                    ? string.Empty
                    : CyvaNix.Common.NormalCommon.UnixMillTimeToSecFormatString(signedStrategyInfo.ImportSetting.expireDate, true);
            }
            return pageAttr;
        }

        /// <summary>
        /// 将加密文档解密
        /// </summary>
        /// <param name="FileName"></param>
        /// <param name="signedStrategyInfo">签名策略信息</param>
        /// <returns>错误信息</returns>
        public static string ExtractSignedFile(string FileName, out TBSignedStrategyInfo signedStrategyInfo)
        {
            string errMsg = string.Empty;
            signedStrategyInfo = new TBSignedStrategyInfo();

            try
            {
                //【内核】Hack 将临时的📁文件名📁 改为合法的📁文件名📁
                var fileNameNoExt = Path.GetFileNameWithoutExtension(FileName);
                // A "<name>.tmp" left next to the file is a backup that CreateSignedFile keeps
                // after a failed export. It is moved back first. File.Move throws if FileName
                // already exists, and the catch below then turns that into the returned message.
                var tmp = Path.Combine(Path.GetDirectoryName(FileName), fileNameNoExt + ".tmp");
                if (File.Exists(tmp))
                {
                    File.Move(tmp, FileName);
                }
                //【内核】读取文件内容
                errMsg = TacticService.Instance.ReadExtendContentFromFile(FileName, out signedStrategyInfo);
            }
            catch (Exception ex)
            {
                // On an exception the message is both returned and stored in
                // signedStrategyInfo.Msg.
                errMsg = string.Format("内核解析加密工作区文件时，发生异常:{0}", ex.Message);
                signedStrategyInfo.Msg = errMsg;
            }
            return errMsg;
        }
        #endregion

        /// <summary>
        /// 获取加密文件定义的主页模块 xml，并没有读取缓存
        /// </summary>
        /// <param name="signedStrategy"></param>
        /// <param name="destdir"></param>
        /// <returns></returns>
        private static PageDockAttr GetSysWorksapcePageAttr(TBSignedStrategyInfo signedStrategy, string destdir, out Interface.SignedWorkspaceData signedWorkspaceData)
        {
            PageDockAttr pageAttr = null;
            // ExtractWorkspace returns an empty string when decoding or unzipping fails, and that
            // ends the import with null.
            string tempFilePath = ExtractWorkspace(signedStrategy, out signedWorkspaceData); // 获取解压后的临时目录
            if (string.IsNullOrEmpty(tempFilePath))
            {
                return pageAttr;
            }
            try
            {
                var fileNameNoExt = System.IO.Path.GetFileNameWithoutExtension(signedStrategy.FileName);
                //【内核】此包内至少有一个对应名字的xml文件，其中内容正常
                foreach (var item in Directory.EnumerateFiles(tempFilePath, "*.XML", SearchOption.AllDirectories))
                {
                    pageAttr = Serializer.XmlDeserializerFromFile<PageDockAttr>(item);
                    if (pageAttr != null)
                    {
                        var fileNameNoExt2 = System.IO.Path.GetFileNameWithoutExtension(item);
                        //复制文件到目标工作区目录（destdir）
                        FileHelper.FileCopy(Path.Combine(Path.GetDirectoryName(item), fileNameNoExt2 + ".DAT"),
                                            destdir, false);

                        // The page is titled after the signed file, not after the XML found inside
                        // it.
                        pageAttr.PageTitle = fileNameNoExt;
                        pageAttr.ImportSetting = signedStrategy.ImportSetting;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                pageAttr = null;
            }
            finally
            {
                // The extracted folder is deleted on every path, after the .DAT copy has been
                // made.
                FileHelper.DeleteDirectory(tempFilePath);
            }
            return pageAttr;
        }

        #region unzip

        public static string ExtractWorkspace(TBSignedStrategyInfo signedStrategy, out Interface.SignedWorkspaceData signedWorkspaceData)
        {
            // Two separate random temp folders are used: one holds the decoded zip and the other
            // receives its contents.
            var tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(tempPath);
            string fileNameNoExt = Path.GetFileNameWithoutExtension(signedStrategy.FileName);
            var tempFile = Path.Combine(tempPath, fileNameNoExt);
            // The zip file is named after the signed file without extension and has no .zip
            // suffix; ZipFile does not need one.
            CreateZipFile(tempFile, signedStrategy, out signedWorkspaceData);
            if (signedWorkspaceData == null)
            {
                FileHelper.DeleteDirectory(tempPath);
                return string.Empty;
            }
            // 然后将内部导出为临时文件夹
            var unZipDir = Path.GetFullPath(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                // ExtractToDirectory fails if the target already holds files of the same name. On
                // any failure the partial folder is removed and an empty string is returned. The
                // caller owns the returned folder and must delete it.
                ZipFile.ExtractToDirectory(tempFile, unZipDir);
            }
            catch
            {
                FileHelper.DeleteDirectory(unZipDir);
                unZipDir = string.Empty;
            }
            finally
            {
                FileHelper.DeleteDirectory(tempPath);  // 清除临时工作区
            }
            return unZipDir;
        }

        private static void CreateZipFile(string zipfile, TBSignedStrategyInfo signedStrategyInfo, out Interface.SignedWorkspaceData signedWorkspaceData)
        {
            signedWorkspaceData = Interface.SignedWorkspaceData.FromJson(signedStrategyInfo.ExtInfo);
            if (signedWorkspaceData == null)
            {
                return;
            }
            using (FileStream fs = new FileStream(zipfile, FileMode.Create, FileAccess.Write, FileShare.Read, 8192))
            {
                // The whole payload is decoded in memory before it is written.
                byte[] buffer = Convert.FromBase64String(signedWorkspaceData.xmlBase64);
                fs.Write(buffer, 0, buffer.Length);
            }
        }



        #endregion

        #endregion

        /// <summary>
        /// 保存到文件，也刷新图表，最后时间
        /// </summary>
        public static void SaveToXmlFile(PageDockAttr pageAttr, string pageFileName)
        {
            if (pageAttr == null)
            {
                return;
            }
            // The page icon follows the first module's image; with no modules the previous icon is
            // kept.
            if (pageAttr.ModuleItems.Count > 0)
            {
                //保存最新的icon
                pageAttr.PageIcon = pageAttr.ModuleItems[0].ModuleImage;
            }
            // Stamped in local time just before serializing, so the saved file carries it.
            pageAttr.LastTime = DateTime.Now;
            Serializer.XmlSerializerToFile(pageAttr, pageFileName);
        }

        public static string PackToZipAndGetZipBase64Content(string filePath, string zipfile)
        {
            // CreateFromDirectory throws if zipfile already exists, so the caller must pass a path
            // that is not yet taken.
            ZipFile.CreateFromDirectory(filePath, zipfile);
            using (FileStream fs = new FileStream(zipfile, FileMode.Open, FileAccess.Read, FileShare.Read, 8192))
            {
                byte[] bytes = new byte[fs.Length];
                fs.Read(bytes, 0, bytes.Length);
                return Convert.ToBase64String(bytes);
            }
        }

        #region export

        public static string CreateSignedFile(string filename, List<torsafen.CNativeStrategyKey> listFormularID, string extInfo, torsafen.NativeOptionExportType exportFlag, string remark)
        {
            bool exporting = false;
            try
            {
                //【内核】将已有文件暂存为临时文件
                string fileNameNoExt = Path.GetFileNameWithoutExtension(filename);
                var tmp = Path.Combine(Path.GetDirectoryName(filename),
                                       fileNameNoExt + ".tmp");
                // Any older backup is cleared first, because File.Move cannot overwrite an
                // existing .tmp.
                FileHelper.DeleteFile(tmp);
                if (File.Exists(filename))
                {
                    File.Move(filename, tmp);
                }
                // Set only after the backup move succeeds. An exception before this point leaves
                // the original file in place, and one after it deletes the partial output.
                exporting = true;
                var errMsg = TacticService.Instance.ExportStrategyToSignedFile(filename, Path.GetFileNameWithoutExtension(filename), listFormularID, extInfo, exportFlag, remark);
                if (string.IsNullOrEmpty(errMsg))
                {
                    // The backup is dropped only on success. With an error message it stays, and
                    // ExtractSignedFile moves it back when no file remains at filename.
                    FileHelper.DeleteFile(tmp);
                }
                return errMsg;
            }catch(Exception ex)
            {
                if (exporting)
                {
                    // Removing the partial file lets ExtractSignedFile later restore the .tmp
                    // backup, since File.Move needs a free target.
                    FileHelper.DeleteFile(filename);
                }
                return string.Format("内核生成签名文件时，发生异常:{0}", ex.Message);
            }
        }
        #endregion

    }


}
