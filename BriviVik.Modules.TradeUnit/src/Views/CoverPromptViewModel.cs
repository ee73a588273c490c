using System.ComponentModel;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Rpt;
using ZenleTec.Modules.Interfaces;

namespace BriviVik.Modules.TradeUnit.Views
{
    /// <summary>
    /// Yes/No/All prompt shown as a document. Each of the five commands stores one
    /// ECoverPromptResult in Result for the caller to read. Init sets the title and message,
    /// decides whether the All choices are allowed and resets Result to Cancel. Title returns
    /// FixStr. OnClose and OnDestroy do nothing, so closing is never vetoed.
    /// </summary>
    [Export(typeof(CoverPromptViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CoverPromptViewModel :
        DocumentModuleViewModel , IDocumentContent
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public CoverPromptViewModel()
        {
            // Cancel is the starting result, so a prompt dismissed without pressing any button
            // reports Cancel.
            Result = ECoverPromptResult.Cancel;

            InitCommands();
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        /// <param name="title"></param>
        /// <param name="msg"></param>
        /// <param name="bAllVisible"></param>
        public void Init(string title, string msg,bool bAllVisible=true)
        {
            FixStr = title;
            MsgStr = msg;
            // Resetting here means a reused instance does not carry the earlier answer into a new
            // prompt.
            Result = ECoverPromptResult.Cancel;
            // bAllVisible defaults to true; when it is false, AllYes and AllNo leave Result
            // unchanged.
            AllCommandVisible = bAllVisible;
        }

        #region 公共数据
        /// <summary>
        /// 返回选择结果
        /// </summary>
        public ECoverPromptResult Result { get; private set; }
        /// <summary>
        /// 标题
        /// </summary>
        public string FixStr { get; private set; }
        /// <summary>
        /// 消息文字
        /// </summary>
        public string MsgStr { get; private set; }
        /// <summary>
        /// 允许所有指令
        /// </summary>
        public bool AllCommandVisible { get; set; }
        #endregion 公共数据

        #region 命令
        public DelegateCommand YesCommand { get; set; }

        public DelegateCommand AllYesCommand { get; set; }

        public DelegateCommand NoCommand { get; set; }

        public DelegateCommand AllNoCommand { get; set; }

        public DelegateCommand CancelCommand { get; set; }

        /// <summary>
        /// 初始化命令
        /// </summary>
        private void InitCommands()
        {
            // Every command can always execute. The All commands check AllCommandVisible inside
            // their handlers rather than through a CanExecute predicate.
            YesCommand = new DelegateCommand(Yes_Execute);
            AllYesCommand = new DelegateCommand(AllYes_Execute);
            NoCommand = new DelegateCommand(No_Execute);
            AllNoCommand = new DelegateCommand(AllNo_Execute);
            CancelCommand = new DelegateCommand(Cancel_Execute);
        }

        private void Yes_Execute()
        {
            Result = ECoverPromptResult.Yes;
        }

        private void AllYes_Execute()
        {
            // When the All choices are hidden, Result keeps its previous value, for example Cancel
            // right after Init.
            if (!AllCommandVisible) return;
            Result = ECoverPromptResult.AllYes;
        }

        private void No_Execute()
        {
            Result = ECoverPromptResult.No;
        }

        private void AllNo_Execute()
        {
            if (!AllCommandVisible) return;
            Result = ECoverPromptResult.AllNo;
        }

        private void Cancel_Execute()
        {
            Result = ECoverPromptResult.Cancel;
        }

        #endregion 命令

        #region IDocumentContent 接口
        public IDocumentOwner DocumentOwner
        {
            get;
            set;
        }

        /// <summary>
        /// Left empty, so e.Cancel stays as passed in and the document closes whenever asked.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
           
        }

        public void OnDestroy()
        {
           
        }

        public object Title
        {
            // Title mirrors FixStr, which Init sets from its title argument.
            get { return FixStr; }
        }

        #endregion IDocumentContent 接口
    }
}
