using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Services.Model.NativeSpi;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Tactic
{
    /// <summary>
    /// Holds the cached functions and formulas, their displayed lists and groups, compile state,
    /// errors and search results. Methods returning string return an error message, empty on
    /// success.
    /// </summary>
    public interface ITacticManagerService
    {
        #region 策略管理

        /// <summary>
        /// False until Init has completed; other members read the caches that Init fills.
        /// </summary>
        bool InitFinished { get; }

        /// <summary>
        /// Maps system function names to their declarations.
        /// </summary>
        Dictionary<string, string> SystemFuncAndDeclares {get;set;} 
        
        /// <summary>
        /// 从缓存读取所有的系统函数，不是fromcore
        /// </summary>
        /// <returns></returns>
        List<CFuncModel> ReadAllFuncs();

        /// <summary>
        /// 从缓存读取所有的系统公式，不是fromcore
        /// </summary>
        /// <returns></returns>
        List<CFuncModel> ReadAllFormulars();

        /// <summary>
        /// 从缓存读取所有用户函数
        /// </summary>
        /// <returns></returns>
        List<CFuncModel> ReadFilterFuncs(Func<CFuncModel, bool> func);

        /// <summary>
        /// 从缓存读取所有用户公式
        /// </summary>
        /// <returns></returns>
        List<CFuncModel> ReadFilterFormulars(Func<CFuncModel, bool> func);

        /// <summary>
        /// 从缓存读取函数
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        CFuncModel ReadFunc(string author,string code);
        
        /// <summary>
        /// Reads a function from cache by native strategy key instead of author and code.
        /// </summary>
        CFuncModel ReadFunc(CNativeStrategyKey nativeStrategyKey);

        /// <summary>
        /// 从缓存读取公式
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        CFuncModel ReadFormular(string author,string code);

        /// <summary>
        /// Reads a formula from cache by native strategy key.
        /// </summary>
        CFuncModel ReadFormular(CNativeStrategyKey nativeStrategyKey);

        /// <summary>
        /// 显示的用户函数
        /// </summary>
        BindingList<CFuncModel> ShowLocalFuncs { get; }

        /// <summary>
        /// 加锁读取当前显示的用户函数
        /// </summary>
        /// <returns></returns>
        List<CFuncModel> ReadLocalFuncsByLock();

        /// <summary>
        /// 显示的用户函数类别
        /// </summary>
        BindingList<CTacticGroupCheckItem> LocalFuncGroupCheckItems { get; }

        /// <summary>
        /// 加锁读取显示的用户函数类别
        /// </summary>
        /// <returns></returns>
        List<CTacticGroupCheckItem> ReadLocalFuncGroupsByLock();

        /// <summary>
        /// 所有选中的函数
        /// </summary>
        BindingList<CFuncModel> SelectedFuncs { get; set; }

        /// <summary>
        /// 当前打开的函数
        /// </summary>
        CFuncModel CurrentFunc { get; set; }

        /// <summary>
        /// 函数过滤字符串
        /// </summary>
        string StrFuncSearchString { get; set; }

        /// <summary>
        /// 函数刷新,bRefreshDt表示是否完全刷新，还是从原来的基础上刷新
        /// </summary>
        void RefreshShowFuncs(bool bRefreshDt = true);

        /// <summary>
        /// 函数刷新,funcModel表示打开或存储后添加的函数名, 先查看在不在系统函数、类别选择里有，没有的话刷新
        /// </summary>
        void RefreshShowFuncs(CFuncModel funcModel ,bool bRefreshDt = true);

        /// <summary>
        /// Set when the function list needs its selection relocated after a refresh.
        /// </summary>
        bool NeedRelocateFuncs { get; set; }

        /// <summary>
        /// The members that follow mirror the function members above, for formulas.
        /// </summary>
        BindingList<CFuncModel> ShowLocalFormuals { get; }

        List<CFuncModel> ReadLocalFormualsByLock();

        BindingList<CTacticGroupCheckItem> LocalFormualGroupCheckItems { get; }

        List<CTacticGroupCheckItem> ReadLocalFormualGroupCheckItems();

        BindingList<CFuncModel> SelectedFormuals { get; set; }

        CFuncModel CurrentFormula { get; set; }

        string StrFormulaSearchString { get; set; }

        void RefreshShowFormuals(bool bRefreshDt = true);

        void RefreshShowFormuals(CFuncModel funcModel, bool bRefreshDt = true);

        /// <summary>
        /// Set when the formula list needs its selection relocated after a refresh.
        /// </summary>
        bool NeedRelocateFormulas { get; set; }

        /// <summary>
        /// Current compile state; OnCompileStateFlag is called when it changes.
        /// </summary>
        ECompileStateFlag CompileStateFlag { get; set; }

        /// <summary>
        /// 编译进度状态显示StatusBar回调
        /// </summary>
        CompilerTacticsSpi CompilerTacticsSpi { get; set; }

        /// <summary>
        /// 编译进度状态回调dll；公式大纲保存中使用；不独立texeditor，共同使用
        /// </summary>
        Action OnCompileStateFlag { get; set; }

        /// <summary>
        /// Status text and info about the current tactic.
        /// </summary>
        CTacticStatusInfo TacticStatusInfo { get; set; }

        /// <summary>
        /// Raised by RaisCurrentChanged when CurrentFunc or CurrentFormula changes.
        /// </summary>
        event EventHandler CurrentChanged;

        /// <summary>
        /// Raised with the tactic whose displayed status must update.
        /// </summary>
        event EventHandler<CFuncModel> UIStatusChanged;

        /// <summary>
        /// Called when the compile status of a tactic changes during compilation.
        /// </summary>
        CompilerTacticsSpi.RspCompilStatusChangeDelegate CompilStatusChangeDelegate { get; set; }

        /// <summary>
        /// Called with a code, category and observer name to check whether editor text must be
        /// reset.
        /// </summary>
        Action<string, ETacticsCategory, string /* strObserverName */> CheckResetTextAction { get; set; }

        /// <summary>
        /// 错误窗体右上角的数字
        /// </summary>
        GridIndicatorModel ErrorGridIndicatorModel { get; set; }

        /// <summary>
        /// 错误Model
        /// </summary>
        ObservableCollection<ErrorInfoModel> ErrorInfos { get; set; }

        /// <summary>
        /// 搜索窗口右上角的数字
        /// </summary>
        GridIndicatorModel SearchGridIndicatorModel { get; set; }

        /// <summary>
        /// 搜索结果
        /// </summary>
        BindingList<SearchInfoModel> SearchInfos { get; }

        /// <summary>
        /// 加锁读取搜索结果
        /// </summary>
        /// <returns></returns>
        List<SearchInfoModel> ReadSearchInfosByLock();

        /// <summary>
        /// 搜索结果刷新
        /// </summary>
        event EventHandler SearchInfosChanged;

        /// <summary>
        /// 搜索窗口控制宽度
        /// </summary>
        int SearchViewWordLength { get;  }

        /// <summary>
        /// 查询条件
        /// </summary>
        SearchModel SearchModel { get; set; }
        
        /// <summary>
        /// Loads the caches and sets InitFinished; call before the read methods.
        /// </summary>
        void Init();

        /// <summary>
        /// Pushes series variables into the core.
        /// </summary>
        void SetSeriesVarToCore();

        /// <summary>
        /// Reloads local tactics; bSync chooses a synchronous reload.
        /// </summary>
        void RefreshAllLocalTactics(bool bSync);

        void RefreshAllTactics(bool bSync);

        void RaisCurrentChanged();

        /// <summary>
        /// Rebuilds the displayed functions from cache without reading the core.
        /// </summary>
        void RefreshFuncsFromCache();

        void RefreshFormularsFromCache();

        /// <summary>
        /// Writes the help content to its location.
        /// </summary>
        void ExportHelpUri();

        /// <summary>
        /// "帮助"  init before open or refresh current if opened
        /// </summary>
        void ExportHelpFuncUri(string code);

        #endregion

        #region 策略管理
        
        /// <summary>
        /// 创建新函数
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        string NewFunction(CFuncModel func);

        /// <summary>
        /// 创建新公式
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        string NewFormula(CFuncModel formula);

        /// <summary>
        /// 删除函数
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        string DeleteFunction(CFuncModel func, ref int deletedCount, bool isLast = true);

        /// <summary>
        /// 删除公式
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        string DeleteFormula(CFuncModel formula,ref int deletedCount, bool isLast = true);

        /// <summary>
        /// 保存函数或公式
        /// </summary>
        /// <param name="tactic"></param>
        /// <returns></returns>
        string SaveTactic(CFuncModel tactic);

        /// <summary>
        /// 函数或公式另存为
        /// </summary>
        /// <param name="tactic"></param>
        /// <param name="strCode"></param>
        /// <param name="strName"></param>
        /// <returns></returns>
        string SaveTacticAs(CFuncModel tactic, string strCode, string strName, ref CFuncModel newTactic);

        /// <summary>
        /// 修改函数返回值类型，该功能需要弹出提示信息，让用户输入
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        string ChangeFunctionReturnType(CFuncModel func);

        /// <summary>
        /// 保存显示设置
        /// </summary>
        /// <param name="tactic"></param>
        /// <returns></returns>
        string SaveTacticShowModel(CFuncModel tactic);

        /// <summary>
        /// 保存刻度设置
        /// </summary>
        /// <param name="tactic"></param>
        /// <returns></returns>
        string SaveTacticScaleModel(CFuncModel tactic);

        /// <summary>
        /// 保存 策略名称 备注
        /// </summary>
        /// <param name="tactic"></param>
        /// <returns></returns>
        string SaveTacticNameAndRemark(CFuncModel tactic);

        /// <summary>
        /// 编译函数
        /// </summary>
        /// <param name="func"></param>
        /// <returns></returns>
        string CompileFunction(CompilerTacticsSpi spi,CFuncModel func ,List<CNativeStrategyKey> listAffectFormular, bool bCheckSrcNull = true);

        /// <summary>
        /// 批量编译函数
        /// </summary>
        /// <param name="lsFuncs"></param>
        /// <returns></returns>
        string BatchCompileFunctions(CompilerTacticsSpi spi , List<CFuncModel> lsFuncs , List<CNativeStrategyKey> listAffectFormular);


        /// <summary>
        /// 批量编译公式
        /// </summary>
        /// <param name="lsFormulas"></param>
        /// <returns></returns>
        string BatchCompileFormulas(CompilerTacticsSpi spi, List<CFuncModel> lsFormulas);

        /// <summary>
        /// 编译公式
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        string CompileFormula(CompilerTacticsSpi spi, CFuncModel formula, bool bCheckSrcNull = true);
       
        /// <summary>
        /// 所有策略重新and builtins引用编译;核心顺序"boll"(1000)-"New_BOLL"(1001)-"指标_BOLL"(1011)-"boll"；依赖；
        /// </summary>
        /// <param name="tactic"></param>
        void RefreshChildFuncs(CFuncModel tactic);

        /// <summary>
        /// 所有策略重新and builtins引用编译;核心顺序"boll"(1000)-"New_BOLL"(1001)-"指标_BOLL"(1011)-"boll"；依赖；
        /// </summary>
        /// <param name="tactic"></param>
        void SetInvokeRecords(CFuncModel tactic);

        /// <summary>
        /// 是否已经绑定了NativeStrategy，如果绑定了不允许拷贝
        /// </summary>
        /// <param name="tactic"></param>
        bool IsNativeStrategyAttatched(CFuncModel tactic);

        /// <summary>
        /// 公式大纲批量编译
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="author">该参数没有用到</param>
        /// <returns></returns>
        string CompileAllFunctions(CompilerTacticsSpi spi, string author);


        /// <summary>
        /// 公式大纲批量编译
        /// </summary>
        /// <param name="spi"></param>
        /// <param name="author">该参数没有用到</param>
        /// <returns></returns>
        string CompileAllFormulas(CompilerTacticsSpi spi, string author);

        /// <summary>
        /// 读取已创建的作者信息(包括系统函数作者)
        /// </summary>
        /// <returns></returns>
        List<string> GetAuthors();

        #region 导入导出
        /// <summary>
        /// 只读取数据，不处理
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="lsFuncs"></param>
        /// <param name="lsFormulas"></param>
        /// <param name="mapFunctionRelations"></param>
        /// <returns></returns>
        string ReadTacticsFile(string strFile, List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas, Dictionary<string, List<string>> mapFunctionRelations);

        /// <summary>
        /// 用户策略导入
        /// </summary>
        /// <param name="strFile"></param>
        /// <param name="lsFuncs"></param>
        /// <param name="lsFormulas"></param>
        /// <param name="mapFunctionRelations"></param>
        /// <returns></returns>
        string ImportTactics(string strFile, List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas, Dictionary<string, List<string>> mapFunctionRelations);
        
        #endregion

        #endregion

       

        #region 获取相关
        /// <summary>
        /// 是否存在用户策略
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        bool IsHaveUserStrategy(string author, string code);

        /// <summary>
        /// 获取公式或函数结构
        /// </summary>
        /// <param name="code"></param>
        /// <param name="bFormular"></param>
        /// <returns></returns>
        CFuncModel GetStrategy(string code,bool bFormular,string author ="");

        /// <summary>
        /// 获取本地策略
        /// </summary>
        /// <param name="strategyKey"></param>
        /// <returns></returns>
        CFuncModel GetLocalStrategy(CNativeStrategyKey strategyKey);

     
        /// <summary>
        /// 从core读取公式后更新自己的公式形态
        /// </summary>
        /// <param name="strategyKey"></param>
        /// <returns></returns>
        CFuncModel UpdateStrategyFromCore(CNativeStrategyKey strategyKey);
   
        /// <summary>
        /// 根据CNativeStrategy转换公式代码列表
        /// </summary>
        /// <param name="lsCodes"></param>
        /// <param name="bFormulars"></param>
        /// <param name="lsErrorCodes"></param>
        /// <returns></returns>
        List<CNativeStrategyKey> GetStrategyIDsByCodes(List<CNativeStrategyKey> lsCodes, bool bFormulars, List<CNativeStrategyKey> lsErrorCodes);
        #endregion

        #region  打印策略
        /// <summary>
        /// Builds a print-order formula from the line setting; the new model comes out in
        /// funcModel.
        /// </summary>
        string CreatePrintOrderLine(COrderLineSetting lineSetting, out CFuncModel funcModel);
        /// <summary>
        /// Updates the given print-order formula from the line setting in place.
        /// </summary>
        string ChangePrintOrderLine(COrderLineSetting lineSetting, ref CFuncModel funcModel);

        /// <summary>
        /// Builds a print-order trade formula from the trade rules under the given author.
        /// </summary>
        string CreatePrintOrderTrade(COrderTradeRulerSet tradeSetting, out CFuncModel funcModel, string author = "");
        string ChangePrintOrderTrade(COrderTradeRulerSet tradeSetting, ref CFuncModel funcModel);
        /// <summary>
        /// Filters the given strategy creator line items in place.
        /// </summary>
        void FilterLineItems(List<CStrategyCreatorLineItem> lines);
        #endregion

        #region 公式自定义分组
        /// <summary>
        /// bFuncGroup picks function groups when true and formula groups when false.
        /// </summary>
        List<string> GetUserGroups(bool bFuncGroup);
        string NewGroup(bool bFuncGroup, string name);
        string RenameGroup(bool bFuncGroup, string oldname, string name);
        string DeleteGroup(bool bFuncGroup, string name);
        /// <summary>
        /// Moves a tactic into the named group; with updatecache false the cache is left as it was.
        /// </summary>
        string ChangeTacticGroup(CFuncModel tactic, string name,bool updatecache = true);
        #endregion
        /// <summary>
        /// 重新加载公式
        /// </summary>
        /// <param name="formulars"></param>
        void ReLoadCompiledTactics(List<CFuncModel> formulars);

        /// <summary>
        /// Removes the given tactics from the loaded set.
        /// </summary>
        void RemoveTactics(List<CFuncModel> formulars);

        /// <summary>
        /// Raised by ReLoadCompiledTactics so holders of tactics can reload them.
        /// </summary>
        event EventHandler<ReLoadTacticEventArgs> ReLoadTactics;

        /// <summary>
        /// 路由错误文本信息，共用代码
        /// </summary>
        /// <param name="lsFuncs"></param>
        /// <param name="lsFormulas"></param>
        void CheckReplaceContent(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulas);

        /// <summary>
        /// Same check on native strategies, as read by ReadTacticsFile.
        /// </summary>
        void CheckReplaceContent(List<CNativeStrategy> lsFuncs, List<CNativeStrategy> lsFormulas);

        /// <summary>
        /// 编译错误信息刷新（错误信息）
        /// </summary>
        /// <param name="lsErrors"></param>
        /// <param name="lsWarnings"></param>
        void SetErrorInfos(List<ErrorInfoModel> lsErrors, List<ErrorInfoModel> lsWarnings);

        /// <summary>
        /// 编译错误信息刷新(警告信息)
        /// </summary>
        /// <param name="lsErrors"></param>
        /// <param name="lsWarnings"></param>
        void AppentErrorInfos(List<ErrorInfoModel> lsErrors, List<ErrorInfoModel> lsWarnings);

        /// <summary>
        /// 公式函数搜索结果
        /// </summary>
        /// <param name="lsInfos"></param>
        /// <param name="nWordLength"></param>
        void SetSearchInfos(List<SearchInfoModel> lsInfos, int nWordLength);

        /// <summary>
        /// 读取公式dll文件绝对路径，无则返回空
        /// </summary>
        /// <param name="formula"></param>
        /// <returns></returns>
        string GetFormulaDllPath(CFuncModel formula);
        

        #region 第三方策略管理
        /// <summary>
        /// 刷新第三方策略
        /// </summary>
        /// <param name="bRefreshDt"></param>
        void RefreshShowThirdFuncs(bool bRefreshDt = true);

        /// <summary>
        /// Reloads third-party tactics; the members that follow mirror the local lists for them.
        /// </summary>
        void RefreshThirdTactics();

        BindingList<CFuncModel> ShowThirdFuncs { get;}

        List<CFuncModel> ReadThirdFuncsByLock();

        BindingList<CTacticGroupCheckItem> ThirdFuncGroupCheckItems { get; }

        List<CTacticGroupCheckItem> ReadThirdFuncGroupsByLock();

        void RefreshShowThirdFormuals(bool bRefreshDt = true);

        BindingList<CFuncModel> ShowThirdFormuals { get; }

        List<CFuncModel> ReadThirdFormualsByLock();

        BindingList<CTacticGroupCheckItem> ThirdFormualGroupCheckItems { get; }

        List<CTacticGroupCheckItem> ReadThirdFormualGroupByLock();

       
        #endregion

        #region  综合策略管理
        /// <summary>
        /// 刷新综合策略
        /// </summary>
        /// <param name="bRefreshDt"></param>
        void RefreshShowMixFuncs(bool bRefreshDt = true);

        /// <summary>
        /// Reloads mix tactics; the members that follow mirror the local lists for them.
        /// </summary>
        void RefreshMixTactics();

        BindingList<CFuncModel> ShowMixFuncs { get; }

        List<CFuncModel> ReadMixFuncsByLock();

        BindingList<CTacticGroupCheckItem> MixFuncGroupCheckItems { get; }

        List<CTacticGroupCheckItem> ReadMixFuncGroupsByLock();

        void RefreshShowMixFormuals(bool bRefreshDt = true);

        BindingList<CFuncModel> ShowMixFormuals { get; }

        List<CFuncModel> ReadMixFormualsByLock();

        BindingList<CTacticGroupCheckItem> MixFormualGroupCheckItems { get; }

        List<CTacticGroupCheckItem> ReadMixFormualGroupByLock();
        #endregion
    }
}
