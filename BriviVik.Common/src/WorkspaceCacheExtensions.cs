/*
 * Keeps two workspace caches in step: the signed-settings cache keyed by workspace name, and the
 * file summary cache in WorkspaceAbstractionManager. Update, rename and remove calls are applied
 * to both, signed cache first. A single instance also exposes an async entry point that builds the
 * folder cache on a worker thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using BriviVik.Modules.Model;
using CyvaNix;

namespace BriviVik.Common
{
	public class WorkspaceCacheExtensions
	{
		public static readonly WorkspaceCacheExtensions Instance = new WorkspaceCacheExtensions();

		private WorkspaceCacheExtensions()
		{
		}

		public static void Update(string name, SignedWorkSpaceSetting setting)
		{
			SignedWorkspaceCacheManager.Instance.UnsafeSet(name, setting);
			var attr = setting.PageAttr;
			if (attr != null)
			{
				// Equivalent to "not system, or loaded from file"; system settings not read from a
				// file are never sent to the summary cache.
				if (!setting.IsSystem || (setting.IsSystem && setting.FromFile))
				{
					WorkspaceAbstractionManager.Instance.AddOrUpdateByPath(setting.FileName, attr);
				}
			}
		}

		public static void UpdateByPath(WorkspaceMode mode, List<string> listOldWorkspace, List<string> listNewWorkspace)
		{
			// Cached settings for the old list are moved out by name, then restored for names that
			// also appear in the new list. New names get fresh entries, and old names missing from
			// the new list stay removed.
			var dictOldDesktopCache = new Dictionary<string, SignedWorkSpaceSetting>();
			foreach (var item in listOldWorkspace)
			{
				var name = Path.GetFileNameWithoutExtension(item);
				var cachedSetting = SignedWorkspaceCacheManager.Instance.Get(name);
				if (cachedSetting != null)
				{
					dictOldDesktopCache[cachedSetting.Name] = cachedSetting;
					SignedWorkspaceCacheManager.Instance.UnsafeRemove(cachedSetting.Name);
				}
			}

			foreach (var item in listNewWorkspace)
			{
				var name = Path.GetFileNameWithoutExtension(item);
				if (dictOldDesktopCache.ContainsKey(name))
				{
					SignedWorkspaceCacheManager.Instance.UnsafeSet(name, dictOldDesktopCache[name]);
				}
				else
				{
					SignedWorkspaceCacheManager.Instance.New(mode, item);
				}
			}

			WorkspaceAbstractionManager.Instance.UpdateByPath(listNewWorkspace, mode);
		}

		public static void Rename(string oldname, string newname)
		{
			var setting = SignedWorkspaceCacheManager.Instance.Get(oldname);
			if (setting != null)
			{
				setting.Name = newname;
				// Keeps the original directory and forces the .sws extension on the new name.
				setting.FileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(setting.FileName), newname + ".sws");
				SignedWorkspaceCacheManager.Instance.UnsafeRemove(oldname);
				SignedWorkspaceCacheManager.Instance.UnsafeSet(newname, setting);
			}
			WorkspaceAbstractionManager.Instance.Rename(oldname, newname);
		}

		public static void Remove(string name)
		{
			SignedWorkspaceCacheManager.Instance.UnsafeRemove(name);
			WorkspaceAbstractionManager.Instance.Remove(name);
		}

		public static void Remove(IEnumerable<string> names)
		{
			SignedWorkspaceCacheManager.Instance.UnsafeRemove(names);
			WorkspaceAbstractionManager.Instance.Remove(names);
		}

		public Task BuildOrReadTask { get; private set; }
		private bool initBuilding = false;
		/// <summary>
		/// 构建或读取工作区目录缓存
		/// </summary>
		public async Task BuildOrReadAsync()
		{
			// Guards against a second concurrent call; the flag is cleared only after the build
			// task completes.
			if (initBuilding)
			{
				CyvaNix.Log.Logger.Warn("工作区缓存正在BuildOrReadAsync中");
				return;
			}
			initBuilding = true;
			CyvaNix.Log.Logger.Info("构建或读取工作区缓存中...");
			this.BuildOrReadTask = Task.Run(() =>
			{
				WorkspaceFolderCacheManager.Instance.Build();
			});
			await this.BuildOrReadTask;
			CyvaNix.Log.Logger.Info("构建或读取工作区缓存成功");
			initBuilding = false;
		}
	}
}
