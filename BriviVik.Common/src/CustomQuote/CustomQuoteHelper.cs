using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Mvvm;
using BriviVik.Modules.Model;
using torsafen;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Common.CustomQuote
{
    /// <summary>
    /// 自定义行情(自选)的读取、保存与增删. 数据在 SysGlobals.CustomQuoteList,
    /// 用户文件为 SystemConfig.CustomQuoteFile, 没有时取默认文件 SystemConfig.DefCustomQuoteFile.
    /// 改动先记下, 由定时器写盘; Stop 停定时器并写下未存的改动.
    /// </summary>
    public static class CustomQuoteHelper
    {
        private static readonly object syncObj = new object();

        private static bool isDirty;

        private static System.Threading.Timer saveTimer;

        /// <summary>
        /// 主窗体加载时: 读入自定义行情并开始定时保存
        /// </summary>
        public static void Init()
        {
            LoadCustomQuote(true);
            if (saveTimer == null)
            {
                saveTimer = new System.Threading.Timer(x => SaveIfDirty(), null, 5000, 5000);
            }
        }

        /// <summary>
        /// 读入自定义行情; force 为 false 时已读入则不再读
        /// </summary>
        public static void LoadCustomQuote(bool force)
        {
            lock (syncObj)
            {
                if (!force && SysGlobals.CustomQuoteList != null)
                {
                    return;
                }
                string file = File.Exists(SystemConfig.CustomQuoteFile) ? SystemConfig.CustomQuoteFile : SystemConfig.DefCustomQuoteFile;
                SysGlobals.CustomQuoteList = Serializer.XmlDeserializerFromFile<CustomQuoteCollection>(file) ?? new CustomQuoteCollection();
                isDirty = false;
            }
        }

        /// <summary>
        /// 用到自定义行情前确认已读入
        /// </summary>
        public static void CheckCustomQuote()
        {
            LoadCustomQuote(false);
        }

        /// <summary>
        /// 记下改动, 由定时器保存; immediately 为 true 时立即保存
        /// </summary>
        public static void SaveCustomQuote(bool immediately = false)
        {
            isDirty = true;
            if (immediately)
            {
                SaveIfDirty();
            }
        }

        /// <summary>
        /// 不论有无改动, 立即保存
        /// </summary>
        public static void ForceSaveCustomQuote()
        {
            SaveCustomQuote(true);
        }

        /// <summary>
        /// 停止定时保存, 并写下未存的改动
        /// </summary>
        public static void Stop()
        {
            saveTimer?.Dispose();
            saveTimer = null;
            SaveIfDirty();
        }

        private static void SaveIfDirty()
        {
            lock (syncObj)
            {
                if (!isDirty || SysGlobals.CustomQuoteList == null)
                {
                    return;
                }
                try
                {
                    Serializer.XmlSerializerToFile(SysGlobals.CustomQuoteList, SystemConfig.CustomQuoteFile);
                    isDirty = false;
                }
                catch (Exception ex)
                {
                    Logger.Error("CustomQuoteHelper.Save", ex);
                }
            }
        }

        /// <summary>
        /// 通知界面刷新自定义行情; 给出 item 时只刷新该板块, focusCodeID 为要定位的合约
        /// </summary>
        public static void RefreshCustomQuote(CustomQuoteItem item = null, NativeCodeID focusCodeID = default(NativeCodeID))
        {
            Messenger.Default.Send(new CustomQuoteMessage { CustomQuoteID = item?.ID, FocusCodeID = focusCodeID }, MessageIDs.RefreshCustomQuote);
        }

        private static CustomQuoteItem FindCustomQuoteItem(string customQuoteId)
        {
            return SysGlobals.CustomQuoteList?.SelectMany(x => x.CustomQuoteItems).FirstOrDefault(x => x.ID == customQuoteId);
        }

        /// <summary>
        /// 板块的合约; 无此板块时为空表
        /// </summary>
        public static List<NativeCodeID> GetCustomQuoteCodeList(string customQuoteId)
        {
            CheckCustomQuote();
            var item = FindCustomQuoteItem(customQuoteId);
            return item?.CodeList == null ? new List<NativeCodeID>() : item.CodeList.ToList();
        }

        /// <summary>
        /// 合约加入板块: isReplace 为 true 时先清空板块, 已在板块中的合约不重复加入.
        /// isSaveNow 为 true 时立即保存, isRefresh 为 true 时通知界面并定位 focusCodeID
        /// </summary>
        public static void AddToCustomQuoteGroup(string customQuoteId, List<NativeCodeID> codeIds, bool isReplace = false, bool isSaveNow = false, bool isRefresh = true, NativeCodeID focusCodeID = default(NativeCodeID))
        {
            CheckCustomQuote();
            var item = FindCustomQuoteItem(customQuoteId);
            if (item == null || codeIds == null)
            {
                return;
            }
            if (item.CodeList == null)
            {
                item.CodeList = new List<NativeCodeID>();
            }
            if (isReplace)
            {
                item.CodeList.Clear();
            }
            foreach (var codeId in codeIds)
            {
                if (!item.CodeList.Contains(codeId))
                {
                    item.CodeList.Add(codeId);
                }
            }
            SaveCustomQuote(isSaveNow);
            if (isRefresh)
            {
                RefreshCustomQuote(item, focusCodeID);
            }
        }

        /// <summary>
        /// 从板块中删除合约
        /// </summary>
        public static void DeleteCustomQuoteGroup(string customQuoteId, List<NativeCodeID> codeIds)
        {
            var item = FindCustomQuoteItem(customQuoteId);
            if (item?.CodeList == null || codeIds == null)
            {
                return;
            }
            item.CodeList.RemoveAll(codeIds.Contains);
            SaveCustomQuote();
            RefreshCustomQuote(item);
        }

        /// <summary>
        /// "添加到自定义行情"菜单所列的分组: 去掉 excludeIDList 中的板块后仍有板块的分组
        /// </summary>
        public static List<CustomQuoteGroup> GetMenuCustomQuoteGroupList(List<string> excludeIDList)
        {
            CheckCustomQuote();
            return SysGlobals.CustomQuoteList
                .Where(g => g.CustomQuoteItems.Any(x => excludeIDList == null || !excludeIDList.Contains(x.ID)))
                .ToList();
        }

        /// <summary>
        /// 全部分组的板块
        /// </summary>
        public static List<CustomQuoteItem> GetMenuCustomQuoteList()
        {
            CheckCustomQuote();
            return SysGlobals.CustomQuoteList.SelectMany(x => x.CustomQuoteItems).ToList();
        }

        /// <summary>
        /// 在菜单项下按分组列出板块, 点击板块时调用 addToCustomQuote
        /// </summary>
        public static void LoadCustomQuoteMenuItem(ToolStripMenuItem menuItem, Action<CustomQuoteItem> addToCustomQuote)
        {
            menuItem.DropDownItems.Clear();
            foreach (var group in GetMenuCustomQuoteGroupList(null))
            {
                var groupItem = new ToolStripMenuItem(group.Name);
                foreach (var item in group.CustomQuoteItems)
                {
                    var quoteItem = item;
                    groupItem.DropDownItems.Add(quoteItem.Title, null, (s, e) => addToCustomQuote(quoteItem));
                }
                menuItem.DropDownItems.Add(groupItem);
            }
            menuItem.Visible = menuItem.DropDownItems.Count > 0;
        }
    }
}
