/*
 * Wraps one CNativeCompile proxy behind a static instance and exposes the strategy system's
 * functions, formulas, groups, passwords, order-line and trade-rule operations. Most methods
 * forward their arguments to the proxy and turn the returned NativeError into a string through
 * ErrorMsg.GetFormatErrorMsg. The import and signed-file methods instead return the error note
 * directly, or an empty string on success. Init records a successful native initialization so
 * later calls skip it, and Close and Dispose release the proxy once. A few methods reshape data:
 * editor completion flattens nested variable declarations into dotted names, keyword search maps
 * four flags onto native enums, and the group-member lookups fan out over a parallel loop into a
 * locked dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using torsafen;
using CyvaNix;
using ZenleTec.Services.Authen;
using ZenleTec.Services.Model.NativeSpi;
using BriviVik.Modules.Entities;
using System.Threading.Tasks;
using System.Collections.Concurrent;
namespace ZenleTec.Services.Tactic
{
    /// <summary>
    /// 策略系统的服务
    /// </summary>
    public class TacticService : IDisposable
    {
        #region Structs
        /// <summary>
        /// 策略的VarDecalre的信息，用于公式编辑器代码补完
        /// </summary>
        public class TBVarDeclareInfo
        {
            /// <summary>
            /// Declared type of the variable, copied from NativeVarDeclareInfo.varType.
            /// </summary>
            public string TName { get; set; }
            /// <summary>
            /// Full name of the variable. For a member it carries its parent names joined by dots,
            /// such as "a.b", as built in GetAllVarsFromInfos.
            /// </summary>
            public string Name { get; set; }
            public string Notes { get; set; }
            /// <summary>
            /// Row and Col come from the declaration's varPosition cursor row and column.
            /// </summary>
            public int Row { get; set; }
            public int Col { get; set; }
        }

        /// <summary>
        /// Pairs one top-level variable name with the member function declarations reported for it.
        /// </summary>
        public class TBMemberFuncDeclares
        {
            public string Pre { get; set; }
            /// <summary>
            /// Starts as an empty list, so GetMemberFuncDeclaresFromInfos can AddRange into it
            /// right after construction.
            /// </summary>
            public List<CNativeStrategyDeclare> MemberFuncDeclareList { get; set; } = new List<CNativeStrategyDeclare>();
        }
        #endregion

        #region Singleton
        /// <summary>
        /// Created in the static initializer, so the proxy exists before any caller reads Instance.
        /// The public constructor still lets other code build separate instances, each owning its
        /// own proxy.
        /// </summary>
        private static TacticService m_Instance = new TacticService();
        /// <summary>
        /// 公式系统的实例
        /// </summary>
        public static TacticService Instance
        {
            get { return m_Instance; }
        }
        #endregion

        #region Fields
        /// <summary>
        /// Set by Close so that a second Close or Dispose does not dispose the proxy again.
        /// </summary>
        private bool m_isDisposed = false;
        /// <summary>
        /// Set true only when native Init reports success, so a failed Init can be tried again.
        /// </summary>
        private bool inited = false;
        /// <summary>
        /// Every operation of this service goes through this one proxy object. Close disposes it.
        /// </summary>
        private CNativeCompile m_TacticNativeProxy = new CNativeCompile();

        public static string LocalAuthor { get { return string.Empty; } }
        #endregion


        /// <summary>
        /// The body is empty. The proxy comes from the field initializer above.
        /// </summary>
        public TacticService()
        {

        }

        /// <summary>
        /// 关闭公式系统，用于处理资源释放的问题
        /// </summary>
        public void Close()
        {
            // This guard makes Close idempotent. The flag is set before the proxy is disposed, so
            // even if that call throws, later calls return early.
            if (m_isDisposed) { return; }
            m_isDisposed = true;
            m_TacticNativeProxy.Dispose();
        }

        /// <summary>
        /// Calls the proxy's Init at most once successfully. After a success, later calls log and
        /// return a newly constructed NativeError without calling the proxy or touching
        /// updateAuthors. After a failure the flag stays false, and the next call retries the
        /// native initialization.
        /// </summary>
        public NativeError Init(string sdkPath, string userPath, string userName, ref List<string> updateAuthors)
        {
            if (inited)
            {
                CyvaNix.Log.Logger.Info("公式系统：已初始化过，无需再次执行");
                return new NativeError();
            }
            var err = m_TacticNativeProxy.Init(sdkPath, userPath, userName, ref updateAuthors);
            inited = err.Succcess;
            return err;
        }

        public NativeError SetSeriesVarMaxLength(bool isSet, ulong uMaxLength)
        {
            // Pure pass-through: the raw NativeError is returned rather than a formatted message.
            return m_TacticNativeProxy.SetSeriesVarMaxLength(isSet, uMaxLength);
        }

        #region 获取原生的代码
        /// <summary>
        /// 获取作者的本地策略
        /// </summary>
        /// <param name="author"></param>
        /// <param name="lsFuncs"></param>
        public void GetAllFunctions(string author, List<CNativeStrategy> lsFuncs)
        {
            // Fills the caller's lsFuncs in place. Nothing is returned, and no error is surfaced.
            m_TacticNativeProxy.GetAllFunctions(author, lsFuncs);
        }

        public void GetAllFormulas(string author, List<CNativeStrategy> lsFormulas)
        {
            // Same pattern as GetAllFunctions, but for formulas. The passed list receives the
            // results.
            m_TacticNativeProxy.GetAllFormulas(author, lsFormulas);
        }

        /// <summary>
        /// 公式编辑区：获取用户声明的变量；及公式函数与用户作者的函数声明
        /// </summary>
        /// <param name="content"></param>
        public string GetUserDeclareVarsName(string author, string content, List<TBVarDeclareInfo> lsVars, List<TBMemberFuncDeclares> lsMemberFuncDeclares, List<CNativeStrategyDeclare> lsDeclares, int nRow, int nCol)
        {
            // Collects the raw declarations from the proxy. After the call they are flattened into
            // lsVars and lsMemberFuncDeclares. lsDeclares is filled by the proxy itself.
            List<NativeVarDeclareInfo> infos = new List<NativeVarDeclareInfo>();
            // nRow and nCol are packed into the cursor position handed to both native overloads.
            CursorPos pos = new CursorPos() { nCursorRow = nRow, nCursorColumn = nCol };
            string msg = string.Empty;
            // Null or empty content selects the overload that takes no content argument. Otherwise
            // the given text is passed to the native call.
            if (string.IsNullOrEmpty(content))
            {
                msg = ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.GetUserDeclareVarsNameAndFunctions(author, infos, lsDeclares, pos));
            }
            else
            {
                msg = ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.GetUserDeclareVarsNameAndFunctions(author, content, infos, lsDeclares, pos));
            }

            // Both conversions run even if the native call reported an error, using whatever
            // entries it put into infos. Top-level variables start with an empty prefix.
            GetAllVarsFromInfos(string.Empty, infos, lsVars);
            GetMemberFuncDeclaresFromInfos(infos, lsMemberFuncDeclares);
            // Only the formatted native message is returned. The output lists are filled as side
            // effects.
            return msg;
        }

        /// <summary>
        /// Flattens a declaration tree depth-first. A node with members is always added, even with
        /// an empty varName, and its children are then visited with the prefix strPre + varName +
        /// ".". A leaf is added only when its varName is non-empty. Example: info "k" with members
        /// "o" and "c" yields "k", "k.o", "k.c" in that order. A member "x" nested under "o" would
        /// add "k.o.x" right after "k.o".
        /// </summary>
        private void GetAllVarsFromInfos(string strPre, List<NativeVarDeclareInfo> lsInfos, List<TBVarDeclareInfo> lsVars)
        {
            foreach (var info in lsInfos)
            {
                // A node counts as a container only when memArray has entries. Null and empty
                // arrays both fall through to the leaf branch.
                if (info.memArray != null && info.memArray.Count > 0)
                {
                    lsVars.Add(new TBVarDeclareInfo() { TName = info.varType, Name = strPre + info.varName, Notes = info.varNotes, Row = info.varPosition.nCursorRow, Col = info.varPosition.nCursorColumn });
                    GetAllVarsFromInfos(strPre + info.varName + ".", info.memArray, lsVars);
                }
                else if (!string.IsNullOrEmpty(info.varName))
                {
                    lsVars.Add(new TBVarDeclareInfo() { TName = info.varType, Name = strPre + info.varName, Notes = info.varNotes, Row = info.varPosition.nCursorRow, Col = info.varPosition.nCursorColumn });
                }
            }
        }

        /// <summary>
        /// Scans only the top level of the tree, so member functions of nested members are not
        /// collected. Pre holds the bare varName with no prefix. Entries whose memFuncsArray is
        /// null or empty produce nothing.
        /// </summary>
        private void GetMemberFuncDeclaresFromInfos(List<NativeVarDeclareInfo> lsInfos, List<TBMemberFuncDeclares> lsMemberFuncDeclares)
        {
            foreach (var info in lsInfos)
            {
                if (info.memFuncsArray != null && info.memFuncsArray.Count > 0)
                {
                    var pre = new TBMemberFuncDeclares() { Pre = info.varName };
                    pre.MemberFuncDeclareList.AddRange(info.memFuncsArray);
                    lsMemberFuncDeclares.Add(pre);
                }
            }
        }

        /// <summary>
        /// 公式编辑区：获取所有的系统函数
        /// </summary>
        public List<CNativeStrategyDeclare> GetAllSystemFunc()
        {
            // A new list is built on each call and filled by the proxy, so every caller gets its
            // own list.
            List<CNativeStrategyDeclare> arrayfunc = new List<CNativeStrategyDeclare>();
            m_TacticNativeProxy.GetAllSystemFunctions(arrayfunc);
            return arrayfunc;
        }

        /// <summary>
        /// 公式编辑区：获取所有的系统函数及详细说明
        /// </summary>
        public Dictionary<string, string> GetAllSystemFuncAndDeclare()
        {
            // Keyed by function name. Because the indexer overwrites, a later declaration with the
            // same name replaces the earlier commentary, and a null strName would make the indexer
            // throw ArgumentNullException.
            Dictionary<string, string> mapFuncDeclares = new Dictionary<string, string>();
            foreach (CNativeStrategyDeclare func in GetAllSystemFunc())
                mapFuncDeclares[func.strName] = func.strCommentary;
            return mapFuncDeclares;
        }

        public void GetReferenceFunctions(CNativeStrategyKey key, ref List<CNativeStrategyKey> listFunctionID)
        {
            // The list is passed by ref, so the proxy can fill it or assign a different list to
            // the caller's variable.
            m_TacticNativeProxy.GetReferenceFunctions(key, ref listFunctionID);
        }

        public void GetAffectFormulas(CNativeStrategyKey key, ref List<CNativeStrategyKey> listFormulaID)
        {
            // Same by-ref pattern as GetReferenceFunctions, asking for formulas tied to key.
            m_TacticNativeProxy.GetAffectFormulas(key, ref listFormulaID);
        }

        /// <summary>
        /// 获取代码的内容
        /// </summary>
        /// <param name="key">代码的ID</param>
        /// <returns>返回源代码</returns>
        public string GetContent(CNativeStrategyKey key)
        {
            return m_TacticNativeProxy.GetContent(key);
        }

        /// <summary>
        /// 全文查询
        /// </summary>
        /// <param name="keyWord">字符串</param>
        /// <param name="queryResults">查询结果</param>
        /// <returns>操作结果</returns>
        public string QueryKeyWordAllFiles(string keyWord, List<NativeQueryResult> queryResults, bool bUserFunc, bool bUserFormula, bool bAllWord, bool bDiffCase)
        {
            // Search space comes from the two scope flags. Both true gives EAll_File, only
            // bUserFunc gives EFunction_File, only bUserFormula gives EFormula_File, and neither
            // gives ENone_File. The initial value is always overwritten below.
            NativeQuerySpaceType spaceType = NativeQuerySpaceType.ENone_File;
            if (bUserFunc)
            {
                spaceType = bUserFormula ? NativeQuerySpaceType.EAll_File : NativeQuerySpaceType.EFunction_File;
            }
            else
            {
                spaceType = bUserFormula ? NativeQuerySpaceType.EFormula_File : NativeQuerySpaceType.ENone_File;
            }

            // Match flag: bAllWord with bDiffCase gives EQuery_Whole, bAllWord alone gives
            // EQuery_WholeIcase, bDiffCase alone gives EQuery_Nomal, and neither gives
            // EQuery_Icase. A false bDiffCase therefore always selects a case-insensitive variant.
            NativeQueryFlagType flag = NativeQueryFlagType.EQuery_Nomal;
            if (bAllWord)
            {
                flag = bDiffCase ? NativeQueryFlagType.EQuery_Whole : NativeQueryFlagType.EQuery_WholeIcase;
            }
            else
            {
                flag = bDiffCase ? NativeQueryFlagType.EQuery_Nomal : NativeQueryFlagType.EQuery_Icase;
            }
            // Hits are added to queryResults. The returned string is only the formatted native
            // error.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.QueryKeyWordAllFiles(keyWord, spaceType, flag, queryResults));
        }

        /// <summary>
        /// 新建语具代码
        /// </summary>
        /// <param name="strCode">代码内容</param>
        /// <param name="strName">名称</param>
        /// <param name="strRemark">备注</param>
        /// <param name="eReturnType">返回值类型</param>
        /// <param name="key">返回值type of CNativeStrategyKey</param>
        /// <returns>通用的操作返回值结构：TOperationRet的JSON字符串</returns>
        public string NewFunction(string strCode, string strName, string strRemark, NativeTBLReturnType eReturnType, ref CNativeStrategyKey key)
        {
            // key is passed by ref so the proxy can write the new strategy's key back to the
            // caller.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.NewFunction(strCode, strName, strRemark, eReturnType, ref key));
        }

        /// <summary>
        /// 在已有策略的基础上新建语具代码
        /// </summary>
        /// <param name="strCode">代码内容</param>
        /// <param name="strName">名称</param>
        /// <param name="key">新建的返回值</param>
        /// <param name="srckey">已有策略ID</param>
        public string NewFunctionFromAnother(string strCode, string strName, ref CNativeStrategyKey key, CNativeStrategyKey srckey)
        {
            // Like NewFunction, but no remark or return type is given, and srckey follows the ref
            // key in the native argument list.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.NewFunctionFromAnother(strCode, strName, ref key, srckey));
        }

        /// <summary>
        /// 新建公式代码
        /// </summary>
        /// <param name="strCode">代码内容</param>
        /// <param name="strName">名称</param>
        /// <param name="strRemark">备注</param>
        /// <param name="isShowMain">是否显示主图信息</param>
        /// <param name="key">返回代码值type of TacticKey</param>
        /// <returns>通用的操作返回值结构：TOperationRet的JSON字符串</returns>
        public string NewFormula(string strCode, string strName, string strRemark, bool isShowMain, ref CNativeStrategyKey key)
        {
            // isShowMain is forwarded unchanged. The new key comes back through ref key.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.NewFormula(strCode, strName, strRemark, isShowMain, ref key));
        }

        /// <summary>
        /// 在已有策略的基础上新建公式代码
        /// </summary>
        /// <param name="strCode">代码内容</param>
        /// <param name="strName">名称</param>
        /// <param name="key">新建的返回值</param>
        /// <param name="srckey">已有策略ID</param>
        public string NewFormulaFromAnother(string strCode, string strName, ref CNativeStrategyKey key, CNativeStrategyKey srckey)
        {
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.NewFormulaFromAnother(strCode, strName, ref key, srckey));
        }

        /// <summary>
        /// 获取代码的属性值
        /// </summary>
        /// <param name="key">代码的ID</param>
        /// <returns>返回代码对象</returns>
        public CNativeStrategy GetTactic(CNativeStrategyKey key)
        {
            // Returns whatever strategy object the proxy's GetStrategy yields for key, with no
            // error message.
            return m_TacticNativeProxy.GetStrategy(key);
        }

        /// <summary>
        /// 获取指定author的动态dll的搜索目录
        /// </summary>
        /// <param name="dllDirPath">返回的搜索目录路径</param>
        public string GetAuthorDllDirPath(string author, ref string dllDirPath)
        {
            // Wraps the proxy's GetFormDllPath. The path comes back through ref dllDirPath, and
            // the method's own result is the formatted error.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.GetFormDllPath(author, ref dllDirPath));
        }

        /// <summary>
        /// 检查公式代码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="author"></param>
        /// <param name="bRecompile"></param>
        /// <returns></returns>
        public string CheckLoadTacticErrMsg(string code, string author, out bool bRecompile)
        {
            // The native argument order is author then code, the reverse of this method's
            // parameters.
            var err = m_TacticNativeProxy.CheckLegalForm(author, code);
            // bRecompile is true only when the error number, read as an int, equals -1. Any other
            // value, success included, sets it false. The message is formatted either way.
            bRecompile = (int)err.no == -1;
            return ErrorMsg.GetFormatErrorMsg(err);
        }

        /// <summary>
        /// 删除指定策略
        /// </summary>
        /// <param name="key">指定策略</param>
        public string DeleteFunction(CNativeStrategyKey key, List<CNativeStrategyKey> affects, bool isLast = true)
        {
            // affects and isLast go straight through. isLast defaults to true when the caller
            // omits it.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.DeleteFunction(key, affects, isLast));
        }

        public string DeleteFormula(CNativeStrategyKey key, bool isLast = true)
        {
            // Same as DeleteFunction but without an affects list.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.DeleteFormula(key, isLast));
        }

        /// <summary>
        /// 保存指出的策略内容
        /// </summary>
        /// <param name="key">策略</param>
        /// <param name="strContent">策略内容</param>
        public string SaveTactic(CNativeStrategyKey key, string strContent)
        {
            // Stores strContent as the strategy's source through the proxy's SaveStrategy.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.SaveStrategy(key, strContent));
        }

        /// <summary>
        /// 修改函数策略的返回值
        /// </summary>
        /// <param name="key">策略ID</param>
        /// <param name="eReturnType">返回值</param>
        public string ChangeFunctionReturnType(CNativeStrategyKey key, NativeTBLReturnType eReturnType)
        {
            // eReturnType is forwarded unchanged to the native call.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChangeFunctionReturnType(key, eReturnType));
        }

        /// <summary>
        /// 保存修改策略的名称和备注
        /// </summary>
        /// <param name="key">策略</param>
        /// <param name="strName">名称</param>
        /// <param name="strRemark">备注</param>
        public string ChangeStrategyNameAndRemark(CNativeStrategyKey key, string strName, string strRemark)
        {
            // Name and remark are changed together in one native call.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChangeStrategyNameAndRemark(key, strName, strRemark));
        }

        /// <summary>
        /// 保存策略显示主图的属性
        /// </summary>
        /// <param name="key">策略</param>
        /// <param name="isShowMain">主图状态</param>
        public string SaveTacticShowModel(CNativeStrategyKey key, bool isShowMain)
        {
            // Maps to the proxy's ChangeFormulaShowMode.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChangeFormulaShowMode(key, isShowMain));
        }

        /// <summary>
        /// 保存策略静态刻度的属性
        /// </summary>
        /// <param name="key">策略</param>
        /// <param name="absScale">刻度状态</param>
        public string SaveTacticScaleModel(CNativeStrategyKey key, bool absScale)
        {
            // Maps to ChangeFormulaScaleMode, with absScale passed unchanged.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChangeFormulaScaleMode(key, absScale));
        }

        /// <summary>
        /// 修改公式策略的绘图
        /// </summary>
        /// <param name="key">策略ID</param>
        /// <param name="plots">绘图设置</param>
        /// <returns></returns>
        public string UpdatePlotSetting(CNativeStrategyKey key, List<NativePlotSetting> plots)
        {
            // ToArray copies the list into a new array for the native call. A null plots list
            // throws NullReferenceException before the proxy is reached.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.UpdatePlotSetting(key, plots.ToArray()));
        }

        /// <summary>
        /// 修改公式策略的信号
        /// </summary>
        /// <param name="key">策略ID</param>
        /// <param name="signals">信号设置</param>
        /// <returns></returns>
        public string UpdateSignalSetting(CNativeStrategyKey key, List<NativeSignalSetting> signals)
        {
            // Same list-to-array conversion as UpdatePlotSetting, for signal settings.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.UpdateSignalSetting(key, signals.ToArray()));
        }

        /// <summary>
        /// 修改公式策略的交易线
        /// </summary>
        /// <param name="key">策略ID</param>
        /// <param name="setting">交易线设置</param>
        /// <returns></returns>
        public string UpdateTradeLineSetting(CNativeStrategyKey key, NativeTradeLineSetting setting)
        {
            // The single setting object is passed as is, with no array conversion.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.UpdateTradeLineSetting(key, setting));
        }

        /// <summary>
        /// 修改公式参数
        /// </summary>
        /// <param name="key">策略ID</param>
        /// <param name="setting">参数设置</param>
        /// <returns></returns>
        public string UpdateFormulaParameters(CNativeStrategyKey key, List<NativeStrategyParam> setting)
        {
            // Parameters are copied into an array by ToArray before the native call.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.UpdateFormulaParameters(key, setting.ToArray()));
        }

        /// <summary>
        /// 编译代码
        /// </summary>
        /// <param name="key">代码的ID</param>
        /// <param name="spi">编译的回调</param>
        /// <param name="affects">将引用自己的代码一并编译</param>
        /// <returns>是否编译成功，并将编译结果回调到界面上面</returns>
        public string CompileFunctionWithAffected(CNativeStrategyKey key, CNativeCompilerSpi spi, List<CNativeStrategyKey> affects)
        {
            // spi and affects are handed to the proxy untouched. The formatted result of the whole
            // compile is returned.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CompileFunctionWithAffected(key, spi, affects));
        }

        public string CompileFormula(CNativeStrategyKey key, CNativeCompilerSpi spi)
        {
            // Formula compile takes no affects list, only the key and callback object.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CompileFormula(key, spi));
        }

        /// <summary>
        /// 编译指定列表语句
        /// </summary>
        /// <param name="keys">语句的ID列表</param>
        /// <param name="spi">编译的回调</param>
        /// <param name="affects">受影响的语句一起编译</param>
        public string CompileFunctionInBatch(string author, List<CNativeStrategyKey> keys, torsafen.CNativeCompilerSpi spi, List<CNativeStrategyKey> affects)
        {
            // author, keys, spi and affects go straight to the native batch compile.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CompileFunctionInBatch(author, keys, spi, affects));
        }

        public string CompileFormulaInBatch(string author, List<CNativeStrategyKey> keys, torsafen.CNativeCompilerSpi spi)
        {
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CompileFormulaInBatch(author, keys, spi));
        }

        /// <summary>
        /// 编译所有语句
        /// </summary>
        /// <param name="spi">编译的回调</param>
        public string CompileAllFunctions(CompilerTacticsSpi spi, string author = "")
        {
            // The proxy takes author first, the reverse of this method's parameters. The default
            // author value is passed on as is.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CompileAllFunction(author, spi));
        }

        public string CompileAllFormulas(CompilerTacticsSpi spi, string author = "")
        {
            // Same forwarding as CompileAllFunctions, calling the formula variant.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CompileAllFormula(author, spi));
        }

        /// <summary>
        /// 获取有策略存在的作者
        /// </summary>
        /// <returns>返回作者名称的列表</returns>
        public List<string> GetAuthors()
        {
            return m_TacticNativeProxy.GetAuthors();
        }

        /// <summary>
        /// 读取语具文件，获取语具
        /// </summary>
        /// <param name="strFile">语具文件</param>
        /// <param name="lsFuncs">返回的语具列表</param>
        /// <param name="lsFormulas">返回的公式列表</param>
        /// <param name="mapFunctionRelations">返回的引用关系字典</param>
        public string ReadTacticsFile(string strFile, List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas, Dictionary<string, List<string>> mapFunctionRelations)
        {
            // Parsed strategies and their relations are written into the three caller-owned
            // collections.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ReadStrategyFromImportFile(strFile, lsFuncs, lsFormulas, mapFunctionRelations));
        }

        /// <summary>
        /// 导入策略
        /// </summary>
        /// <param name="strFile">导入文件</param>
        /// <param name="lsFuncs">需要导入的语具</param>
        /// <param name="lsFormulas">需要导入的公式</param>
        /// <param name="mapFunctionRelations">需要导入的引用关系</param>
        public string ImportTactics(string strFile, List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas, Dictionary<string, List<string>> mapFunctionRelations)
        {
            // Argument order differs from the signature: the proxy takes the collections first and
            // strFile last.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ImportStrategy(lsFuncs, lsFormulas, mapFunctionRelations, strFile));
        }

        /// <summary>
        /// 导出策略
        /// </summary>
        /// <param name="array_function">需要导出的语具</param>
        /// <param name="array_formula">需要导出的公式</param>
        /// <param name="exportPath">导出文件</param>
        public string ExportTactics(List<CNativeStrategyKey> array_function, List<CNativeStrategyKey> array_formula, string exportPath, bool bHideCode)
        {
            // bHideCode true selects EOption_NoContent, and false selects EOption_None.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ExportStrategyToFile(array_function, array_formula, exportPath, bHideCode ? NativeOptionExportType.EOption_NoContent : NativeOptionExportType.EOption_None));
        }

        /// <summary>
        /// 导出不含脚本的公式
        /// </summary>
        /// <param name="array_function"></param>
        /// <param name="array_formula"></param>
        /// <param name="exportPath"></param>
        /// <returns></returns>
        public string ExportFormulasWithoutContent(List<CNativeStrategyKey> array_function, List<CNativeStrategyKey> array_formula, string exportPath)
        {
            // Uses EOption_Invisible, an option distinct from either one ExportTactics can pick.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ExportStrategyToFile(array_function, array_formula, exportPath, NativeOptionExportType.EOption_Invisible));
        }
        #endregion

        #region Group的操作及访问
        public string GetDefaultGroup(bool isFunc)
        {
            // The proxy's string is returned without going through ErrorMsg.
            return m_TacticNativeProxy.GetDefaultGroup(isFunc);
        }

        /// <summary>
        /// 获取非空的分组名称
        /// </summary>
        /// <returns></returns>
        public List<CNativeGroup> GetGroups(string author, bool isFunc)
        {
            // Returns the proxy's list directly.
            return m_TacticNativeProxy.GetGroups(author, isFunc);
        }

        public List<CNativeStrategyKey> GetGroupMemberIDs(string author, string group, bool isFunc)
        {
            // author, group and isFunc are forwarded in the same order to the proxy.
            return m_TacticNativeProxy.GetGroupMemberIDs(author, group, isFunc);
        }

        /// <summary>
        /// 新建分组
        /// </summary>
        /// <param name="group">分组名称</param>
        /// <param name="remark">备注</param>
        /// <returns>基本操作结果的JSON</returns>
        public string NewGroup(string group, string remark, bool isfunc)
        {
            // Group operations take isfunc to pick which kind of strategy the group belongs to in
            // the native call.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.NewGroup(group, remark, isfunc));
        }

        /// <summary>
        /// 重命名分组
        /// </summary>
        /// <param name="group">旧的分组名称</param>
        /// <param name="name">新的分组名称</param>
        /// <returns>基本操作结果的JSON</returns>
        public string RenameGroup(string group, string name, bool isfunc)
        {
            // group is the current name and name the new one, in that order for the proxy.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.RenameGroup(group, name, isfunc));
        }

        /// <summary>
        /// 删除分组
        /// </summary>
        /// <param name="group">分组名称</param>
        /// <returns>基本操作结果的JSON</returns>
        public string DeleteGroup(string group, bool isfunc)
        {
            // Only the group name and kind are passed to the proxy.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.DeleteGroup(group, isfunc));
        }

        /// <summary>
        /// 单个策略更改分组
        /// </summary>
        /// <param name="group">策略分组名称</param>
        /// <param name="key">更改语句的ID</param>
        /// <returns>基本操作结果的JSON</returns>
        public string ChangeStrategyGroup(string group, CNativeStrategyKey key)
        {
            // The target group name comes before the key, matching the native call.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChangeStrategyGroup(group, key));
        }

        /// <summary>
        /// 设置公式脚本保护的状态
        /// </summary>
        /// <param name="enable">脚本保护状态</param>
        /// <returns>基本操作结果的JSON</returns>
        public string SetStrategyEncryptionSatus(CNativeStrategyKey key, bool enable, string pwd)
        {
            // enable and pwd are forwarded together to the native call, and the result is
            // formatted.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.SetStrategyEncryptionSatus(key, enable, pwd));
        }

        /// <summary>
        /// 开启脚本验证密码
        /// </summary>
        /// <param name="pwd">脚本密码</param>
        /// <returns>基本操作结果的JSON</returns>
        public string CheckPassWord(CNativeStrategyKey key, string pwd)
        {
            // Returns the formatted outcome of checking pwd against key.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CheckPassWord(key, pwd));
        }

        /// <summary>
        /// 修改脚本密码
        /// </summary>
        /// <param name="oldpwd">原始脚本密码</param>
        /// <param name="newpwd">要修改的新密码</param>
        /// <returns>修改结果</returns>
        public string ModifyPassWord(CNativeStrategyKey key, string oldpwd, string newpwd)
        {
            // Old and new passwords are passed in that order.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ModifyPassWord(key, oldpwd, newpwd));
        }

        /// <summary>
        /// 获取策略脚本保护的状态
        /// </summary>
        /// <returns>是否开启公式保护的状态</returns>
        public bool GetStrategyEncryptionSatus(CNativeStrategyKey key)
        {
            // Returns the native boolean directly, with no error message.
            return m_TacticNativeProxy.GetStrategyEncryptionSatus(key);
        }

        /// <summary>
        /// 判断是否已经设置了密码
        /// </summary>
        /// <returns>密码是否已经设置</returns>
        public bool IsSetExportPassword()
        {
            // Unlike the keyed password methods, the export password calls take no strategy key.
            return m_TacticNativeProxy.IsSetExportPassword();
        }

        /// <summary>
        /// 首次设置密码
        /// </summary>
        /// <param name="pwd">密码</param>
        /// <returns>基本操作结果的JSON</returns>
        public string SetExportPassword(string pwd)
        {
            // The formatted result of storing pwd is returned.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.SetExportPassword(pwd));
        }

        /// <summary>
        /// 检验密码
        /// </summary>
        /// <param name="pwd">密码</param>
        /// <returns>基本操作结果的JSON</returns>
        public string CheckExportPassword(string pwd)
        {
            // The formatted outcome of checking pwd is returned.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CheckExportPassword(pwd));
        }

        /// <summary>
        /// 修改导出的密码
        /// </summary>
        /// <param name="oldPwd">正确的密码</param>
        /// <param name="newPwd">要修改为的密码</param>
        /// <returns>基本操作结果的JSON</returns>
        public string ModifyExportPassword(string oldPwd, string newPwd)
        {
            // oldPwd precedes newPwd in the native call.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ModifyExportPassword(oldPwd, newPwd));
        }
        #endregion

        #region 打板策略的操作
        /// <summary>
        /// lineSetting goes to the proxy, and the created key comes back through ref key.
        /// </summary>
        public string CreatePrintOrderLine(torsafen.CNativeOrderLineSetting lineSetting, ref CNativeStrategyKey key)
        {
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CreatePrintOrderLine(lineSetting, ref key));
        }

        public string ChangePrintOrderLine(CNativeStrategyKey key, torsafen.CNativeOrderLineSetting lineSetting)
        {
            // Maps to ChgPrintOrderLine, which takes key first.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChgPrintOrderLine(key, lineSetting));
        }

        /// <summary>
        /// 验证模式中是否有相同的关联的版块
        /// </summary>
        /// <param name="lsIDs">模式的ID</param>
        /// <returns>关联的相同关联版块</returns>
        public string CheckCreateModelWithRelativeIDs(List<CNativeStrategyKey> lsIDs)
        {
            return string.Empty;
        }
        /// <summary>
        /// tmpkey defaults to an empty string and moves to the front of the native argument list.
        /// </summary>
        public string CreatePrintOrderTrade(CNativeOrderTradeRulerSet tradeSetting, ref CNativeStrategyKey key, string tmpkey = "")
        {
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.CreatePrintOrderTrade(tmpkey, tradeSetting, ref key));
        }
        /// <summary>
        /// key is passed by ref, so the proxy can change the caller's key during the update.
        /// </summary>
        public string ChangePrintOrderTrade(ref CNativeStrategyKey key, CNativeOrderTradeRulerSet tradeSetting)
        {
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ChgPrintOrderTrade(ref key, tradeSetting));
        }
        #endregion

        #region 策略条件单
        public string GetDefaultPatternGroup()
        {
            // Calls a static method of CNativeCompile, so it does not use this instance's proxy or
            // depend on Init.
            return torsafen.CNativeCompile.GetDefaultPatternGroup();
        }

        /// <summary>
        /// 拉取所有条件单的项
        /// </summary>
        /// <param name="items">条件单项的列表</param>
        /// <returns></returns>
        public string GetAllModelRuleItems(ref List<torsafen.CNativeTradeRuleProperty> items)
        {
            // items is by ref, so the proxy can fill it or replace the list. The last argument is
            // fixed to true on every call from here.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.GetAllRuleProerty(ref items, true));
        }

        /// <summary>
        /// Returns the RuleType of the looked-up rule, or ERule_Unknown when the lookup leaves it
        /// null.
        /// </summary>
        public NativeTradeRuleType GetTradeRuleType(string code, bool isPattern, string author = "")
        {
            var item = GetTradeRuleProerty(code, isPattern, author);
            if (item != null)
                return item.RuleType;

            return NativeTradeRuleType.ERule_Unknown;
        }

        /// <summary>
        /// Always looks the rule up with isPattern true. A null rule or null ExtProperty gives
        /// ERuleAuthority_Unknown. Otherwise the stored AuthType is cast to
        /// NativeRuleAuthorityType, so a number outside the enum yields an unnamed value rather
        /// than an error.
        /// </summary>
        public NativeRuleAuthorityType GetRuleAuthType(string code, string author)
        {
            var item = GetTradeRuleProerty(code, true, author);
            if (item != null && item.ExtProperty != null)
            {
                return (NativeRuleAuthorityType)(item.ExtProperty.AuthType);
            }
            return NativeRuleAuthorityType.ERuleAuthority_Unknown;
        }

        /// <summary>
        /// rule starts null and the proxy sets it through ref. The native result code is discarded,
        /// so a caller can tell a failed lookup only by a null return.
        /// </summary>
        public torsafen.CNativeTradeRuleProperty GetTradeRuleProerty(string code, bool isPattern, string author = "")
        {
            torsafen.CNativeTradeRuleProperty rule = null;
            m_TacticNativeProxy.GetTradeRuleProerty(author, code, ref rule, isPattern);
            return rule;
        }

        /// <summary>
        /// flag is forwarded as an int, with the last argument of SetTradeRuleVisualType fixed to
        /// true.
        /// </summary>
        public void SetModelShowFlag(string code, int flag, string author)
        {
            m_TacticNativeProxy.SetTradeRuleVisualType(author, code, flag, true);
        }

        /// <summary>
        /// content is filled through ref. The returned string is the formatted error.
        /// </summary>
        public string GetModelRulerSetting(string code, ref string content, bool isPattern, string author = "")
        {
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.GetModelRulerSetting(author, code, ref content, isPattern));
        }
        /// <summary>
        /// A user-model rule is replaced through ReplaceModelSetting using its author, strategy
        /// name and type, which needs ExtProperty to be set. Any other rule, and a null item, go to
        /// ReplaceModelRulerSetting with the whole item.
        /// </summary>
        public void ReplaceModelRulerSetting(torsafen.CNativeTradeRuleProperty item, string content, bool isPattern)
        {
            if (item != null && item.RuleType == NativeTradeRuleType.ERule_UserModel)
            {
                m_TacticNativeProxy.ReplaceModelSetting(item.ExtProperty.Author, item.StrategyName, item.RuleType, content, isPattern);
            }
            else
            {
                m_TacticNativeProxy.ReplaceModelRulerSetting(item, content, isPattern);
            }
        }
        public void ReplaceModelRulerProperty(torsafen.CNativeTradeRuleProperty item, bool isPattern)
        {
            // Forwards item and isPattern unchanged. No result is returned.
            m_TacticNativeProxy.ReplaceModelRulerProperty(item, isPattern);
        }
        /// <summary>
        /// 删除条件单规则设置
        /// </summary>
        /// <param name="code">条件单名称</param>
        /// <param name="isPattern">是否是策略集锦</param>
        /// <param name="author">作者</param>
        public void DeleteModelRulerSetting(string code, bool isPattern, string author = "")
        {
            // The native result is discarded, so the caller gets no error.
            m_TacticNativeProxy.DeleteModelRulerSetting(author, code, isPattern);
        }

        /// <summary>
        /// 删除临时空间的规则
        /// </summary>
        /// <param name="tempAuthor">临时作者名称</param>
        /// <returns>结果代码JSON值</returns>
        public string DeleteTempDB(string tempAuthor)
        {
            // DeleteTemp receives tempAuthor. The formatted result is returned.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.DeleteTemp(tempAuthor));
        }

        public string ExportRuleCondition(string fileName, string extraInfo, torsafen.CNativeTradeRuleProperty item, List<CNativeStrategyKey> reliedIds)
        {
            // reliedIds is passed to the proxy together with the rule item and extra info.
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ExportRuleCondition(fileName, extraInfo, item, reliedIds));
        }

        /// <summary>
        /// newIds starts null and is filled by the proxy. On EN_OK any new IDs are appended to
        /// reliedIds and an empty string is returned. On failure reliedIds is left alone and
        /// err.note is returned raw, not through ErrorMsg, so callers detect success by an empty
        /// string.
        /// </summary>
        public string ImportRuleCondition(string fileName, ref torsafen.CNativeTradeRuleProperty property, ref string extraInfo, List<CNativeStrategyKey> reliedIds, CNativeRuleImportSpi spi)
        {
            List<CNativeStrategyKey> newIds = null;
            NativeError err = m_TacticNativeProxy.ImportRuleCondition(fileName, ref extraInfo, ref property, ref newIds, spi);

            //导入成功，返回该规则引用脚本的ID
            if (err.no == NativeErrCode.EN_OK)
            {
                if (newIds != null && newIds.Count > 0)
                {
                    reliedIds.AddRange(newIds);
                }
                return string.Empty;
            }
            else
            {
                return err.note;
            }
        }
        #endregion

        #region 策略加密相关的接口
        public bool IsThirdStratety(string author)
        {
            // True only when author is non-empty and differs from the signed-in user name under
            // string.Compare, which is case-sensitive. Example: with UserName "p", author "p"
            // gives false, "P" gives true, and null or empty gives false.
            return !string.IsNullOrEmpty(author) && string.Compare(AuthenService.Instance.UserName, author) != 0;
        }

        /// <summary>
        /// 读取签名的文件
        /// </summary>
        public string ReadStrategyFromSignedFile(string filename, out TBSignedStrategyInfo signedStrategyInfo)
        {
            // The info object is created first so the proxy can fill its Funcs, Formulars and
            // MapFunctionRelations collections in place.
            signedStrategyInfo = new TBSignedStrategyInfo() { FileName = filename };
            string extInfo = string.Empty;

            NativeImportSetting exSetting = new NativeImportSetting();
            NativeError err = m_TacticNativeProxy.ReadStrategyWithExtendFromFile(filename, ref extInfo, signedStrategyInfo.Funcs, signedStrategyInfo.Formulars, signedStrategyInfo.MapFunctionRelations, ref exSetting);
            // Setting, author, extra info and message are copied over whether or not the read
            // succeeded.
            signedStrategyInfo.ImportSetting = exSetting;
            signedStrategyInfo.Author = exSetting.author;
            signedStrategyInfo.ExtInfo = extInfo;
            signedStrategyInfo.Msg = err.note;

            // ReadFinished marks success. Unlike ReadExtendContentFromFile, err.note is returned
            // on success as well as on failure.
            if (err.no == NativeErrCode.EN_OK)
            {
                signedStrategyInfo.ReadFinished = true;
            }
            return err.note;
        }

        public string ReadExtendContentFromFile(string filename, out TBSignedStrategyInfo signedStrategyInfo)
        {
            signedStrategyInfo = new TBSignedStrategyInfo() { FileName = filename };
            string extInfo = string.Empty;

            NativeImportSetting exSetting = new NativeImportSetting();
            // Reads only the extended content and import setting into the info object, leaving its
            // strategy collections untouched.
            NativeError err = m_TacticNativeProxy.ReadExtendContentFromFile(filename, ref extInfo, ref exSetting);
            signedStrategyInfo.ImportSetting = exSetting;
            signedStrategyInfo.Author = exSetting.author;
            signedStrategyInfo.ExtInfo = extInfo;
            signedStrategyInfo.Msg = err.note;

            // Success sets ReadFinished and returns an empty string. Failure returns err.note,
            // which is also kept in Msg.
            if (err.no == NativeErrCode.EN_OK)
            {
                signedStrategyInfo.ReadFinished = true;
                return string.Empty;
            }
            else
            {
                return err.note;
            }
        }

        /// <summary>
        /// 导入签名的策略
        /// </summary>
        public string ImportStrategyFromSignedFile(ref TBSignedStrategyInfo signedStrategyInfo, CNativeRuleImportSpi spi)
        {
            //导入程序里面已保证signedStrategy不等于为空
            List<CNativeStrategyKey> idList = null;
            // idList starts null, and the proxy sets it to the keys of the imported strategies.
            NativeError err = m_TacticNativeProxy.ImportStrategyWithSpi(signedStrategyInfo.Author, signedStrategyInfo.Funcs, signedStrategyInfo.Formulars, signedStrategyInfo.MapFunctionRelations, ref idList, spi);
            signedStrategyInfo.Msg = err.note;

            // On success AddRange appends those keys to IDList. AddRange throws
            // ArgumentNullException on a null argument, so this step needs the proxy to have set
            // idList.
            if (err.no == NativeErrCode.EN_OK)
            {
                signedStrategyInfo.ImportFinished = true;
                //将新的返回导入后的引用脚本传回,用于规则导入
                signedStrategyInfo.IDList.AddRange(idList);
                return string.Empty;
            }
            else
            {
                return err.note;
            }
        }

        /// <summary>
        /// 导出第三者密文文件
        /// </summary>
        /// <param name="filename">导出的文件</param>
        /// <param name="listFormularID">要导出的规则</param>
        /// <param name="extInfo">附带信息</param>
        /// <param name="ExportFalg">导出的选项参数</param>
        /// <param name="remark">文件备注</param>
        public string ExportStrategyToSignedFile(string filename, string authcode, List<CNativeStrategyKey> listFormularID, string extInfo, NativeOptionExportType ExportFalg, string remark)
        {
            NativeExportSetting exSetting = new NativeExportSetting();
            // ExportFalg becomes the native setting's integer flag, and remark becomes its
            // description.
            exSetting.flag = (int)ExportFalg;
            exSetting.desc = remark;
            return ErrorMsg.GetFormatErrorMsg(m_TacticNativeProxy.ExportStrategyWithExtendToFile(filename, authcode, listFormularID, extInfo, exSetting));
        }

        /// <summary>
        /// 第三方的分组的获取
        /// </summary>
        public List<string> GetThirdGroupNames(bool isfunc)
        {
            // Returns the proxy's list of group names directly.
            return m_TacticNativeProxy.GetThirdGroupNames(isfunc);
        }

        public List<CNativeStrategy> GetThirdGroupMembers(string group, bool isfunc)
        {
            // Single-group lookup. The list overload below calls the same native method once per
            // group.
            return m_TacticNativeProxy.GetThirdGroupMembers(group, isfunc);
        }

        //多线程获取所属的规则，用于第三方导入的时候
        public Dictionary<string, List<CNativeStrategy>> GetThirdGroupMembers(List<string> listGroup, bool isfunc)
        {
            // Each group is fetched on a parallel worker, so the proxy is called from several
            // threads at once. The lock guards only the dictionary insert.
            Dictionary<string, List<CNativeStrategy>> groupMembersdic = new Dictionary<string, List<CNativeStrategy>>();
            System.Threading.Tasks.Parallel.ForEach(listGroup, group =>
            {
                List<CNativeStrategy> listStrategy = m_TacticNativeProxy.GetThirdGroupMembers(group, isfunc);
                lock (groupMembersdic)
                {
                    // Add throws on a repeated group name, and inside Parallel.ForEach that
                    // surfaces as an AggregateException from the whole call. Insertion order
                    // follows worker completion, not the order of listGroup.
                    groupMembersdic.Add(group, listStrategy);
                }
            });
            // Parallel.ForEach returns only after every worker ends, so the dictionary is complete
            // here.
            return groupMembersdic;
        }

        public List<string> GetMixGroupNames(bool isfunc)
        {
            // Maps to the proxy's GetGroupNames, with isfunc passed unchanged.
            return m_TacticNativeProxy.GetGroupNames(isfunc);
        }

        public List<CNativeStrategy> GetMixGroupMembers(string group, bool isfunc)
        {
            return m_TacticNativeProxy.GetGroupMembers(group, isfunc);
        }

        public Dictionary<string, List<CNativeStrategy>> GetMixGroupMembers(List<string> listGroup, bool isfunc)
        {
            // Same fan-out and locking as the third-party overload, calling GetGroupMembers
            // instead.
            Dictionary<string, List<CNativeStrategy>> groupMembersdic = new Dictionary<string, List<CNativeStrategy>>();
            System.Threading.Tasks.Parallel.ForEach(listGroup, group =>
            {
                List<CNativeStrategy> listStrategy = m_TacticNativeProxy.GetGroupMembers(group, isfunc);
                lock (groupMembersdic)
                {
                    groupMembersdic.Add(group, listStrategy);
                }
            });
            return groupMembersdic;
        }
        #endregion
        public long GetAuthenServerTime()
        {
            // Passes the proxy's long value through unchanged.
            return m_TacticNativeProxy.GetAuthenServerTime();
        }


        #region Implements of interface IDisposable
        /// <summary>
        /// 释放实例
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) ends in Close, which is guarded, so Dispose can be called more than
            // once. SuppressFinalize then tells the runtime not to run a finalizer for this
            // object.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing">释放资源为true,否则为false</param>
        private void Dispose(bool disposing)
        {
            // The disposing flag is not read. Every call reaches Close.
            Close();
        }
        #endregion
    }
}
