/*
 * Builds and queries in-memory lookup tables of function declarations for code insight, filled
 * from TacticService. CheckRefreshData fills three dictionaries: library and system declarations
 * by lowercase name, compiled user functions and formulas of the local author by lowercase name,
 * and user functions of each author keyed by author and lowercase name. ReadFuncDeclare merges
 * matches from all three. ReadMayOpenFuncDeclare takes the first match in that same priority
 * order. Both read the fields as they stand, so they return nothing until a refresh has run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Tactic;
using ZenleTec.Modules.Tactic.AvalonEdit;
using torsafen;
using CyvaNix.Log;


namespace ZenleTec.Modules.Tactic.Services
{
    /// <summary>
    /// 公式函数、自定义函数 相关的操作
    /// </summary>
    [Export(typeof(IFuncInsightService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class FuncInsightService: IFuncInsightService
    {
        #region 内部成员
         
        /// <summary>
        /// 刷新的标志位
        /// </summary>
        private bool m_isRefreshing = false;
        #endregion

        #region 构造函数

        public FuncInsightService()
        {
        }

        #endregion


        #region 公式教材、自定义函数的刷新 
        /// <summary>
        /// 刷新 函数列表
        /// </summary>
        public void CheckRefreshData()
        {
            // A call that arrives while a refresh is running returns at once instead of rebuilding
            // the tables a second time.
            if (m_isRefreshing)
            {
                return;
            }
            m_isRefreshing = true;
            // Any exception is logged and swallowed; the tables then keep the values they had
            // before.
            try
            {
                //增补本地云平台自定义函数+系统函数 重名.
                List<CNativeStrategy> lstFuncByCloud = new List<CNativeStrategy>();
                // The local author's list feeds both the library table and the user table below.
                TacticService.Instance.GetAllFunctions(TacticService.LocalAuthor, lstFuncByCloud);

                //读取教材刷新.
                if (dicTBFuncDeclare.Count == 0)
                {
                    //名字，无作者修饰，搜索时匹配.
                    Dictionary<string, List<TBFuncDeclare>> dicTBFuncDeclare = new Dictionary<string, List<TBFuncDeclare>>();


                    // The local variable shadows the field; the field is replaced only once the
                    // table is complete. This table is built only while the field is empty, so
                    // later refreshes leave it unchanged.
                    foreach (CNativeStrategy nativeStrategy in lstFuncByCloud)
                    {
                        // User functions and formulas are left out here and go to the user table
                        // instead.
                        NativeStrategyType nType = nativeStrategy.GetStrategyType();
                        if (nType == NativeStrategyType.EStrategyType_UserFunction || nType == NativeStrategyType.EStrategyType_UserFormula)
                        {
                             continue;
                        }

                        TBFuncDeclare tbFuncDeclare = new TBFuncDeclare(nativeStrategy, ETBDeclareMode.TBDeclareMode_User);
                        // A plain assignment, so a later entry with the same lowercase name
                        // replaces the earlier list; as a result, entries from this loop always
                        // sit at index 0.
                        dicTBFuncDeclare[tbFuncDeclare.FuncName.ToLower()] = new List<TBFuncDeclare>() { tbFuncDeclare };
                    }

                    //本地系统函数.
                    List<CNativeStrategyDeclare> systemFunc = TacticService.Instance.GetAllSystemFunc();
                    foreach (CNativeStrategyDeclare nativeStrategy in systemFunc)
                    {
                        TBFuncDeclare tbFuncDeclare = new TBFuncDeclare(nativeStrategy, TacticService.LocalAuthor, ETBDeclareMode.TBDeclareMode_System);
                        var lowName = tbFuncDeclare.FuncName.ToLower();
                        // System functions are appended to any list that already exists under the
                        // name, e.g. "ma" from the cloud and from the system gives a two-entry
                        // list.
                        if (!dicTBFuncDeclare.ContainsKey(lowName))
                        {
                            dicTBFuncDeclare.Add(lowName, new List<TBFuncDeclare>() { tbFuncDeclare });
                        }
                        else
                        {
                            dicTBFuncDeclare[lowName].Add(tbFuncDeclare);
                        }
                    }
                    // The finished table is assigned as one reference, so readers see either the
                    // old table or the new one.
                    this.dicTBFuncDeclare = dicTBFuncDeclare;
                }

                //读取用户refresh.
                {
                    // Unlike the library table, this one is rebuilt on every refresh, and only
                    // compiled user items are included.
                    Dictionary<string, TBFuncDeclare> dicUserFuncDeclare = new Dictionary<string, TBFuncDeclare>();
                    foreach (CNativeStrategy nativeStrategy in lstFuncByCloud)
                    {

                        NativeStrategyType nType = nativeStrategy.GetStrategyType();
                        if (nType != NativeStrategyType.EStrategyType_UserFunction && nType != NativeStrategyType.EStrategyType_UserFormula)
                        {
                            continue;
                        }
                        if (!nativeStrategy.IsCompiled())
                        {
                            continue;
                        }
                        TBFuncDeclare tbFuncDeclare = new TBFuncDeclare(nativeStrategy, ETBDeclareMode.TBDeclareMode_User);
                        // If two items lower-case to the same name, the later one wins.
                        dicUserFuncDeclare[tbFuncDeclare.FuncName.ToLower()] = tbFuncDeclare;
                    }
                    this.dicUserFuncDeclare = dicUserFuncDeclare;

                    //星云教材中的自定义函数.
                    List<string> lstThird = TacticService.Instance.GetAuthors();
                    // The comparer defines when two keys count as equal, both for the duplicate
                    // check and for lookups.
                    Dictionary<CNativeStrategyKey, TBFuncDeclare> dicTripletUserFuncDeclare = new Dictionary<CNativeStrategyKey, TBFuncDeclare>(new CNativeStrategyKeyComparer());
                    foreach (string author in lstThird)
                    {
                        List<CNativeStrategy> tmpFuncByCloud = new List<CNativeStrategy>();
                        TacticService.Instance.GetAllFunctions(author, tmpFuncByCloud);
                        foreach (CNativeStrategy nativeStrategy in tmpFuncByCloud)
                        {
                            CNativeStrategyKey tmpKey = nativeStrategy.GetKey();
                            // A key already taken by an earlier author or item is skipped, so the
                            // first one seen wins.
                            if (dicTripletUserFuncDeclare.ContainsKey(tmpKey))
                            {
                                continue;
                            }

                            NativeStrategyType nType = nativeStrategy.GetStrategyType();
                            if (nType != NativeStrategyType.EStrategyType_UserFunction && nType != NativeStrategyType.EStrategyType_UserFormula)
                            {
                                continue;
                            }

                            TBFuncDeclare tbFunDeclare = new TBFuncDeclare(nativeStrategy, ETBDeclareMode.TBDeclareMode_User);
                            // The name is lowered before the key is stored, so lookups must pass a
                            // lowercase name.
                            tmpKey.strName = tmpKey.strName.ToLower();
                            dicTripletUserFuncDeclare.Add(tmpKey, tbFunDeclare);

                        }
                    }
                    this.dicThirdUserFuncDeclare = dicTripletUserFuncDeclare;
                }
               
            }
            catch (Exception ex)
            {
                // Logged with the method name so that a failed refresh can be traced.
                Logger.Error("FuncInsightService.CheckRefreshData 发生异常:", ex);
            }
            finally
            {
                // The flag is reset in finally, so an exception cannot leave later refreshes
                // blocked.
                m_isRefreshing = false;
            }
        }
        #endregion

        #region 读取公式教材声明

        public List<TBFuncDeclare> ReadFuncDeclare(string lowName)
        {
            List<TBFuncDeclare> lstTBFunc = new List<TBFuncDeclare>();

            //写级联.
            string tmpLowName = lowName;
            // Only the part after the last dot is looked up, e.g. "x.ma" becomes "ma"; a name
            // without a dot is used as it is.
            string[] lstName = lowName.Split('.');
            if (lstName.Length > 0)
            {
                tmpLowName = lstName[lstName.Length - 1];
            }

            // Results are ordered: library and system entries, then the user entry, then one entry
            // per author in GetAuthors order.
            var dicFuncTypeOne = this.dicTBFuncDeclare;
            if (dicFuncTypeOne.ContainsKey(tmpLowName))
            {
                lstTBFunc.AddRange(dicFuncTypeOne[tmpLowName]);
            }

            var dicFuncTypeTwo = this.dicUserFuncDeclare;
            if (dicFuncTypeTwo.ContainsKey(tmpLowName))
            {
                lstTBFunc.Add(dicFuncTypeTwo[tmpLowName]);
            }

            var dicFuncTypeThree = this.dicThirdUserFuncDeclare;
            // A single key object is reused, and only its author changes between lookups.
            var lstAuthor = TacticService.Instance.GetAuthors();
            CNativeStrategyKey key = new CNativeStrategyKey() { strName = tmpLowName };
            foreach (string author in lstAuthor)
            {
                key.author = author;
                if (dicFuncTypeThree.ContainsKey(key))
                {
                    lstTBFunc.Add(dicFuncTypeThree[key]);
                }
            }

            return lstTBFunc;
        }
        #endregion

        #region 公式教材参照解析声明


        /// <summary>
        /// 写代码时候查参照的定义.
        /// </summary>
        public bool ReadMayOpenFuncDeclare(string lowName, string author, out TBFuncDeclare funcDeclare)
        {
            // Matches in the library table take priority, and only list[0] is used. If a name is
            // also a user function there, list[0] is the user-mode entry and the result is true.
            // If the name is only a system function, funcDeclare is set but the result is false.
            var dicFuncTypeOne = dicTBFuncDeclare;
            if (dicFuncTypeOne.ContainsKey(lowName))
            {
                var lstTBFunc = dicFuncTypeOne[lowName];
                funcDeclare = lstTBFunc[0];
                return funcDeclare.DeclareMode == ETBDeclareMode.TBDeclareMode_User;
            }

            // Checked only when the library table has no such name.
            var dicFuncTypeTwo = dicUserFuncDeclare;
            if (dicFuncTypeTwo.ContainsKey(lowName))
            {
                funcDeclare = dicFuncTypeTwo[lowName];
                return true;
            }

            //第三方应用的参照解析.
            if (TacticService.Instance.IsThirdStratety(author))
            {
                // Per-author lookups apply only when TacticService treats the author as
                // third-party.
                var dicFuncTypeThree = dicThirdUserFuncDeclare;
                CNativeStrategyKey key = new CNativeStrategyKey() { author = author, strName = lowName };
                if (dicFuncTypeThree.ContainsKey(key))
                {
                    funcDeclare = dicFuncTypeThree[key];
                    return true;
                }
            }

            // The out value is null on every path that returns false, except the library-table
            // case above.
            funcDeclare = null;
            return false;
        }

        /// <summary>
        /// 公式教材--缓存数据
        /// 如果读取出来 处理错误，或者输入公式发生变化  需要重新刷新当前雷内所有的公式数据
        /// </summary>
        Dictionary<string, List<TBFuncDeclare>> dicTBFuncDeclare = new Dictionary<string, List<TBFuncDeclare>>();

        /// <summary>
        /// 用户定义的公式、函数等
        /// </summary>
        Dictionary<string, TBFuncDeclare> dicUserFuncDeclare = new Dictionary<string, TBFuncDeclare>();

        /// <summary>
        /// 星云教材中 自定义函数 的参照.
        /// </summary>
        Dictionary<CNativeStrategyKey, TBFuncDeclare> dicThirdUserFuncDeclare = new Dictionary<CNativeStrategyKey, TBFuncDeclare>(new CNativeStrategyKeyComparer());

        #endregion
    }
}
