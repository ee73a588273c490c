/*
 * Loads, saves, renames and re-describes signed workspace pages, keeping
 * SignedWorkspaceCacheManager entries in step with the files on disk. Reads go from a name to a
 * cached SignedWorkSpaceSetting, then to its cached PageAttr, and fall back to decoding the signed
 * file through WorkspaceIOOperator and caching the result. Writes either serialize a PageDockAttr
 * to XML, or pack a temporary work folder into a zip, sign it into a .sws file and refresh the
 * cached setting through UpdateSignedWorkSetting. Renaming reuses that pack-and-sign path under
 * the new name, then removes the old file or keeps it as a copy.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using ZenleTec.Services.Tactic;
using CyvaNix;
using CyvaNix.Common;

namespace BriviVik.Common
{
	public static class DockingHelper
	{
		/// <summary>
		/// Chooses the page filter for a workspace mode: user mode keeps pages whose ImportSetting
		/// author is not a third strategy according to TacticService, system mode keeps those that
		/// are, and any other mode yields null.
		/// </summary>
		public static Predicate<PageDockAttr> GetNeedReserve(WorkspaceMode mode)
		{
			switch (mode)
			{
				case WorkspaceMode.User: return UserNeedReserve;
				case WorkspaceMode.System: return SystemNeedReserve;
				default:
					return null;
			}
		}

		/// <summary>
		/// The two filters call the same check and negate it, so for a given author a page falls
		/// into exactly one of the user and system sets.
		/// </summary>
		private static readonly Predicate<PageDockAttr> UserNeedReserve = x => !TacticService.Instance.IsThirdStratety(x.ImportSetting?.author);
		private static readonly Predicate<PageDockAttr> SystemNeedReserve = x => TacticService.Instance.IsThirdStratety(x.ImportSetting?.author);

		/// <summary>
		/// Extension shortcut that looks up the filter for the mode and applies it to the page
		/// straight away.
		/// </summary>
		public static bool NeedReserve(this PageDockAttr page, WorkspaceMode mode)
		{
			return GetNeedReserve(mode)(page);
		}

		/// <summary>
		/// Writes a page as XML and refreshes its cache entry. An empty saveAsPath uses the
		/// configured page file for the title; otherwise the file is saveAsPath\Title.XML, so
		/// saveAsPath out with title Main gives out\Main.XML.
		/// </summary>
		public static void SavePageAttr(PageDockAttr pageAttr, string saveAsPath = "", bool isUpdateTime = true)
		{
			if (pageAttr == null)
				return;

			// The page icon is always taken from the first module's image, so reordering the
			// modules changes the saved icon.
			if (pageAttr.ModuleItems.Count > 0)
				pageAttr.PageIcon = pageAttr.ModuleItems[0].ModuleImage;

			string pageAttrFile = string.Empty;
			if (string.IsNullOrEmpty(saveAsPath))
				pageAttrFile = SystemConfig.GetPageDockAttrFileName(pageAttr.PageTitle);
			else
				pageAttrFile = string.Format("{0}\\{1}.XML", saveAsPath, pageAttr.PageTitle);


			// Passing false keeps the stored LastTime unchanged.
			if (isUpdateTime)
				pageAttr.LastTime = DateTime.Now;

			Serializer.XmlSerializerToFile(pageAttr, pageAttrFile);

			// The cache key is the saved file's name without extension; for a saveAsPath save that
			// is the page title.
			var filename = Path.GetFileNameWithoutExtension(pageAttrFile);
			SignedWorkspaceCacheManager.Instance.TrySetPage(filename, pageAttr);
		}

		/// <summary>
		/// Plain XML write to the given path, with no icon, timestamp or cache update, unlike
		/// SavePageAttr.
		/// </summary>
		public static void SaveTmpPageAttr(PageDockAttr pageAttr, string pageFileName)
		{
			Serializer.XmlSerializerToFile(pageAttr, pageFileName);
		}

		/// <summary>
		/// Returns the setting's already loaded PageAttr when there is one. Otherwise it decodes
		/// the signed file and caches the result under the workspace name. On failure it marks the
		/// setting as an error file, so later reads through ReadWorkspaceAttr return null without
		/// decoding again.
		/// </summary>
		private static PageDockAttr GetPageAttrByName(string workspaceName, SignedWorkSpaceSetting signedWorkSpaceSetting)
		{
			if (signedWorkSpaceSetting.PageAttr != null)
				return signedWorkSpaceSetting.PageAttr;

			var pageAttr = ReadWorkspaceAttr(signedWorkSpaceSetting);
			if (pageAttr == null)
			{
				signedWorkSpaceSetting.IsErrorFile = true;
				return null;
			}
			SignedWorkspaceCacheManager.Instance.TrySetPage(workspaceName, pageAttr);
			return pageAttr;
		}

		/// <summary>
		/// Returns null when the name is not cached, and copies the setting's Remark onto the page
		/// so callers see the description stored with the signed file.
		/// </summary>
		public static PageDockAttr GetPageAttrByName(string workspaceName)
		{
			var signedWorkSpaceSetting = SignedWorkspaceCacheManager.Instance.Get(workspaceName);
			if (signedWorkSpaceSetting == null)
				return null;
			var pageAttr = GetPageAttrByName(workspaceName, signedWorkSpaceSetting);
			if (pageAttr != null)
				pageAttr.Remark = signedWorkSpaceSetting?.Remark;
			return pageAttr;
		}

		/// <summary>
		/// Accepts only paths with a .sws extension, compared case-insensitively; the name without
		/// extension is the cache key. Any exception is logged and yields null.
		/// </summary>
		public static PageDockAttr GetPageAttr(string pageAttrFile)
		{
			PageDockAttr pageAttr = null;
			try
			{
				if (Path.GetExtension(pageAttrFile).Equals(".sws", StringComparison.CurrentCultureIgnoreCase) == false)
					return null;

				var filename = Path.GetFileNameWithoutExtension(pageAttrFile);
				pageAttr = GetPageAttrByName(filename);
			}
			catch (Exception ex)
			{
				CyvaNix.Log.Logger.Error(ex.ToString());
			}

			return pageAttr;
		}

		/// <summary>
		/// Packs tmpWorkPath into a zip, stores it as base64 in signedPageData, and signs that JSON
		/// as extra info into signedFile with an empty strategy key list and no export option. It
		/// then refreshes the cache entry. It returns an empty string on success, otherwise the
		/// signing error text or a fixed packing message. The temp .tmp file and the work folder
		/// are deleted in every case, so callers cannot reuse tmpWorkPath afterwards.
		/// </summary>
		public static string CreateSignedWordSpaceNoExportTactics(bool issystem, string workspaceName,
			string groupname, string signedFile, string tmpWorkPath, PageDockAttr pageAttr, SignedWorkspaceData signedPageData)
		{
			string errMsgs = string.Empty;
			var dataFile = System.IO.Path.Combine(SystemConfig.UserTmpDir, workspaceName + ".tmp");
			try
			{
				// Clears any .tmp left over from an earlier run before the zip is written to that
				// path.
				FileHelper.DeleteFile(dataFile);
				signedPageData.xmlBase64 = WorkspaceIOOperator.PackToZipAndGetZipBase64Content(tmpWorkPath, dataFile);
				var extInfo = signedPageData.ToJson();
				var err = WorkspaceIOOperator.CreateSignedFile(signedFile, new List<torsafen.CNativeStrategyKey>(), extInfo,
					torsafen.NativeOptionExportType.EOption_None, signedPageData.Remark);
				if (!string.IsNullOrEmpty(err))
				{
					CyvaNix.Log.Logger.Warn("加密工作区: " + workspaceName + " 保存失败! 失败原因:" + err);
					return err;
				}
				// Reached only after signing succeeds, so a failed signing leaves the cache entry
				// untouched.
				UpdateSignedWorkSetting(issystem, workspaceName, groupname, signedFile, pageAttr, signedPageData);
			}
			catch (Exception)
			{
				// The exception detail is dropped and only this fixed message reaches the caller.
				errMsgs = "打包工作区文件时出错";
			}
			finally
			{
				FileHelper.DeleteFile(dataFile);
				FileHelper.DeleteDirectory(tmpWorkPath);
			}

			return errMsgs;
		}

		/// <summary>
		/// Returns the cached setting when there is one. Otherwise it builds a setting whose file
		/// is pagePath\workspacePath\name.sws, so name A with group G gives the full page path plus
		/// G\A.sws. A null workspacePath puts the file directly under the page path. The new
		/// setting is not added to the cache here.
		/// </summary>
		public static SignedWorkSpaceSetting ReadSignedWorkSetting(string workspaceName, bool isSystemWorkspace, string workspacePath = null)
		{
			var signedWorkSpaceSetting = SignedWorkspaceCacheManager.Instance.Get(workspaceName);
			if (signedWorkSpaceSetting != null)
				return signedWorkSpaceSetting;

			var pagePath = isSystemWorkspace ? SystemConfig.SystemPagePath : SystemConfig.CustomPagePath;
			if (workspacePath == null)
				workspacePath = string.Empty;
			var workSpaceAttrFile = Path.Combine(Path.Combine(Path.GetFullPath(pagePath), workspacePath), workspaceName + ".sws");
			return new SignedWorkSpaceSetting()
			{
				Name = workspaceName,
				IsSystem = isSystemWorkspace,
				FileName = workSpaceAttrFile,
				GroupName = workspacePath,
				LastTime = DateTime.Now
			};
		}

		/// <summary>
		/// Creates or updates the cache entry for a freshly signed file. When the cached entry
		/// pointed at a different file path, that old file is deleted from disk before the entry is
		/// repointed.
		/// </summary>
		public static void UpdateSignedWorkSetting(bool issystem, string workspaceName,
			string groupname, string signedfile, PageDockAttr pageAttr, SignedWorkspaceData signedWorkspaceData)
		{
			var ws = SignedWorkspaceCacheManager.Instance.Get(workspaceName);
			if (ws != null)
			{
				if (string.Compare(ws.FileName, signedfile) != 0)
					FileHelper.DeleteFile(ws.FileName);
				ws.FileName = signedfile;
				ws.GroupName = groupname;
				ws.IsSystem = issystem;
				ws.PageAttr = pageAttr;
			}
			else
			{
				ws = new SignedWorkSpaceSetting
				{
					Name = workspaceName,
					IsSystem = issystem,
					GroupName = groupname,
					FileName = signedfile,
					PageAttr = pageAttr
				};
			}
			if (signedWorkspaceData != null)
			{
				ws.Remark = signedWorkspaceData.Remark;
				ws.ExpireDate = signedWorkspaceData.ExpireDate;
			}
			// LastTime is taken from the file's write time rather than the clock, so it matches
			// what is on disk. IsErrorFile is reset because the file has just been written.
			ws.LastTime = File.GetLastWriteTime(signedfile);
			ws.IsErrorFile = false;
			WorkspaceCacheExtensions.Update(workspaceName, ws);
		}

		//刷新单个工作区
		public static PageDockAttr ReadWorkspaceAttr(string workspaceName)
		{
			// Always decodes the signed file again, even when a PageAttr is cached, and returns
			// null for an unknown name.
			var signedWorkSpaceSetting = SignedWorkspaceCacheManager.Instance.Get(workspaceName);
			if (signedWorkSpaceSetting == null) return null;
			return ReadWorkspaceAttr(signedWorkSpaceSetting);
		}

		public static PageDockAttr GetWorkspaceInfo(string title)
		{
			// Never returns null: an unknown or unreadable workspace yields an empty PageDockAttr.
			return ReadWorkspaceAttr(title) ?? new PageDockAttr();
		}

		/// <summary>
		/// Decodes a setting's signed file into a fresh temp data file recorded in TmpDatFile, then
		/// copies Remark and ExpireDate from the signed data. If the .sws is missing but a .tmp
		/// with the same name sits next to it, the .tmp is moved into place first; with neither
		/// file present, it returns null.
		/// </summary>
		internal static PageDockAttr ReadWorkspaceAttr(SignedWorkSpaceSetting signedWorkSpaceSetting)
		{
			if (!File.Exists(signedWorkSpaceSetting.FileName))
			{
				var fileName = signedWorkSpaceSetting.FileName;
				var workspaceName = Path.GetFileNameWithoutExtension(fileName);
				var tmpfileName = Path.Combine(Path.GetDirectoryName(fileName), workspaceName + ".tmp");

				if (File.Exists(tmpfileName))
				{//后台使用子线程切换工作区时，如果点击“恢复账号”会跳出这个判断
					File.Move(tmpfileName, fileName);
				}
				else
				{
					return null;
				}
			}

			// The error flag from an earlier failed read short-circuits here, after the .tmp
			// recovery has already run.
			if (signedWorkSpaceSetting.IsErrorFile)
				return null;

			// Each read allocates a new temp file and replaces the previous TmpDatFile path on the
			// setting.
			signedWorkSpaceSetting.TmpDatFile = IOExtensions.GetTempFileName();
			SignedWorkspaceData listinfo;
			var ret = WorkspaceIOOperator.ReadWorkspaceAttr(signedWorkSpaceSetting.FileName, signedWorkSpaceSetting.TmpDatFile, out listinfo);
			if (listinfo != null)
			{
				signedWorkSpaceSetting.Remark = listinfo.Remark;
				signedWorkSpaceSetting.ExpireDate = listinfo.ExpireDate;
			}
			return ret;
		}

		/// <summary>
		/// Rewrites a workspace's signed file with a new remark on a worker thread. The file is
		/// decoded, then signed again with its existing extra info and the new remark, and the
		/// cached setting and page are updated. A failure at either step is logged, shown in a
		/// message box, and leaves the cache and the abstraction manager untouched. An unknown name
		/// does nothing.
		/// </summary>
		public static async System.Threading.Tasks.Task SetWorkspaceRemarkAsync(string workspaceName, string remark)
		{
			var signedWorkSpaceSetting = SignedWorkspaceCacheManager.Instance.Get(workspaceName);
			if (signedWorkSpaceSetting == null)
				return;
			var pageAttr =await System.Threading.Tasks.Task.Run(()=> {

				var pg = WorkspaceIOOperator.ReadWorkspaceAttr(signedWorkSpaceSetting.FileName, out var extInfo, out var strategyInfo);
				if (pg == null)
				{
					var msg = "设定工作区:" + workspaceName + "描述失败.内核解析出错";
					CyvaNix.Log.Logger.Warn(msg);
					ClientMessage.ShowMessage("设定工作区描述", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error,
								msg);
					return null;
				}
				var ret = WorkspaceIOOperator.CreateSignedFile(signedWorkSpaceSetting.FileName, new List<torsafen.CNativeStrategyKey>(),
								strategyInfo.ExtInfo, torsafen.NativeOptionExportType.EOption_None, remark);
				if (!string.IsNullOrEmpty(ret))
				{
					var msg = "设定工作区:" + workspaceName + "描述失败.内核保存出错:" + ret;
					CyvaNix.Log.Logger.Warn(msg);
					ClientMessage.ShowMessage("设定工作区描述", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Error,
								msg);
					return null;
				}
				// Cache fields change only after the file has been signed again, so a failed save
				// keeps the old remark.
				signedWorkSpaceSetting.Remark = remark;
				signedWorkSpaceSetting.PageAttr = pg;

				pg.Remark = remark;
				if (pg.ImportSetting != null)
				{
					pg.ImportSetting.desc = remark;
				}
				return pg;
			});
			// The abstraction manager is updated and flushed after the await, and only when the
			// worker produced a page.
			if (pageAttr != null)
			{
				WorkspaceAbstractionManager.Instance.AddOrUpdateByPath(signedWorkSpaceSetting.FileName, pageAttr);
				WorkspaceAbstractionManager.Instance.Flush();
			}
		}

		/// <summary>
		/// 工作区更名; isSaveCopy 为 true 时另存为新名的副本, 原工作区保留.
		/// 已打开的该工作区窗体改用新名, 之后由它按新名保存
		/// </summary>
		public static void ChangeSignedWorkspaceName(string oldName, string newName, bool isSaveCopy)
		{
			var setting = SignedWorkspaceCacheManager.Instance.Get(oldName);
			// 名称未改: 无需改名 (按原名写出后会删掉刚写的文件)
			if (setting != null && (isSaveCopy || newName != oldName))
			{
				// The new .sws goes into the same folder as the old one, so the group stays the
				// same.
				var newFile = Path.Combine(Path.GetDirectoryName(setting.FileName), newName + ".sws");
				var oldLayout = SystemConfig.GetCurrentPageLayoutFile(oldName, setting.IsSystem);
				var newLayout = SystemConfig.GetCurrentPageLayoutFile(newName, setting.IsSystem);
				// 如保存一样按新名写出并签名: 标题、页面名与组件设置中的工作区名都用新名
				var tmpWorkPath = SystemConfig.GetTmpWorkPath(newName);
				var tmpPath = FileHelper.CreateDirectory(tmpWorkPath, setting.GroupName);
				// Decoding writes the layout into the temp work folder under the new name, so the
				// later pack step picks up the layout and the attributes together.
				var pageAttr = WorkspaceIOOperator.ReadWorkspaceAttr(setting.FileName, SystemConfig.GetTmpPageLayoutFile(tmpPath, newName), out var signedData);
				pageAttr.PageTitle = newName;
				// Only exact <WorkspaceName>old< element text is replaced, so <WorkspaceName>A<
				// becomes <WorkspaceName>B<. Other mentions of the old name in module settings are
				// left as they are, and a null SettingsXml stays null.
				pageAttr.ModuleItems.ForEach(x => x.SettingsXml = x.SettingsXml?.Replace("<WorkspaceName>" + oldName + "<", "<WorkspaceName>" + newName + "<"));
				WorkspaceIOOperator.SaveToXmlFile(pageAttr, SystemConfig.GetTmpPageAttrFile(tmpPath, newName));
				signedData.Title = newName;
				// This also deletes tmpWorkPath afterwards and updates the cache under newName; if
				// a cache entry for newName pointed at another file, that file is removed.
				CreateSignedWordSpaceNoExportTactics(setting.IsSystem, newName, setting.GroupName, newFile, tmpWorkPath, pageAttr, signedData);
				// The current layout file is copied rather than moved, so a saved copy leaves the
				// original's layout in place.
				FileHelper.FileCopy(oldLayout, newLayout);
				if (isSaveCopy)
				{
					var mode = setting.IsSystem ? WorkspaceMode.System : WorkspaceMode.User;
					// A saved copy registers the new file as added, with nothing removed, and the
					// old workspace stays.
					WorkspaceCacheExtensions.UpdateByPath(mode, new List<string>(), new List<string> { newFile });
				}
				else
				{
					// A rename removes the old signed file and layout file and repoints the folder
					// cache from the old path to the new one.
					FileHelper.DeleteFile(setting.FileName);
					FileHelper.DeleteFile(oldLayout);
					WorkspaceFolderCacheManager.Instance.ChangeWorkspaceFileName(setting.IsSystem ? WorkspaceMode.System : WorkspaceMode.User, setting.FileName, newFile);
				}
				WorkspaceAbstractionManager.Instance.Flush();
			}

			// Runs even when nothing was renamed: an oldName missing from the cache still retitles
			// matching open forms.
			foreach (Form form in Application.OpenForms)
			{
				if (form.Text == oldName)
				{
					form.Text = newName;
				}
			}
		}

		/// <summary>
		/// Builds a module entry that stands for the page itself, carrying over its class, title,
		/// icon, remark and lock flags.
		/// </summary>
		public static ModuleItem GetPageModuleItem(this PageDockAttr pageAttr)
		{
			var moduledockpage = new ModuleItem()
			{
				ModuleClass = pageAttr.PageClassName,
				ModuleTitle = pageAttr.PageTitle,
				ModuleImage = pageAttr.PageIcon,
				Remark = pageAttr.Remark,
				IsUserCustom = pageAttr.IsUserCustom,
				IsLock = pageAttr.IsLock
			};

			return moduledockpage;
		}

		/// <summary>
		/// Reads a page straight from XML without touching the cache; parse or IO errors are logged
		/// and return null.
		/// </summary>
		public static PageDockAttr GetTmpPageAttr(string pageAttrFile)
		{
			PageDockAttr pageAttr = null;
			try
			{
				pageAttr = Serializer.XmlDeserializerFromFile<PageDockAttr>(pageAttrFile);
			}
			catch (Exception ex)
			{
				CyvaNix.Log.Logger.Error(ex.ToString());
			}

			return pageAttr;
		}
	}

}
