/*
 * Keeps a process-wide summary cache of workspace files, keyed by file name without extension and
 * persisted as JSON in ws.cache. Build runs once. It loads the cache file and reconciles it
 * against the given user and system paths. If that fails in any way, it deletes the file and
 * rebuilds from scratch; with no file, it builds fresh and writes it. Every public operation is a
 * no-op, or logs and returns false, until Build has set the root. Updates read files in parallel
 * but apply changes to the root on the calling thread, then flush back to disk.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using CyvaNix;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Common
{
	/// <summary>
	/// 工作区摘要类
	/// </summary>
	public class WorkspaceAbstractionManager
	{
		public static readonly WorkspaceAbstractionManager Instance = new WorkspaceAbstractionManager();
		private const string FileName = "ws.cache";
		private static readonly string FilePath = Path.Combine(SystemConfig.CustomPagePath, FileName);
		/// <summary>
		/// 工作区摘要数据的全局缓存
		/// </summary>
		private volatile WorkspaceCacheRoot _root;

		private WorkspaceAbstractionManager()
		{
		}

		/// <summary>
		/// The root is non-null only after SetRoot succeeds, so this also gates every operation
		/// that dereferences _root.
		/// </summary>
		private bool cacheBuilded => _root != null;

		/// <summary>
		/// 构建工作区摘要的全局缓存
		/// </summary>
		/// <param name="userFilePaths">用户工作区全路径</param>
		/// <param name="systemFilePaths">系统工作区全路径</param>
		public void Build(IEnumerable<string> userFilePaths, IEnumerable<string> systemFilePaths)
		{
			// Later calls are ignored, even with different path lists; use UpdateByPath to refresh
			// afterwards.
			if (cacheBuilded)
			{
				return;
			}
			if (userFilePaths == null)
			{
				throw new ArgumentNullException(nameof(userFilePaths));
			}
			if (systemFilePaths == null)
			{
				throw new ArgumentNullException(nameof(systemFilePaths));
			}
			CyvaNix.Log.Logger.Info($"工作区缓存：用户工作区 {userFilePaths.Count()}；系统工作区 {systemFilePaths.Count()}");
			if (File.Exists(FilePath))
			{
				try
				{
					CyvaNix.Log.Logger.Info("工作区缓存：" + FilePath + " 文件存在，尝试读取工作区摘要缓存");
					// The root must be set before reconciling, because UpdateByPathCore reads and
					// mutates _root. Any exception from parsing or reconciling falls through to
					// the rebuild below.
					SetRoot(ReadRootFromFile(FilePath));
					UpdateByPathCore(userFilePaths, WorkspaceMode.User);
					UpdateByPathCore(systemFilePaths, WorkspaceMode.System);
				}
				catch (Exception ex)
				{
					CyvaNix.Log.Logger.Error("工作区缓存：读取文件 " + FilePath + " 失败", ex);
					CyvaNix.Log.Logger.Info("工作区缓存：删除文件中...");
					IOExtensions.EnsureFileDeleted(FilePath);
					CyvaNix.Log.Logger.Info("工作区缓存：重新构建中...");
					SetRoot(BrandNewBuildCore(FilePath, userFilePaths, systemFilePaths));
				}
			}
			else
			{
				CyvaNix.Log.Logger.Info("工作区缓存：" + FilePath + " 文件不存在，尝试构建...");
				SetRoot(BrandNewBuildCore(FilePath, userFilePaths, systemFilePaths));
			}
		}

		private void SetRoot(WorkspaceCacheRoot root)
		{
			if (root == null)
			{
				throw new ArgumentNullException(nameof(root));
			}
			// Publishes the new root atomically to threads reading the volatile field.
			Interlocked.Exchange(ref _root, root);
		}

		/// <summary>
		/// 尝试根据给定的工作区名称（不包含后缀名）获取来自文件的工作区摘要
		/// </summary>
		public bool TryGetItemByName(string key, out WorkspaceCacheItem item)
		{
			if (!cacheBuilded)
			{
				CyvaNix.Log.Logger.Error("工作区缓存：尚未完成构建工作");
				item = null;
				return false;
			}
			var ret = _root.TryGetItemByName(key, out item);
			if (!ret)
			{
				CyvaNix.Log.Logger.Warn("工作区缓存：未命中工作区" + key + "摘要");
			}
			return ret;
		}

		/// <summary>
		/// 根据给定的旧工作区名称和新工作区名称更新缓存中的工作区名称数据
		/// </summary>
		public bool Rename(string oldName, string newName)
		{
			if (!cacheBuilded)
			{
				CyvaNix.Log.Logger.Error("工作区缓存：尚未完成构建工作");
				return false;
			}
			return _root.Rename(oldName, newName);
		}

		/// <summary>
		/// 将工作区摘要序列化保存会本地文件
		/// </summary>
		public void Flush()
		{
			if (cacheBuilded)
			{
				FlushCore();
			}
		}

		/// <summary>
		/// 尝试直接读入给定路径的工作区数据并转换为工作区系摘要
		/// </summary>
		public bool TryGetOrReadItemByPath(string path, WorkspaceMode mode, out WorkspaceCacheItem item)
		{
			if (!cacheBuilded)
			{
				CyvaNix.Log.Logger.Error("工作区缓存：尚未完成构建工作");
				item = null;
				return false;
			}
			path = Path.GetFullPath(path);
			var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
			// The lookup uses only the bare file name, so a same-named file in another folder
			// returns the cached item without reading the given path.
			if (_root.TryGetItemByName(fileNameWithoutExtension, out item))
			{
				return true;
			}
			// On a miss, the file is read and added only if it parses and passes the user/system
			// reserve filter; nothing is flushed here.
			if (!TryGetReservePageFromFile(path, mode, out var attr))
			{
				return false;
			}
			item = new WorkspaceCacheItem(attr, path);
			_root.Add(item, mode);
			return true;
		}

		/// <summary>
		/// 给定文件路径，检查缓存并更新
		/// </summary>
		public void UpdateByPath(IEnumerable<string> paths, WorkspaceMode mode)
		{
			if (!cacheBuilded)
			{
				CyvaNix.Log.Logger.Error("工作区缓存：尚未完成构建工作");
				return;
			}
			UpdateByPathCore(paths, mode);
		}

		private void UpdateByPathCore(IEnumerable<string> paths, WorkspaceMode mode)
		{
			var addQueue = new ConcurrentQueue<WorkspaceCacheItem>();
			var updateQueue = new ConcurrentQueue<Tuple<WorkspaceCacheItem, PageDockAttr, string>>();
			// Files are read and classified concurrently into thread-safe queues; _root itself is
			// mutated only in the loops below, after all reads finish.
			Parallel.ForEach(paths,
				(x) =>
				{
					switch (UpdateByPathCore(x, mode, out var item, out var page))
					{
						case UpdateResult.Add:
							addQueue.Enqueue(new WorkspaceCacheItem(page, x));
							break;
						case UpdateResult.Update:
							updateQueue.Enqueue(Tuple.Create(item, page, x));
							break;
					}
				});
			foreach (var item in addQueue)
			{
				_root.Add(item, mode);
			}
			foreach (var item in updateQueue)
			{
				// Update reports whether anything changed, and only then is the root marked for
				// saving.
				if (item.Item1.Update(item.Item2, item.Item3))
				{
					_root.Modified = true;
				}
			}
			// Flushes after every update pass, even when both queues are empty.
			FlushCore();
		}

		private enum UpdateResult
		{
			/// <summary>
			/// 给定路径的工作区应当往缓存中添加其摘要
			/// </summary>
			Add,
			/// <summary>
			/// 给定路径的工作区需要更新
			/// </summary>
			Update,
			/// <summary>
			/// 给定路径的工作区不需要更新，也不需要添加摘要。
			/// 可能该路径指向的文件无法被读取或者解析失败
			/// </summary>
			Ignore,
		}

		/// <summary>
		/// Classifies one path. Ignore applies when the cached item already matches the path, or
		/// when the file can't be read or is filtered. Update applies when a same-named item exists
		/// but differs. Add applies for an unseen name whose file passes the filter.
		/// </summary>
		private UpdateResult UpdateByPathCore(string path, WorkspaceMode mode, out WorkspaceCacheItem item, out PageDockAttr page)
		{
			path = Path.GetFullPath(path);
			var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(path);
			if (_root.TryGetItemByName(fileNameWithoutExtension, out item))
			{
				if (item.IsSameWith(path))
				{
					page = null;
					return UpdateResult.Ignore;
				}
				if (!TryGetReservePageFromFile(path, mode, out page))
				{
					return UpdateResult.Ignore;
				}
				return UpdateResult.Update;
			}
			if (!TryGetReservePageFromFile(path, mode, out page))
			{
				return UpdateResult.Ignore;
			}
			return UpdateResult.Add;
		}

		/// <summary>
		/// 在缓存中查找工作区摘要并执行change逻辑
		/// </summary>
		public bool GetAndUpdateByName(string key, Action<WorkspaceCacheItem> action, out WorkspaceCacheItem item)
		{
			if (TryGetItemByName(key, out item))
			{
				action?.Invoke(item);
				// With a null action, the flag is set to false rather than left unchanged.
				_root.Modified = action != null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// 将给定的工作区数据放入缓存，如果缓存中已存在则更新
		/// </summary>
		public void AddOrUpdateByPath(string path, PageDockAttr item)
		{
			if (cacheBuilded)
			{
				// Always files the item under User mode, whatever kind of workspace it came from.
				_root.AddOrUpdateByPath(path, item, WorkspaceMode.User);
			}
		}

		/// <summary>
		/// 根据给定工作区名删除摘要
		/// </summary>
		public void Remove(string key)
		{
			if (cacheBuilded)
			{
				_root.Remove(key);
			}
		}

		/// <summary>
		/// 根据给定工作区名集合删除多个摘要
		/// </summary>
		public void Remove(IEnumerable<string> keys)
		{
			if (cacheBuilded)
			{
				// Removes every key and then flushes once, whereas the single-key overload above
				// does not flush.
				keys.ForEach(x =>
				{
					_root.Remove(x);
				});
				FlushCore();
			}
		}

		/// <summary>
		/// Assumes the cache is built; every caller checks cacheBuilded first.
		/// </summary>
		private void FlushCore()
		{
			_root.FlushTo(FilePath);
		}

		private class PageDockAttrWrapper
		{
			public PageDockAttr Page { get; set; }
			public string FilePath { get; set; }
		}

		private static WorkspaceCacheRoot ReadRootFromFile(string path)
		{
			// Parse or IO errors propagate to Build's catch, which discards the file and rebuilds.
			return JsonHelper.DeserializeObject<WorkspaceCacheRoot>(File.ReadAllText(path));
		}

		private static WorkspaceCacheRoot BrandNewBuildCore(string cacheFilePath, IEnumerable<string> userFilePaths, IEnumerable<string> systemFilePaths)
		{
			var root = BuildRootCore(userFilePaths, systemFilePaths);
			root.FlushTo(cacheFilePath);
			return root;
		}

		private static WorkspaceCacheRoot BuildRootCore(IEnumerable<string> userFilePaths, IEnumerable<string> systemFilePaths)
		{
			var root = new WorkspaceCacheRoot();
			Do(userFilePaths, WorkspaceMode.User);
			Do(systemFilePaths, WorkspaceMode.System);
			return root;

			// Reads files in parallel and drops unparsable or filtered ones. ToArray materializes
			// the results so that root.Add runs sequentially afterwards.
			void Do(IEnumerable<string> files, WorkspaceMode mode)
			{
				var needReserve = DockingHelper.GetNeedReserve(mode);
				files.AsParallel()
					.Select(x =>
					{
						var page = ReadFromFile(x);
						if (page == null || !needReserve(page))
						{
							return null;
						}
						return new WorkspaceCacheItem(page, x);
					})
					.Where(x => x != null)
					.ToArray()
					.ForEach(x =>
					{
						root.Add(x, mode);
					});
			}
		}

		private static PageDockAttr ReadFromFile(string path)
		{
			var attr = WorkspaceIOOperator.ReadWorkspaceAttr(path, out SignedWorkspaceData signedData);
			if (attr == null)
			{
				CyvaNix.Log.Logger.Error("工作区缓存：无法解析工作区文件：" + path);
				return null;
			}
			return attr;
		}

		private static bool TryGetReservePageFromFile(string path, WorkspaceMode mode, out PageDockAttr page)
		{
			// Unreadable files yield false with an error logged in ReadFromFile; readable ones
			// must still pass the reserve filter for the given mode.
			page = ReadFromFile(path);
			if (page == null)
			{
				return false;
			}
			if (!DockingHelper.NeedReserve(page, mode))
			{
				CyvaNix.Log.Logger.Error("工作区缓存：工作区不满足用户或系统要求被过滤");
				return false;
			}
			return true;
		}
	}
}
