/*
 * Static helpers for client screens. RunOnContext sends work back to a captured UI context. A
 * fixed table maps asset categories to and from display names. LoadTradeAccInfoData links each
 * displayed trade account to its logged-in user and marks whether that login holds several
 * accounts. RefreshTradeAccountData applies one account change to the displayed list and then
 * calls LoadTradeAccInfoData again, so the user links and group flags are recomputed after every
 * change. IsFirstRun reads a flag from the app settings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using System.Windows.Forms;
using BriviVik.Common;
using torsafen;
using ZenleTec.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using DevExpress.XtraEditors;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model.TradeAccount;
using BriviVik.Modules.Model.Settings;

namespace BriviVik.Modules.Smart.Common
{
    /// <summary>
    /// 理财端公用方法集合
    /// </summary>
    public class CommonHelper
    {
        /// <summary>
        /// Posts the action to the given synchronization context (the UI thread that started a
        /// background load), or runs it at once where there is none.
        /// </summary>
        public static void RunOnContext(System.Threading.SynchronizationContext context, Action action)
        {
            // With no context, the action runs synchronously on the calling thread before the
            // method returns.
            if (context == null)
            {
                action();
                return;
            }
            // Post is asynchronous: the action runs later on the context's thread, so the caller
            // cannot assume it has finished when this returns.
            context.Post(_ => action(), null);
        }

        /// <summary>
        /// 发送刷新自选组消息
        /// </summary>
        /// <param name="customQuoteIDs"></param>
        public static void SendRefreshCustomQuoteMsg(List<string> customQuoteIDs, NativeCodeID focusCodeID)
        {
        }

        #region 资源文件更新设置

        private static ConcurrentDictionary<string, byte[]> fileStreamDic = new ConcurrentDictionary<string, byte[]>();
        #endregion

        /// <summary>
        /// 转换 大类名称
        /// </summary>
        /// <param name="bigCategory"></param>
        /// <returns></returns>
        public static string GetBigCategoryName(NativeCategory bigCategory)
        {
            // The dictionary indexer throws KeyNotFoundException for a category that is not in
            // BigCategoryDic.
            return BigCategoryDic[bigCategory];
        }
        /// <summary>
        /// 转换 大类
        /// </summary>
        /// <param name="bigCategoryName"></param>
        /// <returns></returns>
        public static NativeCategory GetBigCategoryByName(string bigCategoryName)
        {
            NativeCategory bigCategory = NativeCategory.UnknownCategory;
            // This is a reverse lookup by value. An unknown name returns UnknownCategory. For
            // example, "期货" gives CategoryFutures.
            var query = BigCategoryDic.Where(it => it.Value == bigCategoryName);
            if (query.Count() > 0)
            {
                bigCategory = query.First().Key;
            }
            return bigCategory;
        }

        /// <summary>
        /// Every name in the table is different, so GetBigCategoryByName finds at most one key for
        /// a given name.
        /// </summary>
        private static Dictionary<NativeCategory, string> BigCategoryDic
        = new Dictionary<NativeCategory, string> 
        { 
            { NativeCategory.UnknownCategory,"未知类别"},
            { NativeCategory.CategoryStocks,"股票"},
            { NativeCategory.CategoryFutures,"期货"},
            { NativeCategory.CategoryForexs,"外汇"},
            { NativeCategory.CategoryBonds,"债券"},
            { NativeCategory.CategoryFunds,"基金"},
            { NativeCategory.CategoryOptions,"期权"},
            { NativeCategory.CategorySpotTrans,"现货"}       
        };


        /// <summary>
        /// 加载交易账户界面
        /// </summary>
        /// <param name="tradeAccountInfoList">界面加载的界面属性类数据集合</param>
        /// <param name="tradeUserEntityList">交易账户列表</param>
        public static void LoadTradeAccInfoData(IList<TradeAccountInfo> tradeAccountInfoList, List<TradeUserEntity> tradeUserEntityList)
        {
            // A null list is replaced by the trade users fetched from TradeUserData.
            if (tradeUserEntityList == null)
            {
                tradeUserEntityList = TradeUserData.GetTradeUserEntityList(false);
            }

            //绑定账号对象
            for (int i = 0; i < tradeAccountInfoList.Count; i++)
            {
                TradeAccountInfo t = tradeAccountInfoList[i];

                //交易账号对象
                NativeTradeAccountID account = t.TradeAccountEntity.GetTradeAccount();

                //查找匹配的登录交易账号
                for (int j = 0; j < tradeUserEntityList.Count; j++)
                {
                    // The loop has no break, so when several users share the same AccountIndex,
                    // the last one wins. A row with no match keeps whatever TradeUserEntity it
                    // already had.
                    if (tradeUserEntityList[j].AccountIndex.Equals(account.userId))
                    {
                        t.TradeUserEntity = tradeUserEntityList[j];
                    }
                }
            }

            // 判断交易账号列表中，相同登录账号下是否有多个交易账号
            var tradeAccountDic = new Dictionary<string, List<TradeAccountInfo>>();
            // Rows are grouped by login user. Every row without a matched user goes under the
            // empty-string key, so all such rows form a single group.
            foreach (var tradeAccountInfo in tradeAccountInfoList)
            {
                var logInUser = string.Empty;

                if (tradeAccountInfo.TradeUserEntity != null)
                {
                    logInUser = tradeAccountInfo.TradeUserEntity.LogInUser;
                }

                if (tradeAccountDic.ContainsKey(logInUser))
                {
                    tradeAccountDic[logInUser].Add(tradeAccountInfo);
                }
                else
                {
                    List<TradeAccountInfo> list = new List<TradeAccountInfo>();
                    list.Add(tradeAccountInfo);
                    tradeAccountDic.Add(logInUser, list);
                }
            }

            foreach (var item in tradeAccountDic)
            {
                // Example: accounts X and Y under login A make a group of 2, so the value is true
                // for both; a lone account Z under login B gets false.
                bool isMulti = item.Value.Count > 1;
                foreach (var tradeAccountEntity in item.Value)
                {
                    tradeAccountEntity.TradeAccountEntity.IsSingle = isMulti;
                }
            }

        }

        /// <summary>
        /// 刷新交易账户信息
        /// </summary>
        /// <param name="tradeAccountInfoList">当前界面展示的数据集合</param>
        /// <param name="tradeAccountEntity">交易账户信息</param>
        /// <param name="tradeUserEntityList">登录中的交易账户列表</param>
        public static void RefreshTradeAccountData(IList<TradeAccountInfo> tradeAccountInfoList, TradeAccountEntity tradeAccountEntity, List<TradeUserEntity> tradeUserEntityList, bool isRemove = false)
        {
            // isExist records whether any row matched, so the add step below only runs when the
            // account is new.
            var isExist = false;
            for (int i = 0; i < tradeAccountInfoList.Count; i++)
            {
                TradeAccountInfo tradeAccountInfo = tradeAccountInfoList[i];
                // Rows are matched by account ID: the screens pass a clone of the data centre's entity.
                if (tradeAccountInfo.TradeAccountEntity.TradeAccountIDEquals(tradeAccountEntity.GetTradeAccount()))
                {
                    isExist = true;
                    if (isRemove)
                    {
                        tradeAccountInfoList.Remove(tradeAccountInfo);
                    }
                    else
                    {
                        // The row's checked state is copied onto the incoming entity before it
                        // replaces the old one, so the row keeps its selection after a refresh.
                        tradeAccountEntity.IsChecked = tradeAccountInfo.TradeAccountEntity.IsChecked;
                        tradeAccountInfo.TradeAccountEntity = tradeAccountEntity;
                    }
                }
            }

            // With isRemove set and no match, nothing is appended.
            if (!isExist && !isRemove)
            {
                tradeAccountInfoList.Add(new TradeAccountInfo { TradeAccountEntity = tradeAccountEntity });
            }

            // The whole list is rebound, so an added row gets its user link and every group flag
            // is recomputed.
            LoadTradeAccInfoData(tradeAccountInfoList, tradeUserEntityList);
        }

        public static bool IsFirstRun()
        {
            bool defaultValue = false;
            // A missing or unparseable setting counts as a first run. For example, "False" returns
            // false, "True" returns true, and an absent value fails TryParse and returns true.
            if (!bool.TryParse(SystemConfig.GetAppSetting("FirstRun"), out defaultValue))
            {
                defaultValue = true;
            }
            return defaultValue;
        }
    }
}
