/*
 * Drives the tactic editor: it builds every toolbar command in its constructor, works out when
 * each may run, and passes the work to the tactic manager service, the document service and the
 * shared compiler spi. Open documents are tracked in m_htOpenedTacticDocument. The active-document
 * setter fills it, and the delete, update and close paths empty it. ActivedDocumentViewModel
 * decides whether a command acts on an editor tab or on the manager tree's current item and
 * selection. Delete, full, batch and single compiles and code upgrade set the service's compile
 * state flag on the UI thread, do the heavy work on a background Task, reset the flag there, and
 * send chart reloads back through UIUpdate. The commands that save, create, delete, import,
 * export, regroup or compile check that flag first and show a wait message instead of running.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using DevExpress.Mvvm;
using DevExpress.Mvvm.ModuleInjection;
using System.ComponentModel;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Interface;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using BriviVik.Modules.Services;
using torsafen;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Tactic.config;
using ZenleTec.Modules.Tactic.Services;
using ZenleTec.Services;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Tactic;
using CyvaNix;
using Log = CyvaNix.Log;
using CyvaNix.Common;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// This is a shared MEF export, so every import gets the same IDE view model, with one set of
    /// opened documents and one compile state.
    /// </summary>
    [Export(typeof(TacticViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class TacticViewModel : TBViewModel
    {
        #region 构造

        /// <summary>
        /// Desktop settings object for the IDE. The pane visibility setters, the tab width and the
        /// series-variable settings each change it and then call CUserTacticIDEDesktop.Serializer
        /// straight away, so the choice is written out at once. The font and zoom change flags live
        /// here too, and RefreshOtherFonts and RefreshOtherZoomFactors read and clear them.
        /// </summary>
        private CUserTacticIDEDesktop m_IDEUserDesktop;
        /// <summary>
        /// Tactic manager service. It holds the selection lists, the current function and formula,
        /// the compile state flag, the status info and the compiler spi, and this class reaches all
        /// of them through properties. Any state changed through it is therefore seen by every
        /// other holder of the same service.
        /// </summary>
        private ITacticManagerService m_service;
        /// <summary>
        /// Callbacks handed in by the view through the Register methods. Each one stays null until
        /// it is registered, and every call site in this class checks for null before invoking it,
        /// so an unregistered callback just means the event is dropped.
        /// </summary>
        private Action<INavigationItem> CreateDocumentAction;
        private Action<List<string>> RemoveDocumentAction;
        private Action<CFuncModel> UpdateUIStatusAction;
        private Action<DocumentViewModel> ResetDocumentContentAction;
        private Action<TBFindReplaceDisplayEventArgs> ShowFindReplactDialogAction;
        /// <summary>
        /// Extra receiver for compile tips. HandleCompileTipChanged calls it after it sets the
        /// status text, and the finally block of SyncBatchCompile resets it to null when a batch
        /// finishes.
        /// </summary>
        private Action<string> m_CallCompileTipAction;

        /// <summary>
        /// Documents the IDE has shown. Save All, batch compile, tab width, font and zoom refresh,
        /// code-upgrade reload, lookups by code and Close all iterate these keys. A document
        /// missing from here is skipped by all of those, even if its tab is still visible.
        /// </summary>
        Dictionary<ITacticDocument, bool> m_htOpenedTacticDocument = new Dictionary<ITacticDocument, bool>();
        /// <summary>
        /// Backing field for ActivedDocumentViewModel. Only the property getter reads it, so writes
        /// should go through the property, or the opened set, the panes and the command states fall
        /// out of step.
        /// </summary>
        ITacticDocument m_ActivedDocumentViewModel = null; 

        /// <summary>
        /// MEF supplies the service and both output-pane view models. Because the class is a shared
        /// export, this runs once, and the spi delegates and service subscriptions set here stay
        /// bound to this one instance for its whole life.
        /// </summary>
        [ImportingConstructor]
        public TacticViewModel(ZenleTec.Modules.Interfaces.Tactic.ITacticManagerService service,
            ErrorInfoViewModel errorInfoModel, SearchInfoViewModel searchInfoModel)
        {
            // This must be assigned before the spi lines further down, because
            // m_CompilerTacticsSpi and m_eCompileFlag both read through m_service and would fail
            // on a null service.
            m_service = service;
            service.CurrentChanged += HandleCurrentChanged;       
            service.UIStatusChanged+=HandleUIStatusChanged;
            // The service calls back here to reload an open document whose source changed
            // elsewhere.
            service.CheckResetTextAction = CheckResetOpenedDocumentText;
            ErrorInfoViewModel = errorInfoModel;
            SearchInfoViewModel = searchInfoModel;
            // Both panes call back with a tactic and a GotoLineModel. OpenAndGotoLine then checks
            // the password, opens the document and jumps to the line after a short delay.
            ErrorInfoViewModel.OpenAction = OpenAndGotoLine; 
            SearchInfoViewModel.OpenAction = OpenAndGotoLine;
            //初始化IDE桌面参数       
            m_IDEUserDesktop = CUserTacticIDEDesktop.Instance;
            //订阅策略编译相关事件
            m_CompilerTacticsSpi.CompileTipChangeDelegate = HandleCompileTipChanged;
            // Compiler messages are split into error and warning entries tagged with the author,
            // and then appended to the service's error list.
            m_CompilerTacticsSpi.CompileMsgChangeDelegate = HandleCompileMsgChanged;
            // Status changes go straight back to the service's own delegate.
            m_CompilerTacticsSpi.CompilStatusChangeDelegate = service.CompilStatusChangeDelegate;

            //程序栏命令
            NewUserFunctionCommand = new DelegateCommand(NewUserFunction_Executed);
            NewUserFormularCommand = new DelegateCommand(NewUserFormular_Executed);
            // For commands built with a CanExecute delegate, HandleCurrentItemChangedCommandEnable
            // also calls the same helpers and stores their results in the bool *CommandEnable
            // properties.
            OpenCommand = new DelegateCommand(Open_Executed, Open_CanExecuted);
            SaveCommand = new DelegateCommand(Save_Executed, Save_CanExecuted);
            SaveAllCommand = new DelegateCommand(SaveAll_Executed, SaveAll_CanExecuted);
            SysVersionAboutCommand = new DelegateCommand(SysVersionAbout_Executed);
            SaveAsCommand = new DelegateCommand(SaveAs_Executed);
            SysExitCommand = new DelegateCommand(SysExit_Executed);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
            SetSeriesVarCommand = new DelegateCommand(SetSeriesVar_Executed);       
            DeleteCommand = new DelegateCommand(Delete_Executed, Delete_CanExecuted);
            OpenChildsCommand = new DelegateCommand(OpenChilds_Executed, OpenChilds_CanExecuted);
            GroupSettingCommand = new DelegateCommand(GroupSetting_Executed, GroupSetting_CanExecuted);
            CompileCurrentCommand = new DelegateCommand(CompileCurrent_Executed, CompileCurrent_CanExecuted);
            CompileAllCommand = new DelegateCommand(CompileAll_Executed);
            BatchCompileCommand = new DelegateCommand(BatchCompile_Executed, BatchCompile_CanExecuted);
            CompileSingleCommand = new DelegateCommand(CompileSingle_Executed, CompileSingle_CanExecuted);

            //编辑栏命令
            PasteCommand = new DelegateCommand(Paste_Executed);
            CutCommand = new DelegateCommand(Cut_Executed);
            CopyCommand = new DelegateCommand(Copy_Executed);
            GrammarHintsCommand = new DelegateCommand(GrammarHints_Executed);
            AutoFinishedCommand = new DelegateCommand(AutoFinished_Executed);
            LineCommentCommand = new DelegateCommand(LineComment_Executed);
            UnLineCommentCommand = new DelegateCommand(UnLineComment_Executed);
            BlockCommentCommand = new DelegateCommand(BlockComment_Executed);
            TextLowerCaseCommand = new DelegateCommand(TextLowerCase_Executed);
            TextCapitalizeCommand = new DelegateCommand(TextCapitalize_Executed);
            DeleteTextCommand = new DelegateCommand(DeleteText_Executed);
            SelectAllCommand = new DelegateCommand(SelectAll_Executed);
            // Search and Replace take a parameter. Only a TBFindReplaceEventArgs argument has any
            // effect; anything else is ignored.
            SearchCommand = new DelegateCommand<object>(Search_Executed);
            ReplaceCommand = new DelegateCommand<object>(Replace_Executed);
            FullTextSearchCommand = new DelegateCommand(FullTextSearch_Executed);
            GotoLineCommand = new DelegateCommand(GotoLine_Executed);
            GoFuncDeclareCommand = new DelegateCommand(GoFuncDeclare_Executed);

            //字符栏命令
            UndoCommand = new DelegateCommand(Undo_Executed);
            RedoCommand = new DelegateCommand(Redo_Executed);
            FontCommand = new DelegateCommand(Font_Executed);
            ZoomInCommand = new DelegateCommand(ZoomIn_Executed);
            ZoomOutCommand = new DelegateCommand(ZoomOut_Executed);
            CheckReplaceCommand = new DelegateCommand(CheckReplace_Executed);

            //工具栏命令
            HelpCommand = new DelegateCommand(Help_Executed);
            TacticSettingCommand = new DelegateCommand(TacticSetting_Executed);
            SetTabWidthCommand = new DelegateCommand(SetTabWidth_Executed);

            // Documents created through the document service are forwarded to the registered view
            // action.
            ServiceLocator.Current.GetInstance<IDocumentService>().Created += DocumentService_Created;
        }
        /// <summary>
        /// Passes the service's UIStatusChanged payload to the view's registered callback. With no
        /// callback the event is dropped and nothing else reacts to it.
        /// </summary>
        private void HandleUIStatusChanged(object sender, CFuncModel e)
        {
            if (UpdateUIStatusAction != null)
            {
                UpdateUIStatusAction(e);
            }
        }
        /// <summary>
        /// 程序栏命令
        /// </summary>
        public void RegisterCreateDocumentAction(Action<INavigationItem> action)
        {
            // Assignment replaces the previous callback rather than chaining to it, so only the
            // last registration is called. The same holds for every Register method below.
            CreateDocumentAction = action;
        }
        public void RegisterRemoveDocumentAction(Action<List<string>> action)
        {
            RemoveDocumentAction = action;
        }
        public void RegisterUpdateUIStatusAction(Action<CFuncModel> action)
        {
            UpdateUIStatusAction = action;
        }
        public void RegisterResetDocumentContent(Action<DocumentViewModel> action)
        {
            ResetDocumentContentAction = action;
        }

        public void RegisterShowFindReplaceDialog(Action<TBFindReplaceDisplayEventArgs> action)
        {
            ShowFindReplactDialogAction = action;
        }

        /// <summary>
        /// Set by the host to run an action on its UI thread. Chart reloads and the post-upgrade
        /// document reload go through it when it is set, and otherwise run directly on the calling
        /// thread, which is often a background task.
        /// </summary>
        public Action<System.Action> UIUpdate { get; set; }

        /// <summary>
        /// 显示策略文档
        /// </summary>
        /// <param name="formularcode">策略编码</param>
        /// <param name="author">策略作者</param>
        public void ShowTacticDocument(string formularcode, string author)
        {
            // The checks run in order: unknown code, no source, encrypted source, then password.
            // The first one that fails shows its message and stops. The password step shows its
            // own dialog only for encrypted user tactics.
            var tactic = m_service.GetStrategy(formularcode, true, author);
            if (tactic == null)
            {
                MessageBoxService.ShowMessage("打开失败，不存在公式:" + formularcode + "！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (tactic.IsSrcCodeEmpty)
            {
                MessageBoxService.ShowMessage("不能打开无源码公式:" + formularcode + "！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (tactic.IsSrcCodeInvisible)
            {
                MessageBoxService.ShowMessage("不能打开密文源码公式:" + formularcode + "！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (!CheckTacticPwd(tactic))
            {
                return;
            }
            // Creation is left to the document service. This class learns about new documents
            // through that service's Created event, which is subscribed in the constructor and
            // forwarded to CreateDocumentAction.
            ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocument(tactic);          
        }

        private void DocumentService_Created(object sender, INavigationItem e)
        {
            if (CreateDocumentAction != null)
                CreateDocumentAction(e);
        }

        /// <summary>
        /// Public entry for callers outside this class. Unlike the internal close paths, it only
        /// asks the view to drop the tabs and does not remove anything from
        /// m_htOpenedTacticDocument.
        /// </summary>
        public void RemoveDocument(List<string> listDocKey)
        {
            // An empty key list is never forwarded.
            if (listDocKey.Count > 0)
            {
                if (RemoveDocumentAction != null)
                    RemoveDocumentAction(listDocKey);
            }
          
        }
        #endregion 构造

        #region 程序栏命令   
        public ErrorInfoViewModel ErrorInfoViewModel
        {
            get;
            set;
        }
        public SearchInfoViewModel SearchInfoViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Hint text for the single-compile command. CompileSingle_CanExecuted rewrites it whenever
        /// it is evaluated with an editor tab active, so it follows the active editor's category.
        /// </summary>
        public string CompileHints
        {
            get { return GetProperty(() => CompileHints); }
            set { SetProperty(() => CompileHints, value); }
        }     
       
        #region 属性
        public DelegateCommand NewUserFunctionCommand
        {
            get;
            set;
        }
        public DelegateCommand NewUserFormularCommand
        {
            get;
            set;
        }
        public DelegateCommand OpenCommand
        {
            get;
            set;
        }
        public DelegateCommand SaveCommand
        {
            get;
            set;
        }
        public DelegateCommand SaveAsCommand
        {
            get;
            set;
        }
        public DelegateCommand SaveAllCommand
        {
            get;
            set;
        }
        public DelegateCommand SysVersionAboutCommand
        {
            get;
            set;
        }
        public DelegateCommand SysExitCommand
        {
            get;
            set;
        }
        public DelegateCommand ImportCommand
        {
            get;
            set;
        }
        public DelegateCommand ExportCommand
        {
            get;
            set;
        }
        public DelegateCommand SetSeriesVarCommand
        {
            get;
            set;
        }
        public DelegateCommand DeleteCommand
        {
            get;
            set;
        }
        public DelegateCommand OpenChildsCommand
        {
            get;
            set;
        }
        public DelegateCommand GroupSettingCommand
        {
            get;
            set;
        }
        public DelegateCommand CompileCurrentCommand
        {
            get;
            set;
        }
        public DelegateCommand GrammarHintsCommand
        {
            get;
            set;
        }
        public DelegateCommand AutoFinishedCommand
        {
            get;
            set;
        }
        public DelegateCommand LineCommentCommand
        {
            get;
            set;
        }
        public DelegateCommand UnLineCommentCommand
        {
            get;
            set;
        }
        public DelegateCommand BlockCommentCommand
        {
            get;
            set;
        }
        public DelegateCommand TextLowerCaseCommand
        {
            get;
            set;
        }
        public DelegateCommand TextCapitalizeCommand
        {
            get;
            set;
        }
        public DelegateCommand DeleteTextCommand
        {
            get;
            set;
        }
        public DelegateCommand HelpCommand
        {
            get;
            set;
        }

        public DelegateCommand TacticSettingCommand
        {
            get;
            set;
        }
        public DelegateCommand CompileAllCommand
        {
            get;
            set;
        }
        public DelegateCommand BatchCompileCommand
        {
            get;
            set;
        }
        public DelegateCommand CompileSingleCommand
        {
            get;
            set;
        }
        public DelegateCommand PasteCommand
        {
            get;
            set;
        }
        public DelegateCommand CutCommand
        {
            get;
            set;
        }
        public DelegateCommand CopyCommand
        {
            get;
            set;
        }
        public DelegateCommand SelectAllCommand
        {
            get;
            set;
        }
        public DelegateCommand<object> SearchCommand
        {
            get;
            set;
        }
        public DelegateCommand<object> ReplaceCommand
        {
            get;
            set;
        }
        public DelegateCommand FullTextSearchCommand
        {
            get;
            set;
        }
        public DelegateCommand GotoLineCommand
        {
            get;
            set;
        }
        public DelegateCommand GoFuncDeclareCommand
        {
            get;
            set;
        }
        public DelegateCommand UndoCommand
        {
            get;
            set;
        }
        public DelegateCommand RedoCommand
        {
            get;
            set;
        }
        public DelegateCommand FontCommand
        {
            get;
            set;
        }
        public DelegateCommand ZoomInCommand
        {
            get;
            set;
        }
        public DelegateCommand ZoomOutCommand
        {
            get;
            set;
        }
        public DelegateCommand CheckReplaceCommand
        {
            get;
            set;
        }
        public DelegateCommand SetTabWidthCommand
        {
            get;
            set;
        }
        /// <summary>
        /// Runs when the tree's current item changes. Only the item-dependent commands are
        /// recomputed, because Save and Save All depend on the active document and the opened set,
        /// not on the tree.
        /// </summary>
        private void HandleCurrentChanged(object sender, EventArgs arg)
        {
            HandleCurrentItemChangedCommandEnable();
        }

        //当前用户公式或函数变化时，刷新命令状态
        private void HandleCurrentItemChangedCommandEnable()   
        {
            // Each CanExecute helper is evaluated once here and its result is stored in a bindable
            // property. CompileSingle_CanExecuted also changes CompileHints as a side effect.
            OpenCommandEnable = Open_CanExecuted();
            OpenChildsCommandEnable = OpenChilds_CanExecuted();
            CompileCurrentCommandEnable = CompileCurrent_CanExecuted();
            CompileSingleCommandEnable = CompileSingle_CanExecuted();
            BatchCompileCommandEnable = BatchCompile_CanExecuted();
            DeleteCommandEnable = Delete_CanExecuted();
            GroupSettingCommandEnable = GroupSetting_CanExecuted();
        }
        private void HandleCurrentDocumentChangedCommandEnable()//当前编辑区变化时，刷新命令状态
        {
            HandleCurrentItemChangedCommandEnable();
            // Save state depends on the active editor and the opened set, so only a change of
            // active document recomputes it, not a change of tree item.
            SaveCommandEnable = Save_CanExecuted();
            SaveAllCommandEnable = SaveAll_CanExecuted();
        }
        /// <summary>
        /// These cached results change only when one of the two refresh methods above runs.
        /// Changing the service's selection lists alone does not update them.
        /// </summary>
        public bool OpenCommandEnable
        {
            get { return GetProperty(() => OpenCommandEnable); }
            set { SetProperty(() => OpenCommandEnable, value); }
        }
        public bool OpenChildsCommandEnable
        {
            get { return GetProperty(() => OpenChildsCommandEnable); }
            set { SetProperty(() => OpenChildsCommandEnable, value); }
        }

        public bool SaveCommandEnable
        {
            get { return GetProperty(() => SaveCommandEnable); }
            set { SetProperty(() => SaveCommandEnable, value); }
        }
        public bool SaveAllCommandEnable
        {
            get { return GetProperty(() => SaveAllCommandEnable); }
            set { SetProperty(() => SaveAllCommandEnable, value); }
        }

        public bool CompileCurrentCommandEnable
        {
            get { return GetProperty(() => CompileCurrentCommandEnable); }
            set { SetProperty(() => CompileCurrentCommandEnable, value); }
        }
        public bool CompileSingleCommandEnable
        {
            get { return GetProperty(() => CompileSingleCommandEnable); }
            set { SetProperty(() => CompileSingleCommandEnable, value); }
        }
        public bool BatchCompileCommandEnable
        {
            get { return GetProperty(() => BatchCompileCommandEnable); }
            set { SetProperty(() => BatchCompileCommandEnable, value); }
        }

        public bool DeleteCommandEnable
        {
            get { return GetProperty(() => DeleteCommandEnable); }
            set { SetProperty(() => DeleteCommandEnable, value); }
        }

        public bool GroupSettingCommandEnable
        {
            get { return GetProperty(() => GroupSettingCommandEnable); }
            set { SetProperty(() => GroupSettingCommandEnable, value); }
        }

        /// <summary>
        /// IDE当前选中为空，则默认使用公式树和函数树当前公式或函数
        /// </summary>
        private void CheckResetSelecteds()
        {
            //若IDE当前选中为空，则默认使用公式树当前公式
            if (m_service.SelectedFuncs.Count == 0 && m_service.CurrentFunc != null)
            {
                // Commands act on the selection lists. An empty selection falls back to the tree's
                // current item, and that item is added to the service's list itself.
                m_service.SelectedFuncs.Add(m_service.CurrentFunc);
            }
            // The function and formula lists are filled independently, so one call may add an item
            // to both lists if both trees have a current item and an empty selection.
            if (m_service.SelectedFormuals.Count == 0 && m_service.CurrentFormula != null)
            {
                m_service.SelectedFormuals.Add(m_service.CurrentFormula);
            }
        }

        /// <summary>
        /// 命令的具体实现方法
        /// </summary>
        private void NewUserFunction_Executed()
        {
            // A non-Null flag means a delete, upgrade or compile started by this class, or another
            // state set on the shared service, is still running. The user sees the matching wait
            // text and nothing is created.
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }

            // true selects the function form of the dialog. NewUserFormular_Executed passes false
            // to get the formula form.
            NewUserStrategyUC uc = new NewUserStrategyUC(true);
            NewUserFuncViewModel _ViewModel = uc.FuncViewModel;
            CFuncModel tmpFunc = null;
            string strText = string.Empty;
            // This validation runs inside the dialog, and returning a non-empty string keeps the
            // dialog open. The tactic is created with empty source, and the entered text is loaded
            // into the new document afterwards as an unsaved edit.
            uc.CheckParamsFunc = ()=>
            {
                if (string.IsNullOrWhiteSpace(_ViewModel.Abbr))//简称不能为空
                    return "请输入新建用户函数的简称！";
                tmpFunc =_ViewModel;
                strText = tmpFunc.SrcText;
                tmpFunc.SrcText = string.Empty;
                tmpFunc.GroupName = uc.GroupText;
                return m_service.NewFunction(tmpFunc);
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("新建 - [用户函数]", uc.Size)) == DialogResult.OK)//新建公式
            {
                ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocumentWithFuncModel(tmpFunc);  
                // This relies on CreateTacticDocumentWithFuncModel making the new document active
                // before this line runs.
                var doc = ActivedDocumentViewModel as DocumentViewModel;
                if (doc != null)
                {
                    doc.IsNewTactic = true;
                    doc.ChangeText(strText);
                }
            }
        }

        /// <summary>
        /// Mirrors NewUserFunction_Executed, with the formula form of the dialog and NewFormula in
        /// place of NewFunction. A change to one flow usually needs the same change in the other.
        /// </summary>
        private void NewUserFormular_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            NewUserStrategyUC uc = new NewUserStrategyUC(false);
            NewUserFormularViewModel _ViewModel = uc.FormularViewModel;
            CFuncModel tmpFunc = null;
            string strText = string.Empty;
            uc.CheckParamsFunc = ()=>
            {
                if (string.IsNullOrWhiteSpace(_ViewModel.Abbr))//简称不能为空
                    return "请输入新建公式应用的简称！";
                tmpFunc = _ViewModel;
                strText = tmpFunc.SrcText;
                tmpFunc.SrcText = string.Empty;
                tmpFunc.GroupName = uc.GroupText;
                return m_service.NewFormula(tmpFunc);
            };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("新建 - [公式应用]", uc.Size)) == DialogResult.OK)//新建公式
            {
                ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocumentWithFuncModel(tmpFunc);
                //处理IDE界面显示
                var doc = ActivedDocumentViewModel as DocumentViewModel;
                if (doc != null)
                {
                    doc.IsNewTactic = true;
                    doc.ChangeText(strText);
                }
            }
        }

        /// <summary>
        /// Opening is allowed only from the manager tree, so the command is disabled while an
        /// editor tab is active. The check looks at the tree's current item, while Open_Executed
        /// works on the selection list, which CheckResetSelecteds fills from that same item when it
        /// is empty.
        /// </summary>
        private Boolean Open_CanExecuted()
        {
            var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
            if (tmViewModel == null)
                return false;
            if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
            {//函数树
                return m_service.CurrentFunc != null && !m_service.CurrentFunc.IsSrcCodeEmpty && !m_service.CurrentFunc.IsSrcCodeInvisible;
            }
            else//公式树
            {
                return m_service.CurrentFormula != null && !m_service.CurrentFormula.IsSrcCodeEmpty && !m_service.CurrentFormula.IsSrcCodeInvisible;
            }
        }
        private void Open_Executed()//打开已经选中的策略
        {
            var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
            if (tmViewModel == null)
                return;
            CheckResetSelecteds();

            // Two passes: the first drops items without source and reports if none remain, and the
            // second drops encrypted-source items and reports separately. For example, selecting
            // only A without source and B with encrypted source passes the first test through B
            // and then fails with the second message.
            var lsSelected = new List<CFuncModel>();        
            if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
            {//函数树
                lsSelected.AddRange(m_service.SelectedFuncs.Where(c => !c.IsSrcCodeEmpty));//过滤无源码函数
            }
            else//公式树
            {
                lsSelected.AddRange(m_service.SelectedFormuals.Where(c => !c.IsSrcCodeEmpty));//过滤无源码公式
            }
            if (lsSelected.Count <= 0)
            {       
                MessageBoxService.ShowMessage("请选中有效公式/函数(无源码公式/函数不能打开)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // Both branches apply the same filter that skips encrypted-source items.
            var lsSelecteds = new List<CFuncModel>();
            if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                lsSelecteds.AddRange(lsSelected.Where(c => !c.IsSrcCodeInvisible));//过滤有密文源码函数
            else
                lsSelecteds.AddRange(lsSelected.Where(c => !c.IsSrcCodeInvisible));//过滤有密文源码公式
                
            if (lsSelecteds.Count <= 0)
            {
                MessageBoxService.ShowMessage("请选中有效公式/函数(密文源码公式/函数不能打开)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            var service = ServiceLocator.Current.GetInstance<IDocumentService>();
            // Opening stops at the first password check that fails. Documents opened before it
            // stay open.
            foreach (var tactic in lsSelecteds)
            {
                if (!CheckTacticPwd(tactic))
                {
                    return;
                }
                service.CreateTacticDocument(tactic);                
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save_Executed()
        {
            // The CanExecute check is repeated here. It also guarantees that
            // ActivedDocumentViewModel is a non-null user-type editor before Save is called on it.
            if (!Save_CanExecuted())
                return;
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            ActivedDocumentViewModel.Save();
        }
        /// <summary>
        /// With the manager tree active this is false, even when user-type editors are open in
        /// other tabs.
        /// </summary>
        private bool Save_CanExecuted()
        {
            // Only documents for user-type tactics can be saved.
            return ActivedDocumentViewModel != null && ActivedDocumentViewModel is DocumentViewModel && ((ActivedDocumentViewModel as DocumentViewModel).FuncModel.IsUserType);
        }
        private void SaveAll_Executed()
        {
            if (!SaveAll_CanExecuted())
                return;
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            // Save All stops at the first document whose Save returns false, and later documents
            // stay unsaved.
            foreach (var doc in m_htOpenedTacticDocument.Keys)
            {
                if (!doc.Save())
                    return;
            }
        }
        /// <summary>
        /// True as soon as any open editor holds a user-type tactic, whichever tab is active.
        /// SaveAll_Executed still calls Save on every entry in the opened set, including the
        /// manager view and non-user editors.
        /// </summary>
        private bool SaveAll_CanExecuted()
        {
            foreach (var doc in m_htOpenedTacticDocument.Keys)
            {
                if (doc is DocumentViewModel && (doc as DocumentViewModel).FuncModel.IsUserType)
                    return true;
            }
            return false;
        }

        private void SaveAs_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            // The source tactic comes from either the active editor or the tree's current item, as
            // GetActiveTactic resolves it. It does not have to be a user tactic.
            CFuncModel funcModel = GetActiveTactic();
            if (funcModel == null)
            {
                MessageBoxService.ShowMessage("请选中公式后点击另存为!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // This placeholder is passed by ref. SaveTacticAs is expected to leave the new copy in
            // it, and that copy is what gets the password check and is opened.
            var tmpFunc =  new CFuncModel();
            var ucSaveAs = new SaveAsUC();
            var saveAsViewModel = ucSaveAs.ViewModel;
            // The dialog starts with the source tactic's code and name, so the user edits them
            // rather than typing from scratch.
            saveAsViewModel.Abbr = funcModel.Code;
            saveAsViewModel.Name = funcModel.Name;
            // Save As runs inside the dialog. A non-empty result is shown as an error and keeps
            // the dialog open. The copy opens only if its password check passes.
            ucSaveAs.CheckSaveFunc = () =>
            {
                string strResult = m_service.SaveTacticAs(funcModel, saveAsViewModel.Abbr, saveAsViewModel.Name, ref tmpFunc);
                if (!string.IsNullOrEmpty(strResult))
                {
                    return strResult;
                }
                if (CheckTacticPwd(tmpFunc))
                {
                    ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocument(tmpFunc);
                }                
                return string.Empty;
            };
            
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSaveAs, new FormOptions("另存公式为", ucSaveAs.Size));
        }
        private void SysVersionAbout_Executed()
        {
        }

        private void SysExit_Executed()
        {
            // Closes the editors through Close. The cancel flag it may set is thrown away here, so
            // a refused close just leaves the remaining editors open and nothing else happens.
            Close(new CancelEventArgs());
        }

        private void ShowCompilingMsgBox()
        {
            // The message is chosen from the current flag. Null shows nothing, while the compile
            // states set in this class (WillAll, AllFunc, AllFormula, BatchFunc, BatchFormula,
            // Single) all fall to the default text.
            switch (m_eCompileFlag)
            {
                case ECompileStateFlag.Null:
                    break;
                case ECompileStateFlag.Delete:
                    MessageBoxService.ShowMessage("正在删除，请等待完成", "提示", MessageButton.OK, MessageIcon.Information);
                    break;
                case ECompileStateFlag.Import:
                    MessageBoxService.ShowMessage("正在导入，请等待完成", "提示", MessageButton.OK, MessageIcon.Information);
                    break;
                case ECompileStateFlag.Replace:
                    MessageBoxService.ShowMessage("正在代码升级，请等待完成", "提示", MessageButton.OK, MessageIcon.Information);
                    break;
                default:
                    MessageBoxService.ShowMessage("正在编译，请等待完成", "提示", MessageButton.OK, MessageIcon.Information);
                    break;
            }
        }
        private void Import_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            ShowTacticImport();
        }
        private void Export_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            ShowTacticExport();
        }

        private void SetSeriesVar_Executed()
        {
            CSeriesVarSetting settings = m_IDEUserDesktop.SeriesVarSetting;
            SeriesVarSettingUC ucSeriesVarSetting = new SeriesVarSettingUC();
            SeriesVarSettingViewModel viewModel = ucSeriesVarSetting.ViewModel;
            viewModel.Init(settings.EnableMax, (int)settings.MaxValue);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucSeriesVarSetting, 
                new FormOptions(viewModel.Title as string, ucSeriesVarSetting.Size)) != DialogResult.OK)
            {
                return;
            }
            // EnableMax is copied from the dialog as is. Only the maximum has the fallback to the
            // stored value.
            settings.EnableMax = viewModel.EnableMaxSetting;
            // A maximum below 1 keeps the previous value. The ulong cast is safe because the value
            // is at least 1.
            settings.MaxValue = (ulong)(viewModel.MaxValue < 1 ? (long)settings.MaxValue : viewModel.MaxValue);
            // The core gets the new limit before the desktop file is written, and the log and
            // notification report the stored value, not the dialog's. Example: a dialog maximum of
            // 0 with a stored 5000 keeps 5000 and reports 5000, while a dialog maximum of 300
            // stores and reports 300.
            m_service.SetSeriesVarToCore();
            CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);            
            string msg = settings.EnableMax 
                ? string.Format("序列变量最大范围设置已启用, 最大值为{0}", settings.MaxValue) 
                :  "序列变量最大范围设置已关闭";
            Log.Logger.Info(msg);
            ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_SYSTEM_NOTIFY, ENotifyMsgLevel.Info, msg);
        }

        /// <summary>
        /// Deletes one user formula by code and author without any UI: no confirmation, no chart
        /// removal and no background task, and the compile state flag is not set, so the deletion
        /// runs on the caller's thread. It returns false for a missing or non-user formula, for a
        /// non-empty service message and for any exception.
        /// </summary>
        public bool DeleteFormular(string code, string author)
        {
            // Deleting through this method is refused only while another delete is running. Other
            // busy states do not block it.
            if (m_eCompileFlag == ECompileStateFlag.Delete)
            {
                return false;
            }
            try
            {
                var funcModel = m_service.GetStrategy(code, true, author);
                if ((null == funcModel)||(!funcModel.IsUserType))
                {
                    return false;
                }
                // The key list is copied because removing a document can change the dictionary
                // while the loop runs.
                foreach (var doc in m_htOpenedTacticDocument.Keys.ToList())
                {
                    var docViewModel = doc as DocumentViewModel;
                    // The open editor is matched on category, user type and code only, without
                    // comparing author. Only the first match is closed, because of the break.
                    if (null != docViewModel && docViewModel.FuncModel.TacticsCategory == ETacticsCategory.Formular &&
                        docViewModel.FuncModel.IsUserType && 0 == string.Compare(code, docViewModel.FuncModel.Code))
                    {
                        // The flag is set before the region removal, so it is already in place
                        // when the document is closed by that removal.
                        docViewModel.CloseByDelete = true;
                        ModuleManager.DefaultManager.Remove(Regions.IDE_Documents, doc.Key, true);//关闭选择的文档              
                        break;
                    }
                }
                int nFileFlag = 0;
                // The file flag is ignored, and success means the returned message is empty.
                return string.IsNullOrEmpty(m_service.DeleteFormula(funcModel,ref nFileFlag, true));//提示信息会过多
            }
            catch (Exception)
            {                
                return false;
            }
        }

        /// <summary>
        /// The tree's selection is deleted after confirmation. Chart removal, closing documents and
        /// raising the flag happen on the UI thread; only the service deletions run on the task,
        /// which resets the flag when it ends.
        /// </summary>
        private void Delete_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
            if (tmViewModel == null)
                return;
            CheckResetSelecteds();
            var lsTactics = new List<CFuncModel>();
            if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
            {
                // A super account may delete any selected item. Other accounts may delete only
                // user strategies.
                lsTactics.AddRange(AppConfig.Instance.IsSuperSoftAccount ? m_service.SelectedFuncs : m_service.SelectedFuncs.Where(c => c.IsUserType));
            }
            else
            {
                lsTactics.AddRange(AppConfig.Instance.IsSuperSoftAccount ? m_service.SelectedFormuals : m_service.SelectedFormuals.Where(c => c.IsUserType));
            }
            if (lsTactics.Count <= 0)
            {
                MessageBoxService.ShowMessage("请选中要删除的用户函数或公式(系统内嵌函数和公式不允许删除)！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            // For example, selecting codes A1 and B2 asks to confirm deleting "A1, B2". Any answer
            // other than OK ends the command with nothing changed.
            if (MessageBoxService.ShowMessage(string.Format("确认要删除{0}?", string.Join(", ", lsTactics.Select(c => c.Code))),
                "确认删除", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            // The flag is checked again after the confirmation dialog, because another operation
            // may have started while the dialog was open.
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {                
                return;//判断当前状态
            }
            // Formulas are removed from the chart before their documents are closed and before
            // deletion begins.
            RemoveTacticsFromChart(lsTactics);
            // The flag is raised only after the chart removal, so any error message boxes from
            // RemoveTacticsFromChart appear while the flag is still Null.
            m_eCompileFlag = ECompileStateFlag.Delete;
            // Clears the error list and brings the output tab forward before work starts, so
            // messages from an earlier operation are not mixed into this one.
            m_service.SetErrorInfos(null, null);
            ShowOutputInfos();
            try
            {
                var lsDocuments = m_htOpenedTacticDocument.Keys.ToList();
                var lsRemoveDocuments = new List<string>();
                foreach (var doc in lsDocuments)
                {
                    var document = doc as DocumentViewModel;
                    // Open editors are matched on tactic type and code, without comparing author.
                    // Each match is flagged, queued for the view to drop, and removed from the
                    // opened set at once.
                    if (document != null && lsTactics.Exists(c => c.TacticsType == document.FuncModel.TacticsType
                        && string.Compare(c.Code, document.FuncModel.Code) == 0))
                    {
                        document.CloseByDelete = true;                        
                        lsRemoveDocuments.Add(doc.Key);                        
                        CloseOpenedTacticDocument(doc);
                    }
                }
                if (lsRemoveDocuments.Count > 0)
                {
                    // The view removes all the matched tabs in one call after the loop, rather
                    // than one call per document.
                    if (RemoveDocumentAction != null)
                        RemoveDocumentAction(lsRemoveDocuments);
                }

                TacticStatusInfo.OutPutString = "正在删除";
                // The deletions are scheduled on the thread pool. The outer catch sees only
                // exceptions thrown while preparing or starting the task, not those thrown inside
                // it.
                new Task(() =>
                {
                    try
                    {
                        Log.Logger.Info("Delete Tactic [" + string.Join(", ", lsTactics.Select(c =>c.Code)) + "]....");

                        int nIndex = 0;
                        // Only the last deletion passes true as its third argument, so that final
                        // step runs once per batch.
                        int nTotal = lsTactics.Count - 1;
                        //n文件返回值忽略，如果删除删除失败等提示过多
                        int nFileFlag = 0;
                        foreach (var selection in lsTactics)
                        {
                            if (selection.TacticsCategory == ETacticsCategory.Func)
                            {
                                // With three selections nTotal is 2, so the third argument is
                                // false, false and then true. With a single selection it is true
                                // on the first and only call.
                                m_service.DeleteFunction(selection, ref nFileFlag,  nIndex == nTotal);
                            }
                            else
                            {
                                m_service.DeleteFormula(selection,ref nFileFlag, nIndex == nTotal);
                            }
                            nIndex++;                            
                        }
                    }
                    catch (Exception ex)
                    {
                        // On an exception the flag and status are set here, but the lines after
                        // the catch then run as well and overwrite the status with "删除完成".
                        m_eCompileFlag = ECompileStateFlag.Null;
                        TacticStatusInfo.OutPutString = "删除出现异常";
                        m_service.SetErrorInfos(new List<ErrorInfoModel>() { new ErrorInfoModel(ex) }, null);
                    }
                    m_eCompileFlag = ECompileStateFlag.Null;
                    TacticStatusInfo.OutPutString = "删除完成";
                }).Start();
            }
            catch (Exception ex)
            {
                m_eCompileFlag = ECompileStateFlag.Null;
                TacticStatusInfo.OutPutString = "删除出现异常";
                m_service.SetErrorInfos(new List<ErrorInfoModel>() { new ErrorInfoModel(ex) }, null);
            }
        }
        /// <summary>
        /// Applies the same user-type rule as Delete_Executed to the raw selection, without
        /// CheckResetSelecteds. An empty selection therefore disables the command even when the
        /// tree has a current item.
        /// </summary>
        private bool Delete_CanExecuted()
        {
            var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
            if (tmViewModel == null)
                return false;
            if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
            {
                return AppConfig.Instance.IsSuperSoftAccount ? m_service.SelectedFuncs.Count > 0 
                    : m_service.SelectedFuncs.FindIndex(c => c.IsUserType) >= 0;
            }
            else
            {
                return AppConfig.Instance.IsSuperSoftAccount ? m_service.SelectedFormuals.Count > 0
                    : m_service.SelectedFormuals.FindIndex(c => c.IsUserType) >= 0;
            }
        }
        /// <summary>
        /// Enabled whenever there is an active tactic from an editor or the tree, even one without
        /// source. CheckTacticPwd then refuses such a tactic when opening.
        /// </summary>
        private bool OpenChilds_CanExecuted()
        {
            return GetActiveTactic() != null;
        }

        private void OpenChilds_Executed()
        {
            var tactic = GetActiveTactic();
            if (tactic == null)
            {
                return;
            }
            // Opens the tactic, then each parent tactic, then its child system functions
            // recursively. A password failure among the parents stops only the parent loop; the
            // children are still opened afterwards.
            var service = ServiceLocator.Current.GetInstance<IDocumentService>();
            if (!CheckTacticPwd(tactic))
            {
                return;
            }
            service.CreateTacticDocument(tactic);
            foreach (var tac in tactic.ParentTactics)
            {
                if (!CheckTacticPwd(tac))
                {
                    break;
                }
                service.CreateTacticDocument(tac);
            }
            OpenChilds(service, tactic.ChildSysFuncs);
        }
        /// <summary>
        /// Depth-first over ChildSysFuncs: each child is opened before its own children. A child
        /// that fails its password check ends this level only, leaving its later siblings unopened
        /// while outer levels continue.
        /// </summary>
        private void OpenChilds(IDocumentService service,List<CFuncModel> lsChilds)//打开子节点
        {
            foreach (CFuncModel tactic in lsChilds)
            {
                if (!CheckTacticPwd(tactic))
                {
                    return;
                }
                service.CreateTacticDocument(tactic);
                OpenChilds(service, tactic.ChildSysFuncs);
            }
        }
        private bool GroupSetting_CanExecuted()
        {
            var tactic = GetActiveTactic();
            // Group changes are limited to the user's own local tactics. Third-party libraries are
            // excluded.
            return tactic != null && tactic.IsUserType && !TacticService.Instance.IsThirdStratety(tactic.Author);
        }
        private void GroupSetting_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            // Unlike the other tree commands, this does not call CheckResetSelecteds. An empty
            // tree selection therefore yields a null tactic below and returns without showing the
            // dialog.
            var selections = new List<CFuncModel>();
            CFuncModel tactic = null;
            if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    selections.AddRange(m_service.SelectedFuncs);
                }
                else
                {
                    selections.AddRange(m_service.SelectedFormuals);
                }
            }
            else
            {
                tactic = GetActiveTactic();
                if (tactic != null)
                    selections.Add(tactic);
            }
            tactic = selections.FirstOrDefault();
            if (tactic == null)
            {
                return;
            }
            // Only the first selection is checked here. A built-in first item ends the command
            // even if later selected items are user type.
            if (!tactic.IsUserType)
            {
                MessageBoxService.ShowMessage("内嵌类型不可修改分组", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            GroupSettingUC uc = new GroupSettingUC();
            GroupSettingViewModel viewModel = uc.ViewModel;
            // The dialog is set up from the first selection only, using its category and its
            // current group, even when several items are selected.
            viewModel.Init(ETacticsCategory.Func == tactic.TacticsCategory, tactic.GroupName);
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions(viewModel.Title as string, uc.Size)) != DialogResult.OK)
            {
                return;
            }
            // A negative result index means no group was chosen.
            if (viewModel.nResultGroup < 0)
                return;
            if (ActivedDocumentViewModel is DocumentViewModel)
            {
                // From an editor only that one tactic is moved, and only when the chosen group
                // differs from its current group.
                if (!viewModel.strResultGroup.Equals(tactic.GroupName))
                {
                    string strFailedInfo =  m_service.ChangeTacticGroup(tactic, viewModel.strResultGroup, true);
                    if (!string.IsNullOrEmpty(strFailedInfo))
                    {
                        MessageBoxService.ShowMessage(strFailedInfo, "提示", MessageButton.OK, MessageIcon.Information);
                    }
                }
            }
            else if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                var lsFailed = new List<string>();
                foreach (var tac in selections)
                {
                    // Non-user items in a mixed tree selection are skipped without a message.
                    // Failures are collected and shown together in one box, joined with ';'.
                    if (tac.IsUserType && !viewModel.strResultGroup.Equals(tac.GroupName))
                    {                        
                        string strFailedInfo =  m_service.ChangeTacticGroup(tac, viewModel.strResultGroup, true);
                        if (!string.IsNullOrEmpty(strFailedInfo))
                        {
                            lsFailed.Add(strFailedInfo);
                        }
                    }
                }
                if(lsFailed.Count > 0)
                {
                    MessageBoxService.ShowMessage(string.Join(";",lsFailed), "提示", MessageButton.OK, MessageIcon.Information);
                }
            }
            // The cache to refresh is chosen by the first selected item's category, which assumes
            // all selections come from one tree.
            if (tactic.TacticsCategory == ETacticsCategory.Func)
            {
                m_service.RefreshFuncsFromCache();
            }
            else
            {
                m_service.RefreshFormularsFromCache();
            }
        }
        private void Help_Executed()
        {
            // With an editor active, help comes from the document itself. Only the manager tree
            // path looks at the selection lists.
            if (ActivedDocumentViewModel == null)
                return;
            var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
            if (tmViewModel == null)
            {
                ActivedDocumentViewModel.OpenCurrentWordFuncHelp();
                return;
            }
            CheckResetSelecteds();
            var lsSelected = new List<CFuncModel>();      
            if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
            {//函数树
                // Help is only for system and inner functions. Any other selection opens the help
                // index.
                lsSelected.AddRange(m_service.SelectedFuncs.Where(c => c.TacticsType == NativeStrategyType.EStrategyType_SysFunc || c.TacticsType == NativeStrategyType.EStrategyType_EmbedFunction));//过滤系统函数
            }
            // Formula-tree selections never fill lsSelected, so the formula tree always opens the
            // help index.
            if (lsSelected.Count <= 0)//打开帮助索引
            {
                m_service.ExportHelpUri();
                return;
            }
            // Only the first qualifying selection gets a help page, and both function types use
            // the same export.
            foreach (var selection in lsSelected)
            {
                if (selection.TacticsType == NativeStrategyType.EStrategyType_SysFunc)
                {
                    m_service.ExportHelpFuncUri(selection.Code);
                    return;//系统函数
                }
                else if (selection.TacticsType == NativeStrategyType.EStrategyType_EmbedFunction)
                {
                    m_service.ExportHelpFuncUri(selection.Code);
                    return;//系统函数
                }
            }
        }

        private void TacticSetting_Executed()//函数或公式默认设置
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            CFuncModel tactic = GetActiveTactic();
            // Default settings apply only to formulas that are already compiled.
            if (tactic == null || tactic.TacticsCategory != ETacticsCategory.Formular || !tactic.IsCompile)
            {
                return;
            }
            // The dialog works on the tactic directly. Its result is not checked, and nothing is
            // saved or compiled here after it closes.
            TacticSettingUC uc = new TacticSettingUC();
            var viewmodel = uc.ViewModel;
            viewmodel.Init(tactic);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions(tactic.Code + " 默认设置", uc.Size));
        }

        private void SetTabWidth_Executed()
        {
            // The new width is saved and then pushed to every open editor, including the active
            // one. Non-editor documents are skipped by the type check.
            EditorOptionsUC Editoroptions = new EditorOptionsUC();
            EditorOptionsViewModel viewModel = Editoroptions.ViewModel;
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(Editoroptions, new FormOptions("设定制表符宽", Editoroptions.Size)) != DialogResult.OK)
            {
                return;
            }
            m_IDEUserDesktop.TabWidth = viewModel.TabWidth;
            CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
            int nTabWidth = m_IDEUserDesktop.TabWidth;
            foreach (ITacticDocument doc in m_htOpenedTacticDocument.Keys)
            {
                var document = doc as DocumentViewModel;
                if (document != null)
                {
                    document.ChangeTextTabWidth(nTabWidth);
                }
            }
        }

        #endregion 属性

        #endregion 程序栏命令

        #region 编辑栏命令

        /// <summary>
        /// Unlike SaveAll_Executed, this ignores each Save result and carries on, and it runs
        /// without a CanExecute check. It is used to save every open document before a full
        /// compile.
        /// </summary>
        private void SaveAllDocument()
        {
            foreach (var doc in m_htOpenedTacticDocument.Keys)
            {
                doc.Save();
            }
        }

        /// <summary>
        /// Receives tips through the shared spi's CompileTipChangeDelegate. The tip goes to the
        /// status info first and is then passed on to m_CallCompileTipAction if one is set.
        /// </summary>
        private void HandleCompileTipChanged(string tip)
        {
            TacticStatusInfo.OutPutString = tip;            
            if (m_CallCompileTipAction != null)
                m_CallCompileTipAction(tip);
        }
        /// <summary>
        /// The author is passed through so each ErrorInfoModel records it. Errors and warnings are
        /// appended together in one service call.
        /// </summary>
        private void HandleCompileMsgChanged(NativeCompilerError msgs)
        {
            AppendErrorInfos(GetErrorInfos(msgs.author,msgs.arrayErrMsg, ErrorInfoLevel.Error),
                GetErrorInfos(msgs.author,msgs.arrayWarnMsg, ErrorInfoLevel.Warning));
        }

        /// <summary>
        /// Appends rather than replaces. Operations that want a fresh list call SetErrorInfos(null,
        /// null) before they start.
        /// </summary>
        private void AppendErrorInfos(List<ErrorInfoModel> lsErrors, List<ErrorInfoModel> lsWarnings)
        {
            m_service.AppentErrorInfos(lsErrors, lsWarnings);
        }

        #region 公式编译相关操作        
        /// <summary>
        /// Read from the service on every access, so this class never keeps its own reference to
        /// the shared spi.
        /// </summary>
        private CompilerTacticsSpi m_CompilerTacticsSpi
        {
            get { return m_service.CompilerTacticsSpi; }
        }

        /// <summary>
        /// Builds a separate spi from the shared one for single compiles, so their error state does
        /// not mix with others. What the copy shares with the original depends on
        /// CompilerTacticsSpi's constructor.
        /// </summary>
        private CompilerTacticsSpi GetNewSpi()
        {
            return new CompilerTacticsSpi(m_CompilerTacticsSpi);
        }

        /// <summary>
        /// 编译状态
        /// </summary>
        private ECompileStateFlag m_eCompileFlag
        {
            // The flag is stored on the service, so it is shared with any other user of
            // ITacticManagerService. It is written both from the UI thread and from the background
            // tasks below.
            get { return m_service.CompileStateFlag; }
            set { m_service.CompileStateFlag = value; }
        }

        /// <summary>
        /// Idle check for callers outside this class. It raises no change notification, so bindings
        /// have to re-read it themselves.
        /// </summary>
        public bool IsCompileFlagNull
        {
            get
            {
                return m_eCompileFlag == ECompileStateFlag.Null;
            }
        }

        #region 全编
        private void CompileAll_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            if (MessageBoxService.ShowMessage("全部编译需要一定时间，确认要现在进行全编操作？",
                "提示", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            // false marks a normal full compile, so the reload afterwards skips formulas without
            // source.
            CompileAll(false);
        }
        /// <summary>
        /// [bAfterImport = true:导入操作后的全编]-(导入操作后的全编不需要重新加载用户函数和公式到主图中)
        /// </summary>
        /// <param name="bAfterImport"></param>
        private void CompileAll(bool bAfterImport)
        {
            // Order: the status text and WillAll are set and all open documents are saved on the
            // UI thread. The task then compiles functions for every author, then formulas for
            // every author, resets the flag, refreshes invoke records and reloads the compiled
            // formulas into the chart.
            TacticStatusInfo.OutPutString = "正在建立依赖关系";
            // WillAll is set before the task is created, so other commands are already blocked
            // while the task waits to start.
            m_eCompileFlag = ECompileStateFlag.WillAll;
            m_service.SetErrorInfos(null, null);
            ShowOutputInfos();
            // Saving runs on the UI thread before the task is created, so the compile reads the
            // text currently in the editors.
            SaveAllDocument();//保存所有打开的用户公式与函数
            new Task(() =>
            {
                try
                {
                    // The flag moves from CompileAll to CompileAllFunc and then
                    // CompileAllFormular. ShowCompilingMsgBox treats every non-delete, non-import,
                    // non-upgrade value as "compiling", so these sub-states only affect what other
                    // code may read.
                    m_eCompileFlag = ECompileStateFlag.AllFunc;
                    m_CompilerTacticsSpi.Reset();//编译前都需要调用的一个方法
                    string strResult;
                    var lsAuthors = m_service.GetAuthors();
                    // The empty string is added as the extra author for local formulas. Functions
                    // for every author are compiled before any formulas, so formulas see the newly
                    // compiled functions.
                    lsAuthors.Add(string.Empty);//本地
                    foreach (string author in lsAuthors)
                    {
                        // A non-empty result from one author is shown but does not stop the loop.
                        // Later authors still compile, and their results may overwrite the status
                        // text.
                        strResult = m_service.CompileAllFunctions(m_CompilerTacticsSpi, author);
                        if (!string.IsNullOrEmpty(strResult))
                        {
                            TacticStatusInfo.OutPutString = strResult;
                        }
                    }
                    m_eCompileFlag = ECompileStateFlag.AllFormula;
                    string strFormula;
                    foreach (string author in lsAuthors)
                    {
                        strFormula = m_service.CompileAllFormulas(m_CompilerTacticsSpi, author);
                        if (!string.IsNullOrEmpty(strFormula))
                        {
                            TacticStatusInfo.OutPutString = strFormula;
                        }
                    }

                    m_eCompileFlag = ECompileStateFlag.Null;
                }
                catch (Exception ex)
                {
                    TacticStatusInfo.OutPutString = "全编出现异常";
                    AppendErrorInfos(new List<ErrorInfoModel>() { new ErrorInfoModel(ex) }, null);
                    m_eCompileFlag = ECompileStateFlag.Null;
                }
                // This runs after the try/catch, so invoke records and the reload happen even when
                // compilation threw.
                ActivedSetInvokeRecords();//更新调用记录
                // After an import, formulas without source are still reloaded into the chart. A
                // normal full compile reloads only compiled user formulas that still have source.
                ReLoadCompiledTactics(m_service.ReadFilterFormulars(c => c.IsCompile && c.IsUserType
                     && (bAfterImport || !c.IsSrcCodeEmpty)));//加载全编后的用户函数与公式   
            }).Start();
        }

        //激活的文档更新调用记录
        private void ActivedSetInvokeRecords()
        {
            // Reads the active document at call time. When called from a task, that is whichever
            // tab is active when the compile ends.
            var viewModel = ActivedDocumentViewModel;
            if (viewModel != null)
            {
                viewModel.SetInvokeRecords();
            }
        }

        /// <summary>
        /// Finds the open editor for a tactic. The first editor with the same category and code
        /// decides the result: an exact author match returns it, two authors that are both not
        /// third-party also return it, and a mismatch involving a third-party author returns null
        /// without looking further. Example: A opened for author X and looked up for author Y
        /// returns that editor unless X or Y is third-party.
        /// </summary>
        public DocumentViewModel GetOpenedDocumentViewModel(string code, ETacticsCategory category, string author)
        {
            foreach (var doc in m_htOpenedTacticDocument.Keys)
            {
                var docViewModel = doc as DocumentViewModel;
                if (null != docViewModel)
                {
                    if (docViewModel.FuncModel.TacticsCategory == category && string.Compare(docViewModel.FuncModel.Code, code) == 0)
                    {
                        if (string.Compare(docViewModel.FuncModel.Author, author) == 0)
                        {
                            // A match on code and category with a different author still counts as
                            // the open document, unless either author is third-party.
                            return docViewModel;
                        }
                        else if (TacticService.Instance.IsThirdStratety(author) || TacticService.Instance.IsThirdStratety(docViewModel.FuncModel.Author))
                        {
                            return null;
                        }
                        else
                        {
                            return docViewModel;
                        }         
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Called by the service through CheckResetTextAction. Only the view's reset callback
        /// touches the document, and nothing happens when the tactic is not open.
        /// </summary>
        public void CheckResetOpenedDocumentText(string code, ETacticsCategory category, string author)
        {
            var docViewModel = GetOpenedDocumentViewModel(code, category, author);
            if (docViewModel != null)
            {
                if (ResetDocumentContentAction != null)
                    ResetDocumentContentAction(docViewModel);
            }
        }

        /// <summary>
        /// The keys are collected into the caller's list so the view can drop them in one batch.
        /// The region item is removed here, and the document leaves the opened set at once.
        /// </summary>
        public void UpdateDocument(string code, ETacticsCategory category,string author, bool remove, List<string> listRemoveDockey)
        {
            var docViewModel = GetOpenedDocumentViewModel(code, category, author);
            if (docViewModel != null)
            {
                if (remove)
                {
                    // Clearing the modified flag lets the document close without a save prompt.
                    docViewModel.FuncModel.IsModified = false;
                    ModuleManager.DefaultManager.Remove(Regions.IDE_Documents, docViewModel.Key, true);
                    listRemoveDockey.Add(docViewModel.Key);
                    CloseOpenedTacticDocument(docViewModel);
                }
                else
                {
                    docViewModel.CheckResetText();
                }
            }
        }

        public void UpdateDocumentList(List<CFuncModel> listTactics, List<string> listRemoveDockey)
        {
            foreach (CFuncModel fun in listTactics)
            {
                // Documents whose tactic lost its source, or whose source became encrypted, are
                // closed. Other documents reload their text.
                UpdateDocument(fun.Code, fun.TacticsCategory, fun.Author, fun.IsSrcCodeEmpty || fun.IsSrcCodeInvisible, listRemoveDockey);
            }
        }

        /// <summary>
        /// 刷新所有已打开文档的用户函数实例
        /// </summary>
        public void RefreshAllDocumentUserFuncInstance()
        {
            foreach (var doc in m_htOpenedTacticDocument.Keys)
            {
                var docViewModel = doc as DocumentViewModel;
                if (null != docViewModel)
                {
                    docViewModel.RefreshUserFuncInstance();
                }
            }
            ActivedSetInvokeRecords();//更新调用记录
        }
        #endregion 全编

        #region 批量编译
        /// <summary>
        /// From an editor, the command is enabled if any open editor is user type, not just the
        /// active one, which matches BatchCompile_Executed compiling all of them. From the tree, a
        /// non-empty selection is tested as is; otherwise the current item stands in, as
        /// CheckResetSelecteds would arrange.
        /// </summary>
        private bool BatchCompile_CanExecuted()
        {
            if (ActivedDocumentViewModel is DocumentViewModel)
            {
                foreach (var doc in m_htOpenedTacticDocument.Keys)
                {
                    var document = (doc as DocumentViewModel);
                    if (document != null && document.FuncModel.IsUserType)
                        return true;
                }
                return false;
            }
            else if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    if (m_service.SelectedFuncs.Count > 0)
                    {
                        return m_service.SelectedFuncs.FirstOrDefault(c => c.IsUserType && !c.IsSrcCodeEmpty) != null;
                    }
                    return (m_service.CurrentFunc != null && m_service.CurrentFunc.IsUserType && !m_service.CurrentFunc.IsSrcCodeEmpty);
                }
                else//公式树
                {
                    if (m_service.SelectedFormuals.Count > 0)
                    {
                        return m_service.SelectedFormuals.FirstOrDefault(c => c.IsUserType && !c.IsSrcCodeEmpty) != null;
                    }
                    return (m_service.CurrentFormula != null && m_service.CurrentFormula.IsUserType && !m_service.CurrentFormula.IsSrcCodeEmpty);
                }
            }
            return false;
        }

        private void BatchCompile_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            // This null check comes after the busy check but before the flag is raised, so a
            // missing document leaves the flag untouched.
            if (ActivedDocumentViewModel == null)
                return;
            TacticStatusInfo.OutPutString = "正在获取批量编译列表";
            // BatchFunc is raised before the list is collected and reset below if nothing
            // qualifies, so no other command starts while documents are being saved.
            m_eCompileFlag = ECompileStateFlag.BatchFunc;
            List<CFuncModel> lsTactics = new List<CFuncModel>();
                   
            if (ActivedDocumentViewModel is DocumentViewModel)
            {
                foreach (var doc in m_htOpenedTacticDocument.Keys)
                {
                    var document = (doc as DocumentViewModel);
                    if (document != null && document.FuncModel.IsUserType)
                    {
                        // Open documents are saved before compiling, so the compiler reads the
                        // current text.
                        document.Save();//编译前先保存
                        lsTactics.Add(document.FuncModel);
                    }
                }
            }
            else if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                CheckResetSelecteds();
                var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    lsTactics.AddRange(m_service.SelectedFuncs.Where(c => c.IsUserType && !c.IsSrcCodeEmpty));
                }
                else//公式树
                {
                    lsTactics.AddRange(m_service.SelectedFormuals.Where(c => c.IsUserType && !c.IsSrcCodeEmpty));
                }
                foreach (var tactic in lsTactics)
                {
                    // Tree selections are saved only when they are open in an editor. Unopened
                    // tactics are compiled without any save step.
                    var docViewModel = GetOpenedDocumentViewModel(tactic.Code, tactic.TacticsCategory, tactic.Author);
                    if (docViewModel != null)
                    {
                        docViewModel.Save();
                    }
                }
            }
            if (lsTactics.Count <= 0)
            {
                m_eCompileFlag = ECompileStateFlag.Null;
                TacticStatusInfo.OutPutString = "不存在可批量编译的用户函数与公式，请选中或打开后重试";
                return;
            }
            // Example: selecting functions F1 and F2 and formula P1 gives lsFuncs [F1, F2] and
            // lsFormulas [P1]. The status then shows the dependency text, because lsFuncs is not
            // empty.
            var lsFuncs = new List<CFuncModel>();
            var lsFormulas = new List<CFuncModel>();
            foreach (var tactic in lsTactics)
            {
                if (tactic.TacticsCategory == ETacticsCategory.Func)//函数
                {//由于函数不能直接作用于图,故需要通知所有用到该函数的公式进行重新编译
                    lsFuncs.Add(tactic);
                }
                else
                {
                    lsFormulas.Add(tactic);
                }
            }
            if (lsFuncs.Count > 0)
            {//建立依赖关系
                TacticStatusInfo.OutPutString = "正在建立依赖关系";
            }
            else
            {
                TacticStatusInfo.OutPutString = "正在批量编译";
            }
            BatchCompileAsync(lsFuncs, lsFormulas);
        }

        /// <summary>
        /// 异步进行批量编译
        /// </summary>
        /// <param name="lsFuncs">批量编译用户函数</param>
        /// <param name="lsFormulas">批量编译用户公式</param>
        private void BatchCompileAsync(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulas)
        {
            // Clears the error list on the calling thread, then runs SyncBatchCompile on a task
            // with no form and no tip callback. The caller must already have set the flag to
            // BatchFunc, because SyncBatchCompile only moves it on to BatchFormula and Null.
            m_service.SetErrorInfos(null, null);
            ShowOutputInfos();
            new Task(() =>
            {
                SyncBatchCompile(lsFuncs, lsFormulas,null, null);
            }).Start();
        }

        /// <summary>
        /// Can run on any thread the caller chooses; with a form, the error list is reset through
        /// form.Invoke. Functions compile first, one author bucket at a time, and the formulas that
        /// depend on them are appended to the caller's lsFormulas. All formulas then compile by
        /// bucket, the flag ends at Null on both the success and the exception path, and the reload
        /// follows.
        /// </summary>
        public void SyncBatchCompile(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulas, Form form,Action<string> callTipAction)
        {
            if (form != null)
            {
                // Control.Invoke waits until the reset has run on the form's thread, so the error
                // list is cleared before compiling begins.
                form.Invoke(new System.Action(() =>
                {
                    m_service.SetErrorInfos(null, null);
                    ShowOutputInfos();
                }));
            }
            // This holds the keys of formulas that are already queued. A formula that depends on
            // several recompiled functions is then added to lsFormulas only once. The custom
            // comparer decides key equality.
            var htHandledFormulas = new Dictionary<CNativeStrategyKey, bool>(new CNativeStrategyKeyComparer());
            foreach (var formula in lsFormulas)
            {
                if (!htHandledFormulas.ContainsKey(formula.NativeStrategyKey))
                    htHandledFormulas.Add(formula.NativeStrategyKey, true);
            }
            try
            {
                m_CompilerTacticsSpi.Reset();//编译前都需要调用的一个方法
                if (lsFuncs.Count > 0)
                {
                    var authorDic = new Dictionary<string, List<CFuncModel>>();
                    // Functions are grouped by author. Third-party authors each keep their own
                    // bucket, and all other authors are merged under TacticService.LocalAuthor, so
                    // each BatchCompileFunctions call sees only one library.
                    foreach (var fun in lsFuncs)
                    { 
                        List<CFuncModel> lsAuthorFunc;
                        // Example: functions by local authors L1 and L2 and third-party T produce
                        // two buckets, LocalAuthor holding the first two and T holding the third.
                        if (TacticService.Instance.IsThirdStratety(fun.Author))
                        {
                            if (authorDic.ContainsKey(fun.Author))
                            {
                                lsAuthorFunc = authorDic[fun.Author];
                            }
                            else
                            {
                                lsAuthorFunc = new List<CFuncModel>();
                                authorDic.Add(fun.Author, lsAuthorFunc);
                            }
                        }
                        else
                        {
                            if (authorDic.ContainsKey(TacticService.LocalAuthor))
                            {
                                lsAuthorFunc = authorDic[TacticService.LocalAuthor];
                            }
                            else
                            {
                                lsAuthorFunc = new List<CFuncModel>();
                                authorDic.Add(TacticService.LocalAuthor, lsAuthorFunc);
                            }
                        }
                        lsAuthorFunc.Add(fun);
                    }
                 
                    var lsNeedCalcFormualsKeys = new List<CNativeStrategyKey>();

                    foreach (var pair in authorDic)
                    {
                        // The dependency list is reused for each author, so it must be cleared
                        // before the next call fills it.
                        lsNeedCalcFormualsKeys.Clear();
                        // A result from a later bucket overwrites an earlier one in the status
                        // text. The dependency keys from each call are handled right after it,
                        // before the list is cleared for the next bucket.
                        string strResult = m_service.BatchCompileFunctions(m_CompilerTacticsSpi, pair.Value, lsNeedCalcFormualsKeys);
                        if (!string.IsNullOrEmpty(strResult))
                        {
                            TacticStatusInfo.OutPutString = strResult;
                        }
                                                                     
                        // This adds formulas that depend on the compiled functions. They are
                        // appended to the caller's lsFormulas list, which the formula phase below
                        // and the final reload then use.
                        foreach (var key in lsNeedCalcFormualsKeys)
                        {
                            if (!htHandledFormulas.ContainsKey(key))//需要单独重新编译公式
                            {
                                var tmpFormu = m_service.GetLocalStrategy(key);
                                // Keys that the service cannot resolve to a local strategy are
                                // dropped without any message.
                                if (tmpFormu != null)
                                {
                                    lsFormulas.Add(tmpFormu);//添加到重新编译公式列表中
                                    htHandledFormulas.Add(tmpFormu.NativeStrategyKey, true);
                                }
                            }
                        }
                    }
                }
                if (lsFormulas.Count > 0)
                {
                    // Formulas, including the dependents added above, are grouped by author in the
                    // same way as the functions.
                    var authorDic = new Dictionary<string, List<CFuncModel>>();
                    foreach (var fun in lsFormulas)
                    {
                        List<CFuncModel> lsAuthorFuncl;
                        if (TacticService.Instance.IsThirdStratety(fun.Author))
                        {
                            if (authorDic.ContainsKey(fun.Author))
                            {
                                lsAuthorFuncl = authorDic[fun.Author];
                            }
                            else
                            {
                                lsAuthorFuncl = new List<CFuncModel>();
                                authorDic.Add(fun.Author, lsAuthorFuncl);
                            }
                        }
                        else
                        {
                            if (authorDic.ContainsKey(TacticService.LocalAuthor))
                            {
                                lsAuthorFuncl = authorDic[TacticService.LocalAuthor];
                            }
                            else
                            {
                                lsAuthorFuncl = new List<CFuncModel>();
                                authorDic.Add(TacticService.LocalAuthor, lsAuthorFuncl);
                            }
                        }
                        lsAuthorFuncl.Add(fun);
                    }

                    // The flag moves to BatchFormula only when there are formulas, so a batch of
                    // functions only goes from BatchFunc straight to Null.
                    m_eCompileFlag = ECompileStateFlag.BatchFormula;
                    foreach (var pair in authorDic)
                    {
                        string strResult = m_service.BatchCompileFormulas(m_CompilerTacticsSpi, pair.Value);
                        if (!string.IsNullOrEmpty(strResult))
                        {
                            TacticStatusInfo.OutPutString = strResult;                          
                        }
                    }
                }
                m_eCompileFlag = ECompileStateFlag.Null;
            }
            catch (Exception ex)
            {
                TacticStatusInfo.OutPutString = "批量编译出现异常";
                AppendErrorInfos(new List<ErrorInfoModel>() { new ErrorInfoModel(ex) }, null);

                m_eCompileFlag = ECompileStateFlag.Null;
            }
            finally
            {
                // The tip callback is cleared on every path, so a later compile does not forward
                // tips to a stale caller.
                m_CallCompileTipAction = null;
            }
            // This runs after the flag is already Null, so a new operation may start while the
            // invoke records and the chart reload are still pending.
            ActivedSetInvokeRecords();//更新调用记录
            // Only formulas that compiled, are user type and have source are reloaded. Functions
            // are never passed here, because they reach the chart only through formulas.
            ReLoadCompiledTactics(lsFormulas.Where(c => c.IsCompile && c.IsUserType && !c.IsSrcCodeEmpty).ToList());//加载全编后的用户函数与公式
        }


        /// <summary>
        /// This variant compiles a single author's library with the caller's spi and reports
        /// through the spi's tip delegate instead of the status bar. It does not touch the compile
        /// state flag.
        /// </summary>
        public void SyncBatchCompile2(List<CFuncModel> lsFuncs, List<CFuncModel> lsFormulars,CompilerTacticsSpi spi,string author="")
        {
            var htHandledFormulas = new Dictionary<CNativeStrategyKey, bool>(new CNativeStrategyKeyComparer());
            foreach (var formula in lsFormulars)
            {
                if (!htHandledFormulas.ContainsKey(formula.NativeStrategyKey))
                    htHandledFormulas.Add(formula.NativeStrategyKey, true);
            }
            try
            {
                // Functions go to the service in one call, with no grouping by author. The author
                // argument is used only in messages and in the third-party check at the end.
                spi.Reset();//编译前都需要调用的一个方法
                if (lsFuncs.Count > 0)
                {                    
                    var lsNeedCalcFormualsKeys = new List<CNativeStrategyKey>();
                    string strResult = m_service.BatchCompileFunctions(spi, lsFuncs, lsNeedCalcFormualsKeys);
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        if (spi.CompileTipChangeDelegate != null)
                            spi.CompileTipChangeDelegate("公式库:" + author + ", 批量编译函数出错:" + strResult);                      
                    }
                    foreach (var key in lsNeedCalcFormualsKeys)
                    {
                        if (!htHandledFormulas.ContainsKey(key))//需要单独重新编译公式
                        {
                            var tmpFormu = m_service.GetLocalStrategy(key);
                            if (tmpFormu != null)
                            {
                                // As in SyncBatchCompile, dependent formulas are appended to the
                                // caller's lsFormulars, so the list the caller passed in grows.
                                lsFormulars.Add(tmpFormu);//添加到重新编译公式列表中
                                htHandledFormulas.Add(tmpFormu.NativeStrategyKey, true);
                            }
                        }
                    }                   
                }
                if (lsFormulars.Count > 0)
                {
                    string strResult = m_service.BatchCompileFormulas(spi, lsFormulars);
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        if (spi.CompileTipChangeDelegate != null)
                            spi.CompileTipChangeDelegate("公式库:" + author + ", 批量编译公式出错:" + strResult);                        
                    }                   
                }
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the tip delegate. No ErrorInfoModel is added
                // to the error list on this path.
                if (spi.CompileTipChangeDelegate != null)
                    spi.CompileTipChangeDelegate("公式库:" + author + ", 批量编译出现异常:" + ex.Message);              
            }
            // Third-party libraries skip the invoke-record refresh and the chart reload.
            if (!TacticService.Instance.IsThirdStratety(author))
            {
                ActivedSetInvokeRecords();//更新调用记录
                ReLoadCompiledTactics(lsFormulars.Where(c => c.IsCompile && c.IsUserType && !c.IsSrcCodeEmpty).ToList());//加载全编后的用户函数与公式
            }
        }
        #endregion 批量编译

        #region 编译当前用户公式

        /// <summary>
        /// CompileCurrent passes true to compile only the current tactic. CompileSingle passes
        /// false, which also lets dependent user formulas be reloaded after a user function
        /// compiles.
        /// </summary>
        private void CompileCurrent_Executed()
        {
            CompileSingle(true);
        }
        private void CompileSingle_Executed()
        {
            CompileSingle(false);
        }

        private void CompileSingle(bool bOnlyCurrent)
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            var documentViewModel = ActivedDocumentViewModel;
            if (documentViewModel == null)
                return;
            var clfunModel = documentViewModel.GetCurrentFuncModel();
            // Compiling a single function does not recompile the formulas that use it, so the user
            // must confirm this first.
            if (clfunModel.TacticsCategory == ETacticsCategory.Func)
            {//编译函数
                if (MessageBoxService.ShowMessage(string.Format("请确认仅编译函数{0}，若想同时编译受影响的公式，请取消后点击批量编译", clfunModel.Code),
                    "确认", MessageButton.OKCancel) != MessageResult.OK)
                {
                    return;
                }
            }
            TacticStatusInfo.OutPutString = "正在编译";
            m_eCompileFlag = ECompileStateFlag.Single;
            m_service.SetErrorInfos(null, null);

            ShowOutputInfos();
            // The document is saved on the UI thread before the background compile starts.
            documentViewModel.Save();
            // The flag is reset inside the try or the catch, before the invoke records and the
            // reload run, so those last steps happen after the IDE already reports idle.
            new Task(() =>
            {
                string strResult = null;
                // The active tactic is read inside the task, so it reflects whatever document is
                // active when the task runs, which may differ from documentVmodel.
                var tmpModel = GetActiveTactic();
                var lsFormulars = new List<CFuncModel>();
                // A single compile uses its own copy of the shared spi. Its IsHaveCompileError
                // then reflects only this compile.
                var tmpSpi = GetNewSpi();
                try
                {
                    tmpSpi.Reset();
                    // SaveCompile fills lsFormulars with the dependent formulas. They are used
                    // only for a user function compiled with bOnlyCurrent false.
                    strResult = documentViewModel.SaveCompile(tmpSpi, lsFormulars, bOnlyCurrent);                       
                    if (!string.IsNullOrEmpty(strResult))
                    {
                        TacticStatusInfo.OutPutString = strResult;
                    }
                    m_eCompileFlag = ECompileStateFlag.Null;
                }
                catch (Exception ex)
                {
                    TacticStatusInfo.OutPutString = string.Format("{0}{1}编译出现异常", 
                        clfunModel.TacticsCategory == ETacticsCategory.Func ? "函数" : "公式",  clfunModel.Code);
                    AppendErrorInfos(new List<ErrorInfoModel>() { new ErrorInfoModel(ex) }, null);
                    m_eCompileFlag = ECompileStateFlag.Null;
                }
                // Invoke records are refreshed on the document that was compiled, not on whatever
                // tab is active now.
                documentViewModel.SetInvokeRecords();//更新调用记录
                var lsRefreshFormulars = new List<CFuncModel>();
                // Formulas are reloaded only when there is no result message and the spi recorded
                // no compile error.
                if (tmpModel != null && string.IsNullOrEmpty(strResult) && !tmpSpi.IsHaveCompileError)//都编译成功
                {
                    // Example: a compiled user formula with source reloads itself. A user function
                    // compiled with bOnlyCurrent false reloads its compiled dependents from
                    // lsFormulars, and one compiled with bOnlyCurrent true reloads nothing.
                    if (tmpModel.TacticsCategory == ETacticsCategory.Formular && tmpModel.IsUserType)
                    {
                        if (tmpModel.IsCompile && !tmpModel.IsSrcCodeEmpty)
                        {
                            lsRefreshFormulars.Add(tmpModel);
                        }
                    }
                    else if (tmpModel.IsUserType && !bOnlyCurrent)
                    {
                        lsRefreshFormulars.AddRange(lsFormulars.Where(c => c.IsCompile && c.IsUserType && !c.IsSrcCodeEmpty));//加载依赖的用户公式
                    }
                }
                ReLoadCompiledTactics(lsRefreshFormulars);//加载依赖的用户公式
            }).Start();
        }

        /// <summary>
        /// Updates CompileHints as a side effect when an editor is active. The tree branch leaves
        /// the hint as it was.
        /// </summary>
        private bool CompileSingle_CanExecuted()
        {
            if (ActivedDocumentViewModel == null)
                return false;
            if (ActivedDocumentViewModel is DocumentViewModel)
            {
                if ((ActivedDocumentViewModel as DocumentViewModel).FuncModel.TacticsCategory == ETacticsCategory.Func)
                {
                    CompileHints = "编译并保存当前用户函数，并编译其相关用户函数";
                }
                else
                {
                    CompileHints = "编译并保存当前公式";
                }
                return (ActivedDocumentViewModel as DocumentViewModel).FuncModel.IsUserType;
            }
            else if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                CFuncModel tactic = null;
                var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    tactic = m_service.CurrentFunc;                   
                }
                else//公式树
                {
                    tactic = m_service.CurrentFormula;                   
                }
                return tactic != null && tactic.IsUserType && !tactic.IsSrcCodeEmpty;
            }
            return false;
        }
        #endregion 编译当前用户公式

        /// <summary>
        /// Same rule as CompileSingle_CanExecuted, but it does not touch CompileHints.
        /// </summary>
        private bool CompileCurrent_CanExecuted()
        {
            if (ActivedDocumentViewModel == null)
                return false;
            if (ActivedDocumentViewModel is DocumentViewModel)
            {                
                return (ActivedDocumentViewModel as DocumentViewModel).FuncModel.IsUserType;
            }
            else if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                CFuncModel tactic = null;
                var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    tactic = m_service.CurrentFunc;
                }
                else
                {
                    tactic = m_service.CurrentFormula;
                }
                return tactic != null && tactic.IsUserType && !tactic.IsSrcCodeEmpty;
            }
            return false;
        }


        /// <summary>
        /// Two modes. A writable, non-empty editor may upgrade only its own text. Otherwise, or
        /// when a wider option is chosen, every user function and formula with source is upgraded
        /// on a task after a confirmation.
        /// </summary>
        private void CheckReplace_Executed()
        {
            if (m_eCompileFlag != ECompileStateFlag.Null)
            {
                ShowCompilingMsgBox();
                return;
            }
            var doc = ActivedDocumentViewModel as DocumentViewModel;
            // The scope dialog appears only here. With the manager view, or with an empty or
            // read-only editor, the method goes straight to the all-sources confirmation.
            if (doc?.FuncModel != null && !doc.FuncModel.IsReadOnly && !string.IsNullOrWhiteSpace(doc.DocumentContent))
            {
                var uc = new CheckReplaceOption();
                ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions("替换范围选择", uc.Size));
                switch (uc.Option)
                {
                    case ECheckReplaceOption.Cancel:
                        return;
                    case ECheckReplaceOption.Current:
                        CodeReplaceService.Instance.CheckInitRegex();
                        // Upgrading only the current document changes its text in the editor.
                        // Nothing is saved, and the global flag is not set.
                        doc.ChangeText(
                            CodeReplaceService.Instance.GetReplaceContent(doc.DocumentContent, doc.FuncModel.TacticsCategory == ETacticsCategory.Formular));
                        return;
                    default:
                        break;
                }
            }
            if (MessageBoxService.ShowMessage("代码升级全部用户源码，该操作不可逆(可以先手动有源码导出做好备份)，且会中断所有用户策略的运行，确认要继续代码升级？",
                "提示", MessageButton.OKCancel, MessageIcon.Question) != MessageResult.OK)
            {
                return;
            }
            m_eCompileFlag = ECompileStateFlag.Replace;
            TacticStatusInfo.OutPutString = "正在代码升级";
            // Both lists are read on the UI thread before the task starts, so tactics added later
            // are not upgraded.
            var lsFuncs = m_service.ReadFilterFuncs(c => c.IsUserType && !c.IsSrcCodeEmpty);
            var lsFormulas = m_service.ReadFilterFormulars(c => c.IsUserType && !c.IsSrcCodeEmpty);
            // The status text and flag were set on the UI thread just before, so
            // ShowCompilingMsgBox reports the upgrade for as long as it runs.
            Task.Run(() =>
            {
                try
                {
                    m_service.CheckReplaceContent(lsFuncs, lsFormulas);
                }
                catch (Exception ex)
                {
                    // On failure the flag is reset here and the method returns, so open documents
                    // are not reloaded.
                    m_eCompileFlag = ECompileStateFlag.Null;
                    TacticStatusInfo.OutPutString = "代码升级出现异常";
                    m_service.SetErrorInfos(new List<ErrorInfoModel>() { new ErrorInfoModel(ex) }, null);
                    return;
                }
                if (UIUpdate != null)
                {
                    // Reloading documents and resetting the flag are marshalled to the UI thread
                    // when UIUpdate is provided. The flag stays CodeUpdate until this runs.
                    UIUpdate(() => CloseDocuments());
                }
                else
                {
                    CloseDocuments();
                }
            });         
        }

        /// <summary>
        /// Reloads the text of open user-type editors with CheckResetText instead of closing them,
        /// and then ends the upgrade by resetting the flag and the status text.
        /// </summary>
        private void CloseDocuments()
        {
            foreach (ITacticDocument doc in m_htOpenedTacticDocument.Keys)
            {
                var document = doc as DocumentViewModel;
                if (document != null && document.FuncModel.IsUserType)
                {
                    document.CheckResetText();
                }
            }
            m_eCompileFlag = ECompileStateFlag.Null;
            TacticStatusInfo.OutPutString = "代码升级完成";
        }

        #endregion 编译相关操作

        private void Paste_Executed()
        {
        }
        private void Cut_Executed()
        {
        }
        private void Copy_Executed()
        {
        }
        /// <summary>
        /// Precondition shared by these edit commands: ActivedDocumentViewModel must be non-null,
        /// because Fire is called on it directly.
        /// </summary>
        private void DeleteText_Executed()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.DeleteText);
        }
        private void TextCapitalize_Executed()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.TextCapitalize);
        }
        private void TextLowerCase_Executed()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.TextLowerCase);
        }
        private void BlockComment_Executed()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.BlockComment);
        }
        private void LineComment_Executed()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.LineComment);
        }
        private void UnLineComment_Executed()//取消行注释
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.UnLineComment);
        }

        private void AutoFinished_Executed()//自动完成
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.AutoFinished);
        }

        private void GrammarHints_Executed()//函数语法提示
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.GrammarHints);
        }

        private void SelectAll_Executed()//全选
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.SelectAll);
        }

        /// <summary>
        /// Opens the find dialog through the view callback in find mode, carrying the selected
        /// text. Any other parameter type does nothing.
        /// </summary>
        private void Search_Executed(Object obj)
        {
            if (obj is TBFindReplaceEventArgs)//界面上添加查找替换的时候的回调
            {
                var arg = obj as TBFindReplaceEventArgs;
                if (ShowFindReplactDialogAction != null)
                    ShowFindReplactDialogAction(new TBFindReplaceDisplayEventArgs() {  DisplayMode = EFindReplaceMode.EFindReplaceMode_Find, SelectedText = arg.SelectedText });
                return;
            }
        }
        /// <summary>
        /// Public counterpart of Search_Executed that opens the same dialog in replace mode.
        /// </summary>
        public void Replace_Executed(Object obj)
        {
            if (obj is TBFindReplaceEventArgs)//界面上添加查找替换的时候的回调
            {
                var arg = obj as TBFindReplaceEventArgs;
                if (ShowFindReplactDialogAction != null)
                    ShowFindReplactDialogAction(new TBFindReplaceDisplayEventArgs() {  DisplayMode= EFindReplaceMode.EFindReplaceMode_Replace, SelectedText=arg.SelectedText });
                return;
            }
        }
        private void HandleSearchNext()//搜索下一个
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.SearchNext);
        }
        private void HandleFindPre()//查找上一个
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.FindPre);
        }

        private void HandleFindNext()//查找下一个
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.FindNext);
        }
        private void HandleReplaceSingle()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.ReplaceSingle);
        }
        private void HandleReplaceAll()
        {
            ActivedDocumentViewModel.Fire(EDocumentAction.ReplaceAll);
        }

        /// <summary>
        /// 高级查找
        /// </summary>
        private void FullTextSearch_Executed()
        {
            // The search pane is brought forward only when the view model reports a result after
            // the dialog closes. A cancelled or empty search leaves the panes as they were.
            SearchAllTacticUC uc = new SearchAllTacticUC();
            SearchAllTacticViewModel viewModel = uc.ViewModel;
            viewModel.Init(string.Empty);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc,
                new FormOptions(viewModel.Title as string, uc.Size));
            if (!viewModel.IsResultSearch)
            {
                return;
            }
            ShowSearchInfos();
        }
        /// <summary>
        /// 跳转到行
        /// </summary>
        private void GotoLine_Executed()
        {
            // Works for any active document type, including the manager view, because
            // ReadGotoLineEventArgs belongs to ITacticDocument.
            ITacticDocument activeDocViewModel = ActivedDocumentViewModel;
            if (activeDocViewModel == null)
            {
                return;
            }
            GotoLineUC ucGotoLine = new GotoLineUC();
            GotoLineViewModel viewModel = ucGotoLine.ViewModel;
            // The dialog starts with the current line as the target and shows MaxLine as its upper
            // limit.
            CGotoLineEventArgs param = activeDocViewModel.ReadGotoLineEventArgs();
            viewModel.GotoLine = viewModel.CurrentLine = param.CurrentLine;
            viewModel.MaxLine = param.MaxLine;
            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucGotoLine, new FormOptions("跳转到行", ucGotoLine.Size)) != DialogResult.OK)
            {
                return;
            }
            int nGotoLine = viewModel.GotoLine;
            // The target line is clamped to the range 1 to MaxLine. For example, 0 becomes 1, and
            // 500 with MaxLine 120 becomes 120.
            if (nGotoLine < 1)
            {
                nGotoLine = 1;
            }
            else if (nGotoLine > viewModel.MaxLine)
            {
                nGotoLine = viewModel.MaxLine;
            }
            activeDocViewModel.FireGotoLine(new GotoLineModel() { Type = EGotoLineType.GotoLine, Line = nGotoLine });
        }
        /// <summary>
        /// 转到函数声明
        /// </summary>
        private void GoFuncDeclare_Executed()
        {
            if (ActivedDocumentViewModel == null)
            {
                return;
            }
            ActivedDocumentViewModel.OpenCurrentWordFunc();
        }

        /// <summary>
        /// 打开并定位到指定行列，供 错误信息与搜搜信息 转到使用
        /// </summary>
        /// <param name="findTactic"></param>
        /// <param name="gotoLineModel"></param>
        public void OpenAndGotoLine(CFuncModel findTactic, GotoLineModel gotoLineModel)
        {
            if (!CheckTacticPwd(findTactic))
            {
                return;
            }
            ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocumentSync(findTactic);
            if (gotoLineModel.Line < 1)
                gotoLineModel.Line = 1;
            if (gotoLineModel.Col < 1)
                gotoLineModel.Col = 1;
            // The document is created first, and the jump waits 500 ms before acting on whatever
            // document is active then. The one-shot timer stops itself on its first tick.
            var timer = new Timer() { Interval = 500 };
            timer.Tick += (obj, ev) => 
            {
                timer.Stop();
                ActivedDocumentViewModel.FireGotoLine(gotoLineModel);
            };
            timer.Start();
        }

        #endregion 编辑栏命令

        #region 字符栏命令

        private void Undo_Executed()
        {
        }

        private void Redo_Executed()
        {
        }

        /// <summary>
        /// The active editor applies the font change itself. RefreshOtherFonts then copies the
        /// desktop font to the other editors when the desktop flag says the font changed.
        /// </summary>
        private void Font_Executed()
        {
            if (ActivedDocumentViewModel == null)
                return;
            ActivedDocumentViewModel.Fire(EDocumentAction.Font);
            RefreshOtherFonts();
        }
        private void ZoomIn_Executed()
        {
            if (ActivedDocumentViewModel == null)
                return;
            ActivedDocumentViewModel.Fire(EDocumentAction.ZoomIn);
            RefreshOtherFonts();
        }
        private void ZoomOut_Executed()
        {
            if (ActivedDocumentViewModel == null)
                return;
            ActivedDocumentViewModel.Fire(EDocumentAction.ZoomOut);
            RefreshOtherFonts();
        }
        public void RefreshOtherFonts()
        {
            // The change flag is cleared before other documents are updated, so only the first
            // refresh after a change applies it. The active document already has the new font.
            if (!m_IDEUserDesktop.FontChanged)
                return;
            m_IDEUserDesktop.FontChanged = false;
            var txtFont = m_IDEUserDesktop.TextFont;
            // Only inactive editors are updated. The manager view and other non-editor documents
            // are skipped by the type check.
            foreach (ITacticDocument doc in m_htOpenedTacticDocument.Keys)
            {
                if (!doc.IsActive)
                {                 
                    var document = doc as DocumentViewModel;
                    if (document != null)
                    {
                        document.ChangeTextFont(txtFont);
                    }
                }                
            }
        }
        /// <summary>
        /// Same one-shot flag pattern as RefreshOtherFonts, applied to the zoom factor of every
        /// inactive editor.
        /// </summary>
        public void RefreshOtherZoomFactors()
        {
            if (!m_IDEUserDesktop.ZoomFactorChanged)
                return;
            m_IDEUserDesktop.ZoomFactorChanged = false;
            var zoomFactor = m_IDEUserDesktop.ZoomFactor;
            foreach (ITacticDocument doc in m_htOpenedTacticDocument.Keys)
            {
                if (!doc.IsActive)
                {
                    var document = doc as DocumentViewModel;
                    if (document != null)
                    {
                        document.ChangeTextZoomFactor(zoomFactor);
                    }
                }
            }
        }

        /// <summary>
        /// 导航栏可见状态
        /// </summary>
        public bool NavigateVisible
        {
            // Pane visibility lives in the desktop settings. Each setter writes the settings file
            // at once and raises change notification even when the value did not change.
            get
            {
                return m_IDEUserDesktop.ShowNavigation;
            }
            set
            {
                m_IDEUserDesktop.ShowNavigation = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
                RaisePropertyChanged(() => NavigateVisible);
            }
        }
        /// <summary>
        /// 编辑栏可见状态
        /// </summary>
        public bool ToolBarVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowToolBar;
            }
            set
            {
                m_IDEUserDesktop.ShowToolBar = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
                RaisePropertyChanged(() => ToolBarVisible);
            }
        }
        /// <summary>
        /// 属性栏窗体可见状态
        /// </summary>
        public bool PropertyInfoVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowProportyInfo;
            }
            set
            {
                m_IDEUserDesktop.ShowProportyInfo = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
                RaisePropertyChanged(() => PropertyInfoVisible);
            }
        }
        /// <summary>
        /// 公式或函数引用关系视图窗体可见状态
        /// </summary>
        public bool InvokeInfoVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowInvokeInfo;
            }
            set
            {
                m_IDEUserDesktop.ShowInvokeInfo = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
                RaisePropertyChanged(() => InvokeInfoVisible);
            }
        }
        /// <summary>
        /// 输出信息窗体可见状态
        /// </summary>
        public bool OutPutVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowOutput;
            }
            set
            {
                // Showing the output pane also selects tab 0. SearchVisible selects tab 1, and
                // ShowOutputInfos and ShowSearchInfos rely on these two indexes.
                m_IDEUserDesktop.ShowOutput = value;
                // The combined visibility is raised because it depends on this value.
                RaisePropertyChanged(() => OutPutAndSearchVisible);
                RaisePropertyChanged(() => OutPutVisible);
                if (value)
                    SelectOutIndex = 0;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
            }
        }
        /// <summary>
        /// 搜索结果信息窗体可见状态
        /// </summary>
        public bool SearchVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowSearch;
            }
            set
            {
                m_IDEUserDesktop.ShowSearch = value;
                RaisePropertyChanged(() => OutPutAndSearchVisible);
                RaisePropertyChanged(() => SearchVisible);
                if (value)
                    SelectOutIndex = 1;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
            }
        }

        public bool OutPutAndSearchVisible
        {
            get
            {
                return OutPutVisible || SearchVisible;
            }
        }

        /// <summary>
        /// 状态栏可见状态
        /// </summary>
        public bool StatusInfoVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowStatus;
            }
            set
            {
                m_IDEUserDesktop.ShowStatus = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
                RaisePropertyChanged(() => StatusInfoVisible);
            }
        }
        /// <summary>
        /// 行号可见状态，由状态栏行号复选框操作
        /// </summary>
        public bool LineNumVisible
        {
            // Unlike the pane setters, LineNumVisible and WordspaceVisible save the value but
            // raise no property change.
            get
            {
                return m_IDEUserDesktop.ShowLineNum;
            }
            set
            {
                m_IDEUserDesktop.ShowLineNum = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
            }
        }
        /// <summary>
        /// 行号可用状态
        /// </summary>
        public bool LineNumEnable
        {
            // Enabled only while a document is active. The ActivedDocumentViewModel setter
            // switches LineNumEnable and WordSpaceEnable together.
            get { return GetProperty(() => LineNumEnable); }
            set { SetProperty(() => LineNumEnable, value); }
        }
        public bool WordSpaceEnable
        {
            get { return GetProperty(() => WordSpaceEnable); }
            set { SetProperty(() => WordSpaceEnable, value); }
        }
        /// <summary>
        /// 空白可见状态，由状态栏空白复选框操作
        /// </summary>
        public bool WordspaceVisible
        {
            get
            {
                return m_IDEUserDesktop.ShowWordSpace;
            }
            set
            {
                m_IDEUserDesktop.ShowWordSpace = value;
                CUserTacticIDEDesktop.Serializer(m_IDEUserDesktop);
            }
        }   
        /// <summary>
        /// 0 selects the output tab and 1 the search tab, as set by the visibility setters and the
        /// Show*Infos helpers.
        /// </summary>
        public int SelectOutIndex
        {
            get { return GetProperty(() => SelectOutIndex); }
            set { SetProperty(() => SelectOutIndex, value); }
        }

        /// <summary>
        /// Shared status object from the service. OutPutString is written from both the UI thread
        /// and the background tasks in this class.
        /// </summary>
        public CTacticStatusInfo TacticStatusInfo
        {
            get
            {
                return m_service.TacticStatusInfo;
            }
        }

        #endregion 字符栏命令

        #region 工具栏命令

        #region 导入导出       
        //打开公式导出界面,如果当前用户公式树有选中，则进行自动选中
        private void ShowTacticExport()
        {
            // Items are preselected only from the manager tree, and read-only items are skipped.
            // From an editor tab the dialog opens with nothing preselected.
            List<CFuncModel> funcs = new List<CFuncModel>();
            var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
            if (tmViewModel != null)
            {
                CheckResetSelecteds();                  
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    funcs.AddRange(m_service.SelectedFuncs.Where(c => !c.IsReadOnly));
                }
                else
                {
                    funcs.AddRange(m_service.SelectedFormuals.Where(c => !c.IsReadOnly));
                }
            }
            var exportTacticUC = new TacticExportUC();
            var viewModel = exportTacticUC.ViewModel;
            viewModel.InitAddedTactics(funcs);
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(exportTacticUC, new FormOptions(viewModel.Title as string, exportTacticUC.Size));
        }

        //打开公式导入界面
        private void ShowTacticImport()
        {
            // The dialog performs the import. Afterwards its view model reports whether it
            // succeeded, what kind of import it was and which functions and formulas were
            // imported.
            TacticImportUC uc = new TacticImportUC();
            TacticImportViewModel viewModel = uc.ViewModel;
            viewModel.ClearLastImorts();
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions(viewModel.Title as string, uc.Size));
            // An automatic batch compile runs only for content imports with compile enabled, and
            // only while nothing else is running.
            if (viewModel.bResultOK && viewModel.IsContentType && viewModel.EnableCompileAll
                && m_eCompileFlag == ECompileStateFlag.Null)//当前没有编译
            {
                // New lists are passed, so the compile does not share the view model's lists,
                // which ClearLastImorts resets at the end while the task may still be running.
                if (viewModel.lsImportFuncs.Count > 0 || viewModel.lsImportFormulas.Count > 0)
                {//存在内容导入成功的用户函数或公式，则执行编译
                    if (viewModel.lsImportFuncs.Count > 0)
                    {
                        TacticStatusInfo.OutPutString = "正在建立依赖关系";
                    }
                    else
                    {
                        TacticStatusInfo.OutPutString = "正在批量编译";
                    }
                    // BatchCompileAsync does not set the flag itself, so BatchFunc must be raised
                    // here first.
                    m_eCompileFlag = ECompileStateFlag.BatchFunc;
                    BatchCompileAsync(new List<CFuncModel>(viewModel.lsImportFuncs),new List<CFuncModel>(viewModel.lsImportFormulas));
                }
            }
            else if(viewModel.bResultOK && !viewModel.IsContentType && viewModel.lsImportFormulas.Count>0)
            {
                // Library imports skip compilation and reload only the user formulas that are
                // already compiled.
                ReLoadCompiledTactics(viewModel.lsImportFormulas.Where(c => c.IsCompile && c.IsUserType).ToList());
                //公式库导入成功需要开启引擎进行计算
            }
            // Import lists are cleared both before and after, so a later dialog never reuses old
            // results.
            viewModel.ClearLastImorts();
        }
        #endregion 导入导出
        //检验策略密码，无密码返回成功
        public bool CheckTacticPwd(CFuncModel tactic)
        {
            // Tactics without source always fail, so they are never opened.
            if (tactic == null || tactic.IsSrcCodeEmpty)
            {
                return false;
            }
            var doc = GetOpenedDocumentViewModel(tactic.Code, tactic.TacticsCategory, tactic.Author);
            // A tactic that is already open skips the password prompt.
            if (doc != null)
            {//策略已经打开，无需检测密码
                return true;                
            }
            if (!tactic.IsUserType || !tactic.IsEncry)
            {//无密码
                return true;
            }
            // Only encrypted user tactics prompt for a password. Failure or cancel returns false.
            return ShowTacticEncry(tactic, true, ETacticEncry.True);
        }
        //无头参数，bOnlyCheck = false:加密操作,bOnlyCheck = true:打开前的密码检测
        public bool ShowTacticEncry(CFuncModel tactic, bool bOnlyCheck, ETacticEncry encry)
        {
            if (tactic == null || tactic.IsSrcCodeEmpty)
            {
                return false;
            }
            // The password action runs inside the dialog, and the result is read from the view
            // model after the dialog closes.
            var encryViewModel = new EncrySettingViewModel(ServiceLocator.Current.GetInstance<ITacticManagerService>());
            encryViewModel.Init(tactic, bOnlyCheck, encry);
            var uc = new TacticExportPwdUC(true);
            uc.CheckPwdAction = (pwd) =>
            {
                encryViewModel.Pwd = pwd;
                return encryViewModel.Do();
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(uc, new FormOptions(encryViewModel.Title as string, uc.Size));
            return encryViewModel.IsResultOK;
        }
        #endregion 工具栏命令

        #region  打开文档
        private void AppendOpenedTacticDocument(ITacticDocument tacticdocument)
        {
            if (m_htOpenedTacticDocument.ContainsKey(tacticdocument))
                return;
            // The dictionary works as a set of opened documents. The bool values are unused, and
            // re-activating a document adds nothing.
            m_htOpenedTacticDocument.Add(tacticdocument, false);
        }
        /// <summary>
        /// Removes only the bookkeeping entry, and removing a document that is not present does
        /// nothing. Callers remove the view and region items themselves.
        /// </summary>
        public void CloseOpenedTacticDocument(ITacticDocument tacticdocument)
        {
            m_htOpenedTacticDocument.Remove(tacticdocument);
        }

        #endregion  打开文档

        #region 用户公式

        /// <summary>
        /// Recomputes the cached *CommandEnable properties, including Save and Save All. It does
        /// not call RaiseCanExecuteChanged on the DelegateCommand objects.
        /// </summary>
        public void CommandsRaiseCanExecuteChanged()
        {
            HandleCurrentDocumentChangedCommandEnable();
        }

        public ITacticDocument ActivedDocumentViewModel
        {
            get { return m_ActivedDocumentViewModel; }
            // Setting the active document registers it as opened, refreshes the status and invoke
            // panes, and then recomputes command availability. Null clears those panes.
            set
            {
                // The field is assigned before the refresh calls, so anything they read through
                // ActivedDocumentViewModel already sees the new document.
                m_ActivedDocumentViewModel = value;
                if (m_ActivedDocumentViewModel != null)
                {
                    AppendOpenedTacticDocument(value);
                    m_ActivedDocumentViewModel.FireRefreshRowColStatusInfo();//刷新行列状态信息
                    m_ActivedDocumentViewModel.SetInvokeRecords();//刷新函数引用或调用关系树
                    LineNumEnable = true;
                    WordSpaceEnable = true;
                }
                else
                {
                    TacticStatusInfo.ResetInfo(null);
                    TacticStatusInfo.ResetInfo(-1, -1);
                    ServiceLocator.Current.GetInstance<FuncInvokeTreeViewModel>().Init(0, null, null);//清空函数引用或调用关系树
                    ServiceLocator.Current.GetInstance<FuncPropertyViewModel>().Init(null);//清空函数属性
                    LineNumEnable = false;
                    WordSpaceEnable = false;
                }
                RaisePropertyChanged(() => IsEditBarVisible);
                RaisePropertyChanged(() => IsEditToolEnable);
                CommandsRaiseCanExecuteChanged();
            }
        }
        /// <summary>
        /// Read-only state is picked up when the active document changes, because the setter is
        /// where IsEditToolEnable is raised.
        /// </summary>
        public bool IsEditBarVisible
        {
            get
            {
                return ActivedDocumentViewModel is DocumentViewModel;
            }
        }
        public bool IsEditToolEnable
        {
            get
            {
                return ActivedDocumentViewModel is DocumentViewModel && !(ActivedDocumentViewModel as DocumentViewModel).bReadOnly;
            }
        }

        public object ActiveFuncInfo
        {
            get;
            set;
        }

        /// <summary>
        /// An editor tab gives its own model, and the manager view gives the current item of its
        /// visible tree page, not the selection. Any other document type, or no document, gives
        /// null.
        /// </summary>
        private CFuncModel GetActiveTactic()
        {
            if (ActivedDocumentViewModel == null)
                return null;
            CFuncModel tactic = null;
            if (ActivedDocumentViewModel is DocumentViewModel)//当前为源码编辑器
            {
                tactic = (ActivedDocumentViewModel as DocumentViewModel).FuncModel;
            }
            else if (ActivedDocumentViewModel is TacticManagerViewModel)
            {
                var tmViewModel = ActivedDocumentViewModel as TacticManagerViewModel;
                if (tmViewModel.ActivePageType == ETacticManagerPageType.Func)
                {
                    tactic = m_service.CurrentFunc;
                }
                else//公式树
                {
                    tactic = m_service.CurrentFormula;
                }
            }
            return tactic;
        }
        #endregion 用户公式

        #region 其他

        /// <summary>
        /// 关闭所有未保存文件
        /// </summary>
        /// <param name="e"></param>
        public void Close(CancelEventArgs e)
        {
            List<ITacticDocument> lsAllDocuments = new List<ITacticDocument>();
            lsAllDocuments.AddRange(m_htOpenedTacticDocument.Keys);
            var lsRemoveDocument = new List<string>();
            foreach (var doc in lsAllDocuments)
            {
                if (doc is TacticManagerViewModel)
                    continue;
                // Closing stops at the first document that refuses, and the shutdown is cancelled.
                // The manager view is never closed here.
                if (!doc.Close())//函数管理根节点主动关闭
                {
                    e.Cancel = true;
                    break;
                }
                lsRemoveDocument.Add(doc.Key);
                CloseOpenedTacticDocument(doc);
            }
            if (lsRemoveDocument.Count > 0)
            {
                if (RemoveDocumentAction != null)
                    RemoveDocumentAction(lsRemoveDocument);
            }
        }

        #endregion 其他

        #region 错误信息窗体

        /// <summary>
        /// Example: messages " " and "x" produce a single entry for "x", and a null list gives an
        /// empty list rather than null.
        /// </summary>
        private List<ErrorInfoModel> GetErrorInfos(string author, List<NativeLineErrorMsg> lsErrors, ErrorInfoLevel level)
        {
            var lsErrorInfos = new List<ErrorInfoModel>();
            if (lsErrors != null)
            {
                foreach (NativeLineErrorMsg error in lsErrors)
                {
                    // Blank messages are skipped. This assumes strMsg is never null.
                    if (string.IsNullOrEmpty(error.strMsg.Trim()))
                        continue;
                    lsErrorInfos.Add(new ErrorInfoModel(author, error, level));
                }
            }
            return lsErrorInfos;
        }
        /// <summary>
        /// Null and empty lists are ignored, so callers can pass filtered lists without checking
        /// them first.
        /// </summary>
        private void ReLoadCompiledTactics(List<CFuncModel> lsFormulars)
        {
            if (lsFormulars == null || lsFormulars.Count < 1)
                return;
            // Chart reload is marshalled through UIUpdate when it is set, because callers run on
            // background tasks.
            if (UIUpdate != null)
            {
                UIUpdate(() =>
                {
                    InternalReLoadCompiledTactics(lsFormulars);
                });
            }
            else
            {
                InternalReLoadCompiledTactics(lsFormulars);
            }

        }
        /// <summary>
        /// Errors are shown in a message box instead of being thrown. Through UIUpdate this runs on
        /// the UI thread; otherwise it runs on the caller's thread.
        /// </summary>
        private void InternalReLoadCompiledTactics(List<CFuncModel> lsFormulars)
        {
            try
            {
                m_service.ReLoadCompiledTactics(lsFormulars);
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message, "错误", MessageButton.OK, MessageIcon.Error);
            }
        }
        /// <summary>
        /// Called on the UI thread before the delete flag is raised, with the full list of selected
        /// tactics, functions included.
        /// </summary>
        private void RemoveTacticsFromChart(List<CFuncModel> lsFormulars)
        {
            if (lsFormulars == null || lsFormulars.Count < 1)
                return;
            try
            {
                // Failures are reported in a message box instead of being thrown, so deletion
                // continues.
                m_service.RemoveTactics(lsFormulars);
            }
            catch (Exception ex)
            {
                MessageBoxService.ShowMessage(ex.Message, "错误", MessageButton.OK, MessageIcon.Error);
            }
        }

        /// <summary>
        /// Each property is set only when it differs, so repeated calls do not rewrite the desktop
        /// settings file through the OutPutVisible setter.
        /// </summary>
        private void ShowOutputInfos()
        {
            if(!OutPutVisible)
            {
                OutPutVisible = true;
            }
            if(SelectOutIndex !=0)
            {
                SelectOutIndex = 0;
            }
        }
        private void ShowSearchInfos()
        {
            if (!SearchVisible)
            {
                SearchVisible = true;
            }
            if (SelectOutIndex != 1)
            {
                SelectOutIndex = 1;
            }
        }
        #endregion 错误信息窗体
    }
}
