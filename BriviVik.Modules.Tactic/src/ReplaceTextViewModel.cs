namespace ZenleTec.Modules.Tactic.Views
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using DevExpress.Mvvm;
    using ZenleTec.Modules.Entities.Tactic;
    using LanroVik;

    /// <summary>
    /// 查找与替换窗口Viewmodel
    /// </summary>
    [Export(typeof(ReplaceTextViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class ReplaceTextViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ReplaceTextViewModel()
            : base()
        {
            // This instance is Shared, so the replace dialog and the find dialog both use this one
            // object and whichever Init ran last decides its state.
            this.Title = "替换";
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="next">The next.</param>
        /// <param name="replace">The replace.</param>
        /// <param name="replaceAll">The replace all.</param>
        public void Init(SearchModel model, Action next, Action replace, Action replaceAll)
        {
            // The replace overload sets only the next, replace and replace-all callbacks; it
            // leaves the find callbacks as they were.
            this.SearchModel = model;
            this.NextAction = next;
            this.ReplaceAction = replace;
            this.ReplaceAllAction = replaceAll;
        }

        /// <summary>
        /// Inits the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="next">The next.</param>
        /// <param name="pre">The pre.</param>
        public void Init(SearchModel model, Action next, Action pre)
        {
            // The find overload sets only the find-next and find-previous callbacks; it leaves the
            // replace callbacks as they were.
            this.SearchModel = model;
            this.FindNextAction = next;
            this.FindPreAction = pre;
        }

        /// <summary>
        /// Gets or sets the search model.
        /// </summary>
        /// <value>
        /// The search model.
        /// </value>
        public SearchModel SearchModel
        {
            get { return this.GetProperty(() => SearchModel); }
            set { this.SetProperty(() => SearchModel, value); }
        }

        /// <summary>
        /// Gets or sets the next action.
        /// </summary>
        /// <value>
        /// The next action.
        /// </value>
        public Action NextAction { get; private set; }

        /// <summary>
        /// Gets or sets the replace action.
        /// </summary>
        /// <value>
        /// The replace action.
        /// </value>
        public Action ReplaceAction { get; private set; }

        /// <summary>
        /// Gets or sets the replace all action.
        /// </summary>
        /// <value>
        /// The replace all action.
        /// </value>
        public Action ReplaceAllAction { get; private set; }

        /// <summary>
        /// Gets or sets the _pre action.
        /// </summary>
        /// <value>
        /// The _pre action.
        /// </value>
        public Action FindPreAction { get; private set; }

        /// <summary>
        /// 查找函数
        /// </summary>
        public Action FindNextAction { get; private set; }

        /// <summary>
        /// Gets or sets the document owner.
        /// </summary>
        /// <value>
        /// The document owner.
        /// </value>
        public IDocumentOwner DocumentOwner { get; set; }

        /// <summary>
        /// Called when [close].
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.CancelEventArgs"/> instance containing the event data.</param>
        public void OnClose(CancelEventArgs e)
        {
        }

        /// <summary>
        /// Called when [destroy].
        /// </summary>
        public void OnDestroy()
        {
            // Only the replace callbacks are cleared; FindNextAction and FindPreAction survive on
            // the shared instance until Init sets them again.
            this.NextAction = null;
            this.ReplaceAction = null;
            this.ReplaceAllAction = null;
        }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public object Title { get; private set; }
    }
}
