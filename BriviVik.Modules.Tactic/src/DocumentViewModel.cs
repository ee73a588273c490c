/*
 * Holds one editor document for a function or formula. It keeps the text, the modified and
 * read-only state, and the view callbacks and events that drive the editor. Assigning FuncModel
 * loads the text and read-only state, clears the modified flag, and replays any goto-line request
 * that FireGotoLine stored while the content was still empty. ChangeText, CheckResetText, Save,
 * SaveCompile and Close all share FuncModel.IsModified: edits set it, and saves or reloads clear
 * it through SetModified. The view registers caption and content callbacks with the Registor
 * methods and drops them with ManualClose. Fire turns menu actions into view events.
 */
using System;
using System.Drawing;
using System.Linq.Expressions;
using System.ComponentModel.Composition;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Services.Tactic;
using DevExpress.Mvvm;//MessageResult
using BriviVik.Common;//Resources
using torsafen;
using System.Collections.Generic;
using ZenleTec.Modules.Tactic.AvalonEdit;
using Microsoft.Practices.ServiceLocation;//ServiceLocator
using ZenleTec.Modules.Tactic.config;

namespace ZenleTec.Modules.Tactic.Views
{
    [Export(typeof(DocumentViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class DocumentViewModel : TBViewModel, ITacticDocument
    {
        /// <summary>
        /// Service used to save, compile, delete and look up tactics, and to update the status-bar
        /// info and help links.
        /// </summary>
        private ITacticManagerService m_service;
        private CFuncModel m_FuncModel;
        /// <summary>
        /// Goto-line request that is held back while the document has no content; the FuncModel
        /// setter replays it once a model is assigned.
        /// </summary>
        private GotoLineModel m_GotoLineModel;

        /// <summary>
        /// Callbacks registered by the view. They are called with the new caption after the
        /// modified flag changes and with new text after content changes. ManualClose nulls them,
        /// which is why every call uses ?.
        /// </summary>
        private Action<string> CaptionChangedAction;
        private Action<string> ContentChangedAction;

        [ImportingConstructor]
        public DocumentViewModel(ITacticManagerService service)
        {
            m_service = service;
            // Close prompts to save by default; choosing No in that prompt turns this off, so
            // later Close calls return true at once.
            IsAskedSave = true;
        }

        public String DocumentContent { get; set; }
        public bool IsNewTactic { get; set; }

        //替换命令
        public DelegateCommand ReplaceCommand { get; set; }

        //新建或者用户自建可编辑，来自系统（以资源dll的方式发布）的函数不可编辑
        public bool EnableChange
        {
            get { return !bReadOnly; }
        }

        //公式树删除函数或公式，会关闭对应的document
        //此时不提示保存，因为已弹窗提示过了
        public bool CloseByDelete { get; set; }

        //函数模型
        public CFuncModel FuncModel
        {
            get
            {
                return m_FuncModel;
            }
            // The setter dereferences value straight away, so it must not be null. A null or empty
            // SrcText gives an empty DocumentContent.
            set
            {
                //系统函数任何情况都只能读取文本
                m_FuncModel = value;
                if (!string.IsNullOrEmpty(m_FuncModel.SrcText))
                {
                    DocumentContent = m_FuncModel.SrcText;
                }
                else
                {
                    DocumentContent = string.Empty;
                }
                // Only user types are editable. This is a different flag from
                // FuncModel.IsReadOnly, which SetModified checks.
                this.bReadOnly = !this.FuncModel.IsUserType;
                SetModified(false);
                RaisePropertyChanged("bReadOnly");
                RaisePropertyChanged("EnableChange");

                // Replays the request stored by FireGotoLine. It fires on every later model
                // assignment while the field stays set.
                if (m_GotoLineModel != null)
                {
                    this.GotoLine?.Invoke(this, m_GotoLineModel);
                }
            }
        }

        /// <summary>
        /// The modified flag and caption callback change only when the model's own IsReadOnly is
        /// false. The status-bar reset runs whenever the document is active, whatever the read-only
        /// state.
        /// </summary>
        public void SetModified(bool modified)
        {
            if (!FuncModel.IsReadOnly)
            {
                FuncModel.IsModified = modified;
                CaptionChangedAction?.Invoke(Caption);
            }
            //激活状态下，判断编辑文档函数是否修改
            if (IsActive)
            {
                //设置函数/公式修改
                m_service.TacticStatusInfo.ResetInfo(this.FuncModel);
            }
        }

        //重新关联编辑文档对象函数模型，因为从编译器工作线程回来的此时已是老对象
        public void RefreshUserFuncInstance()
        {
            // Only user functions and user formulas are re-read. The second GetStrategy argument
            // is false for a function and true for a formula. For any other type, or when the
            // lookup returns null, the old model stays. The field is set directly, bypassing the
            // FuncModel setter, so the text, read-only state and modified flag are not reloaded;
            // only IsModified is copied across.
            CFuncModel refreshedModel = null;
            NativeStrategyType stratype = this.FuncModel.TacticsType;
            if (stratype == NativeStrategyType.EStrategyType_UserFunction)
            {
                refreshedModel = m_service.GetStrategy(this.FuncModel.Code, false, this.FuncModel.Author);
            }
            else if (stratype == NativeStrategyType.EStrategyType_UserFormula)
            {
                refreshedModel = m_service.GetStrategy(this.FuncModel.Code, true, this.FuncModel.Author);
            }

            if (refreshedModel != null)
            {
                refreshedModel.IsModified = m_FuncModel.IsModified;
                //重新关联
                m_FuncModel = refreshedModel;
            }
        }

        //刷新
        public void CheckResetText()
        {
            // Unsaved edits win: nothing is reloaded while the model is modified.
            if (FuncModel.IsModified)
            {
                //如果是用户策略，还是保持编辑态为好
                return;
            }

            //重新读取系统来的策略
            DocumentContent = FuncModel.SrcText = TacticService.Instance.GetContent(this.FuncModel.NativeStrategyKey);
            //设置编辑器显示
            ContentChangedAction?.Invoke(DocumentContent);
            //设置非修改状态
            SetModified(false);
        }

        /// <summary>
        /// Called with text from outside the editor: it stores the text, pushes it to the editor
        /// through the content callback, and marks the document modified.
        /// </summary>
        public void ChangeText(string strText)
        {
            DocumentContent = strText;
            //设置编辑器显示
            ContentChangedAction?.Invoke(strText);
            //设置编辑修改
            SetModified(true);
        }

        public bool bReadOnly
        {
            get;
            set;
        }
        /// <summary>
        /// Refreshes the caption whenever the model reports an IsModified change.
        /// </summary>
        private void m_FuncModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (String.Compare(e.PropertyName, "IsModified") == 0)
            {
                //通知界面刷新
                RaisePropertyChanged(() => Caption);
            }
        }
        /// <summary>
        /// 文档唯一Key
        /// </summary>
        public string Key
        {
            get;
            set;
        }
        /// <summary>
        /// Built as a leading space, then Code, then " - Desc" if Desc is non-empty, then "*" if
        /// modified. For example, Code "ma", Desc "avg", modified gives " ma - avg*". The setter
        /// writes only Code.
        /// </summary>
        public string Caption
        {
            get
            {
                string strModified = string.Empty;
                if (FuncModel.IsModified)
                {
                    strModified = "*";
                }
                string desc = FuncModel.Desc;
                if (!string.IsNullOrEmpty(desc))
                {
                    desc = " - " + desc;
                }
                return string.Format(" {0}{1}{2}", FuncModel.Code, desc, strModified);
            }
            set
            {
                FuncModel.Code = value;
                RaisePropertyChanged(() => Caption);
            }
        }

        /// <summary>
        /// The Func category gets the function logo; every other category gets the formula logo.
        /// </summary>
        public Image HeaderImage
        {
            get
            {
                if (FuncModel.TacticsCategory == ETacticsCategory.Func)
                {
                    return Properties.Resources.FuncLogo;
                }
                else
                {
                    return Properties.Resources.FormularLogo;
                }
            }
        }
        public bool IsActive
        {
            get;
            set;
        }
        /// <summary>
        /// 标志函数编辑文档关闭的时候是否弹窗提示
        /// </summary>
        public bool IsAskedSave
        {
            get;
            set;
        }
        public void Update()
        {
        }

        /// <summary>
        /// Returns true when there is nothing to save, without calling the service. IsNewTactic is
        /// cleared before the save result is known.
        /// </summary>
        public bool Save()
        {
            if (!FuncModel.IsModified)
            {
                return true;
            }

			IsNewTactic = false;

            FuncModel.SrcText = DocumentContent;
            // SaveTactic returns null or empty on success. Otherwise it returns an error text,
            // which is shown while the document stays modified and Save returns false.
            var result = m_service.SaveTactic(FuncModel);
            //保存之后，要把函数的编译标志位设置为false，避免在公式层中显示函数的编译为完成
            if (string.IsNullOrEmpty(result))
            {
                FuncModel.IsCompile = false;
            }
            else
            {
                MessageBoxService.ShowMessage(result, "保存提示", DevExpress.Mvvm.MessageButton.OK, DevExpress.Mvvm.MessageIcon.Error);
                return false;
            }

            //重新设置修改标记
            SetModified(false);

            //修改函数属性面板的数据（作者，时间要变化）
            if (IsActive)
            {
                // Re-initialises the shared property panel only for the active document, so that
                // panel shows this model.
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<FuncPropertyViewModel>().Init(FuncModel);
            }

            return true;
        }

        /// <summary>
        /// Saves pending edits first, ignoring the save result, then compiles. Func uses
        /// CompileFunction with an empty key list; any other category uses CompileFormula.
        /// IsCompile is set only when the compiler text is empty and the spi reports no compile
        /// error. The compiler text is returned to the caller.
        /// </summary>
        public string SaveCompile(ZenleTec.Services.Model.NativeSpi.CompilerTacticsSpi spi, System.Collections.Generic.List<CFuncModel> lsAffectFormulars, bool bOnlyCurrent)
        {
            if (FuncModel.IsModified)
            {
                //认为用户的自己的意愿
                IsNewTactic = false;

                FuncModel.SrcText = DocumentContent;
                m_service.SaveTactic(FuncModel);
                //重新设置修改标记
                SetModified(false);
            }

            //编译用户的自定义函数和公式
            string strResult = string.Empty;
			if(FuncModel.TacticsCategory == ETacticsCategory.Func)
			{
			    strResult = this.m_service.CompileFunction(spi, FuncModel, new List<CNativeStrategyKey>(), false);
			}
			else
			{
				strResult = this.m_service.CompileFormula(spi, FuncModel, false);
			}

            //是否已编译的标志
            this.FuncModel.IsCompile = string.IsNullOrEmpty(strResult) && !spi.IsHaveCompileError;
            return strResult;
        }

        public CFuncModel GetCurrentFuncModel()
        {
            return this.FuncModel;
        }

        /// <summary>
        /// Returns true when the document may close. It closes without a prompt when prompting is
        /// off, when the close comes from a delete, when nothing is modified, or when the text
        /// equals SrcText. It refuses while the compiler state is not Null. Otherwise it asks
        /// Yes/No/Cancel.
        /// </summary>
        public bool Close()
        {
            if (!IsAskedSave)
            {
                return true;
            }
            //公式树删除，函数相关公式被删除的提示已统一显示的操作，所以这里不重复显示
            if (CloseByDelete)
            {
                return true;
            }
            //修改标记
            if (!FuncModel.IsModified)
            {
                return true;
            }
            if (string.Compare(FuncModel.SrcText, DocumentContent) == 0)
            {
                return true;
            }

            if (m_service.CompileStateFlag != ECompileStateFlag.Null)
            {
                MessageBoxService.ShowMessage("编译器正忙，请稍后再试！", "保存提示", DevExpress.Mvvm.MessageButton.OK, DevExpress.Mvvm.MessageIcon.Information);
                return false;
            }

            // The prompt names the item a formula for the Formular category and a function for any
            // other category.
            string strCategory = FuncModel.TacticsCategory == ETacticsCategory.Formular ? "公式" : "函数";

            var result = MessageBoxService.ShowMessage(
                         string.Format("是否保存对{0}:{1}的修改?", strCategory, FuncModel.Code),
                         string.Concat(strCategory, "保存"),
                         DevExpress.Mvvm.MessageButton.YesNoCancel,
                         DevExpress.Mvvm.MessageIcon.Question);
            // Cancel keeps the document open.
            if (result == MessageResult.Cancel)
            {
                return false;
            }
            else if (result == MessageResult.No)//不保存要回收掉
            {
                // No: a new tactic that was never saved is deleted through the service. The by-ref
                // count is discarded.
                if (this.IsNewTactic)
                {
                    //操作计数,引用计数
                    int nCount = 0;
                    //方法层公式都是函数
                    if (FuncModel.TacticsCategory == ETacticsCategory.Func)
                    {
                        m_service.DeleteFunction(FuncModel, ref nCount, true);
                    }
                    else
                    {
                        m_service.DeleteFormula(FuncModel, ref nCount, true);
                    }
                }
                IsAskedSave = false;
                return true;
            }
            else
            {
                // Yes: the document closes only if Save succeeds.
                return Save();
            }
        }

        //处理特殊的编辑功能
        public void Fire(EDocumentAction documentaction)
        {
            // Each action raises the matching view event. Editing events pass this document as
            // sender, while the search and replace events pass m_service.SearchModel as sender, so
            // their handlers read search options from it. Actions not listed do nothing.
            switch (documentaction)
            {
                case EDocumentAction.Font:
                    this.Font?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.ZoomIn:
                    this.ZoomIn?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.ZoomOut:
                    this.ZoomOut?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.DeleteText:
                    this.DeleteText?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.TextCapitalize://选定文本大写
                    this.TextCapitalize?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.TextLowerCase://选定文本小写
                    this.TextLowerCase?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.BlockComment://块注释
                    this.BlockComment?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.LineComment://行注释
                    this.LineComment?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.UnLineComment://取消注释
                    this.UnLineComment?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.AutoFinished://自动完成
                    this.AutoFinished?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.GrammarHints://语法提示
                    this.GrammarHints?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.SelectAll://全选
                    this.SelectAll?.Invoke(this, EventArgs.Empty);
                    break;
                case EDocumentAction.SearchNext://搜索
                    this.SearchNext?.Invoke(this.m_service.SearchModel, EventArgs.Empty);
                    break;
                case EDocumentAction.ReplaceSingle://单个替换
                    this.ReplaceSingle?.Invoke(this.m_service.SearchModel, EventArgs.Empty);
                    break;
                case EDocumentAction.ReplaceAll://全部替换
                    this.ReplaceAll?.Invoke(this.m_service.SearchModel, EventArgs.Empty);
                    break;
                case EDocumentAction.FindNext://查找下一处
                    this.FindNext?.Invoke(this.m_service.SearchModel, EventArgs.Empty);
                    break;
                case EDocumentAction.FindPre://查找上一处
                    this.FindPre?.Invoke(this.m_service.SearchModel, EventArgs.Empty);
                    break;
            }
        }

        //读取行列信息
        public CGotoLineEventArgs ReadGotoLineEventArgs()
        {
            // The view's LineInfo handler fills in the args; with no handler the args come back as
            // constructed.
            CGotoLineEventArgs args = new CGotoLineEventArgs();
            this.LineInfo?.Invoke(this, args);

            return args;
        }

        //读取当前字符
        public string ReadCurrentWord()
        {
            // Returns whatever Word the CurrentWord handler set, or the args' initial Word when no
            // handler is attached.
            CCurrentWordEventArgs args = new CCurrentWordEventArgs();
            this.CurrentWord?.Invoke(this, args);
            return args.Word;
        }

        /// <summary>
        /// Looks up the word in lower case among this author's functions and formulas. When there
        /// is no match it falls back to opening help. The password check must pass before a
        /// document is opened.
        /// </summary>
        public void OpenCurrentWordFunc()
        {
            string word = ReadCurrentWord();
            if (string.IsNullOrEmpty(word))
            {
                return;
            }

            string strCode = word.ToLower();
            //查找函数或者公式
            CFuncModel model = m_service.ReadFunc(FuncModel.Author, strCode);
            if (model == null)
            {
                OpenCurrentWordFuncHelp();
                return;
            }
            if (!ServiceLocator.Current.GetInstance<TacticViewModel>().CheckTacticPwd(model))
            {
                return;
            }

            ServiceLocator.Current.GetInstance<IDocumentService>().CreateTacticDocument(model);
        }

        //改变行列状态栏信息
        public void ChangeRowColStatusInfo(int nRow, int nCol)
        {
            this.m_service.TacticStatusInfo.ResetInfo(nRow, nCol);
        }

        public void FireRefreshRowColStatusInfo()
        {
            this.RefreshRowColStatusInfo?.Invoke(this, EventArgs.Empty);
        }

        public void ChangeTextFont(Font font)
        {
            this.ChangeFont?.Invoke(this, font);
        }

        public void ChangeTextZoomFactor(int zoomfactor)
        {
            this.ChangeZoomFactor?.Invoke(this, zoomfactor);
        }

        public void ChangeTextTabWidth(int tabwidth)
        {
            this.ChangeTabWidth?.Invoke(this, tabwidth);
        }

        //转到行
        public void FireGotoLine(GotoLineModel gotoLineModel)
        {
            //如果编辑文档没有加载，初始化之（因为编辑器也是在后面初始化）
            if (string.IsNullOrEmpty(DocumentContent))
            {
                // With empty content the request is stored rather than raised. The FuncModel
                // setter replays it on the next model assignment, including when the model's
                // SrcText itself is empty.
                m_GotoLineModel = gotoLineModel;
                //FuncModel.SrcText实在创建编辑文档视图的时候设置进去的
                return;
            }
            GotoLine?.Invoke(this, gotoLineModel);
        }

        public void SetInvokeRecords()
        {
            m_service.SetInvokeRecords(FuncModel);
        }

        //行编辑显示
        public void EnableLineNumber(bool enable)
        {
        }

        //单词间距
        public void EnableWordSpace(bool enable)
        {
        }

        /// <summary>
        /// Resolves help for the word under the cursor in a fixed order: no word gives general
        /// help, then event-function codes, then system functions, then the author's user functions
        /// or formulas, and when nothing matches, general help. A user model of any other type
        /// produces no help call.
        /// </summary>
        public void OpenCurrentWordFuncHelp()
        {
            string word = ReadCurrentWord();
            if (string.IsNullOrEmpty(word))
            {
                m_service.ExportHelpUri();
                return;
            }

            string strCode = word.ToLower();
            //事件函数SchemaHelper
            if (TBSchemaHelper.Instance.DtEventFunctionCodes.ContainsKey(strCode))
            {
                this.m_service.ExportHelpFuncUri(TBSchemaHelper.Instance.DtEventFunctionCodes[strCode]);
                return;
            }
            //系统函数
            Dictionary<string, string> allCodes = new Dictionary<string, string>();
            // Builds a case-insensitive lookup from lower-case key to original key, so the word
            // "ma" finds system key "MA". Keys differing only in case keep the last one.
            foreach (var key in m_service.SystemFuncAndDeclares.Keys)
            {
                string keylower = key.ToLower();
                allCodes[keylower] = key;
            }
            if (allCodes.ContainsKey(strCode))
            {
                this.m_service.ExportHelpFuncUri(allCodes[strCode]);
                return;
            }
            //查找用户的函数或者公式
            CFuncModel model = m_service.ReadFunc(FuncModel.Author, strCode);
            if (model == null)
            {
                this.m_service.ExportHelpUri();
                return;
            }
            if (model.TacticsType == NativeStrategyType.EStrategyType_UserFunction)
            {
                this.m_service.ExportHelpFuncUri(model.Code);
                return;
            }
            else if (model.TacticsType == NativeStrategyType.EStrategyType_UserFormula)
            {
                this.m_service.ExportHelpFuncUri(model.Code);
            }
        }

        /// <summary>
        /// Raised by Fire and the Change and Read methods; the editor view subscribes to them to
        /// carry out the actual edits.
        /// </summary>
        public event EventHandler Font;
        public event EventHandler ZoomIn;
        public event EventHandler ZoomOut;
        public event EventHandler DeleteText;
        public event EventHandler TextCapitalize;
        public event EventHandler TextLowerCase;
        public event EventHandler BlockComment;
        public event EventHandler LineComment;
        public event EventHandler UnLineComment;
        public event EventHandler AutoFinished;
        public event EventHandler GrammarHints;
        public event EventHandler SelectAll;
        public event EventHandler SearchNext;
        public event EventHandler ReplaceSingle;
        public event EventHandler ReplaceAll;
        public event EventHandler FindPre;
        public event EventHandler FindNext;
        public event EventHandler<CGotoLineEventArgs> LineInfo;
        public event EventHandler<CCurrentWordEventArgs> CurrentWord;
        // 更新行列信息界面
        public event EventHandler RefreshRowColStatusInfo;
        // 通知前端在某行前高亮
        public event EventHandler<GotoLineModel> GotoLine;
        //设置字体
        public event EventHandler<Font> ChangeFont;
        //设置缩放
        public event EventHandler<int> ChangeZoomFactor;

		public event EventHandler<int> ChangeTabWidth;

        /// <summary>
        /// Only one callback is held; registering again replaces the previous one.
        /// </summary>
        public void RegistorCaptionChangedAction(Action<string> action)
        {
            this.CaptionChangedAction = action;
        }

        public void RegistorContentChangedAction(Action<string> action)
        {
            this.ContentChangedAction = action;
        }

        /// <summary>
        /// Drops both callbacks so later SetModified, ChangeText or CheckResetText calls no longer
        /// reach a closed view.
        /// </summary>
        public void ManualClose()
        {
            this.CaptionChangedAction = null;
            this.ContentChangedAction = null;
        }
    }
}
