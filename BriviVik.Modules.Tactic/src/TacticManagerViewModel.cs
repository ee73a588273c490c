/*
 * A MEF-exported view model for the tactic manager tab, created fresh for each import, that
 * implements ITacticDocument over a shared ITacticManagerService. The active page type decides
 * whether the service's current function or current formula is used. Switching pages syncs the
 * search string and refreshes the invoke records. Save-and-compile sends the selected model to the
 * service and records whether it compiled. Many of the other document members return fixed values
 * or have empty bodies.
 */
using DevExpress.Mvvm;
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using BriviVik.Common;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Model.NativeSpi;
using torsafen;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 策略管理
    /// </summary>
    [Export(typeof(TacticManagerViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticManagerViewModel : BindableBase,ITacticDocument
    {
        #region 构造函数
        /// <summary>
        /// ManagerService must be assigned before ActivePageType, because the ActivePageType setter
        /// reads the service and would fail on a null reference.
        /// </summary>
        [ImportingConstructor]
        public TacticManagerViewModel(IDocumentService documentservice,ITacticManagerService managerService)
        {
            ManagerService = managerService;

            Caption = documentservice.GenericDocumentName(this.GetType());

            ActivePageType = ETacticManagerPageType.Formual;
        }
        #endregion

        #region 私有变量
        /// <summary>
        /// Each field holds the single callback passed to its Registor method. A later registration
        /// replaces the earlier one.
        /// </summary>
        System.Action<string> CaptionChangedAction;
        System.Action<string> ContentChangedAction;
        #endregion

        #region 属性

        /// <summary>
        /// tactic mamager 服务
        /// </summary>
        public ITacticManagerService ManagerService { get; private set; }

        /// <summary>
        /// 当前状态 【策略/运算符】
        /// </summary>
        public ETacticManagerPageType ActivePageType
        {
            get { return GetProperty(() => ActivePageType); }
            set
            {
                SetProperty(() => ActivePageType, value);

                // When the two search strings differ, the page being entered receives the other
                // page's string. For example, switching to Func with formula search "ma" and
                // function search "" sets the function search to "ma".
                if (string.Compare(ManagerService.StrFuncSearchString, ManagerService.StrFormulaSearchString) != 0)
                {
                    if (value == ETacticManagerPageType.Func)
                    {
                        ManagerService.StrFuncSearchString = ManagerService.StrFormulaSearchString;
                    }
                    else
                    {
                        ManagerService.StrFormulaSearchString = ManagerService.StrFuncSearchString;
                    }
                }

                // This runs after SetProperty, so SetInvokeRecords reads the new page type and
                // loads the records for the item that just became active.
                SetInvokeRecords();
            }
        }
        #endregion







       

        #region ITacticDocument 成员
        public string Key
        {
            // The key is a constant, so every instance reports the same key.
            get { return "TacticManager"; }
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Caption { get; set; }
        /// <summary>
        /// 标签图片
        /// </summary>
        public string CaptionImage
        {
            get { return "/BriviVik.Common;component/Resources/ProgramTrade/TacticManager/TacticView.png"; }
            // The setter discards its value, so the getter always returns the fixed resource path.
            set { }
        }
        /// <summary>
        /// 页头图片
        /// </summary>
        public Image HeaderImage
        {
            get { return Properties.Resources.TacticView; }
        }
        /// <summary>
        /// 标签是否激活
        /// </summary>
        public bool IsActive { get; set; }
        /// <summary>
        /// 是否已经询问保存
        /// </summary>
        public bool IsAskedSave { get; set; }
        /// <summary>
        /// 更新设置
        /// </summary>
        public void Update()
        {
        }
        /// <summary>
        /// 保存当前工作区
        /// </summary>
        public bool Save()
        {
            // Save does no work and always reports success.
            return true;
        }
        /// <summary>
        /// 保存并编译
        /// </summary>
        /// <param name="bOnlyCurrent">编译单函数还是单文件</param>
        /// <returns>编译结果显示信息</returns>
        public string SaveCompile(CompilerTacticsSpi spi,  List<CFuncModel> lsAffectFormulars, bool bOnlyCurrent)
        {
            // The model comes from the active page, so the same call compiles a function on the
            // Func page and a formula on any other page.
            var funcModel = GetCurrentFuncModel();

            // Models that are not user types are not compiled. The method returns an empty string
            // and leaves IsCompile unchanged.
            if (!funcModel.IsUserType)
                return string.Empty;

            string result;
            if (funcModel.TacticsCategory == ETacticsCategory.Func)
            {
                // The function compile is given a new empty key list and true as its last
                // argument.
                result = ManagerService.CompileFunction(spi, funcModel, new List<CNativeStrategyKey>(), true);
            }
            else
                result = ManagerService.CompileFormula(spi, funcModel, true);

            // The model is marked compiled only when the service returned no message and the spi
            // reports no compile error. A non-empty result alone clears the flag.
            funcModel.IsCompile = string.IsNullOrEmpty(result) && !spi.IsHaveCompileError;  

            return result;
        }

        /// <summary>
        /// Any page type other than Func falls through to CurrentFormula.
        /// </summary>
        public CFuncModel GetCurrentFuncModel()
        {
            CFuncModel funcModel = null;

            if (ActivePageType == ETacticManagerPageType.Func)
            {
                funcModel = ManagerService.CurrentFunc;
            }
            else
            {
                funcModel = ManagerService.CurrentFormula;
            }
            return funcModel;
        }

        public bool Close()
        {
            // Close always returns false.
            return false;
        }
        #endregion



        #region ITacticDocument 成员

        public event EventHandler Font;

        public event EventHandler ZoomIn;


        public event EventHandler ZoomOut;
        /// <summary>
        /// 触发文档动作事件：保存、复制、粘贴等,活动标签发出
        /// </summary>
        public void Fire(EDocumentAction documentaction)
        {

        }

        public event EventHandler<CGotoLineEventArgs> LineInfo;
        /// <summary>
        /// 读取行信息(activecell/cursor)
        /// </summary>
        public CGotoLineEventArgs ReadGotoLineEventArgs()
        {
            // A new default instance is returned on every call, not one tied to any cursor state.
            return new CGotoLineEventArgs();
        }


        public event EventHandler<GotoLineModel> GotoLine;

        /// <summary>
        /// 触发跳转到制定行
        /// </summary>
        /// <param name="gotoLineModel"></param>
        public void FireGotoLine(GotoLineModel gotoLineModel)
        {

        }

        public string ReadCurrentWord()
        {
            return string.Empty;
        }

        public void OpenCurrentWordFunc()
        {
        }

        public void FireRefreshRowColStatusInfo()
        {
            // The status info is reset with -1 for both arguments instead of a real position.
            ManagerService.TacticStatusInfo.ResetInfo(-1, -1);
        }

        /// <summary>
        /// This uses the same page-to-model rule as GetCurrentFuncModel, so the invoke records
        /// always follow the item that compile would use.
        /// </summary>
        public void SetInvokeRecords()
        {
            if (ActivePageType == ETacticManagerPageType.Func)
            {
                ManagerService.SetInvokeRecords(ManagerService.CurrentFunc);
            }
            else
            {
                ManagerService.SetInvokeRecords(ManagerService.CurrentFormula);
            }
        }
        #endregion






        public void RegistorCaptionChangedAction(Action<string> action)
        {
            CaptionChangedAction = action;
        }

        public void RegistorContentChangedAction(Action<string> action)
        {
            ContentChangedAction = action;
        }
        #region 未使用

        public void EnableLineNumber(bool enable)
        {
        }

        public void EnableWordSpace(bool enable)
        {
        }

        public void OpenCurrentWordFuncHelp()
        { }


        #endregion
    }
}
