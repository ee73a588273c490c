namespace ZenleTec.Modules.Tactic.Views
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using Microsoft.Practices.ServiceLocation;
    using DevExpress.Mvvm;
    using ZenleTec.Modules.Entities.Tactic;
    using ZenleTec.Modules.Interfaces.Tactic;
    using ZenleTec.Services.Tactic;
    using LanroVik;
    using torsafen;

    /// <summary>
    /// 全文查找
    /// </summary>
    [Export(typeof(SearchAllTacticViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class SearchAllTacticViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SearchAllTacticViewModel"/> class.
        /// </summary>
        public SearchAllTacticViewModel() : base()
        {
            // The constructor runs once for the shared instance, so these option defaults are set
            // once and user choices then carry over between openings.
            this.SetEnable(true);
            this.Title = "全文搜索";
            this.EnableUserFunction = true;
            this.EnableUserFormular = true;
            this.InitCommands();
        }

        /// <summary>
        /// Inits the specified text.
        /// </summary>
        /// <param name="text">The text.</param>
        public void Init(string text)
        {
            // Init does nothing while a search is running, so the search text cannot change in the
            // middle of a query.
            if (this.EnableCommands == false)
            {
                return;
            }

            // IsResultSearch is reset so that a caller reading it later does not see the result of
            // an earlier search.
            this.IsResultSearch = false;
            this.SearchText = text;
        }

        /// <summary>
        /// 设置界面控件可用性
        /// </summary>
        /// <param name="bEnable">是否允许操作</param>
        private void SetEnable(bool bEnable)
        {
            if (bEnable)
            {
                this.EnableCommands = true;
                this.SearchButtonText = "查找(&F)";
            }
            else
            {
                this.SearchButtonText = "查找中";
                this.EnableCommands = false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable commands].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable commands]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableCommands
        {
            get { return this.GetProperty(() => EnableCommands); }
            set { this.SetProperty(() => EnableCommands, value); }
        }

        /// <summary>
        /// Gets or sets the search button text.
        /// </summary>
        /// <value>
        /// The search button text.
        /// </value>
        public string SearchButtonText
        {
            get { return this.GetProperty(() => SearchButtonText); }
            set { this.SetProperty(() => SearchButtonText, value); }
        }

        /// <summary>
        /// 是否是搜索结果查询
        /// </summary>
        public bool IsResultSearch { get; private set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        /// <value>
        /// The search text.
        /// </value>
        public string SearchText
        {
            get { return this.GetProperty(() => SearchText); }
            set { this.SetProperty(() => SearchText, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable user function].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable user function]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableUserFunction
        {
            get { return this.GetProperty(() => EnableUserFunction); }
            set { this.SetProperty(() => EnableUserFunction, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable user formular].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable user formular]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableUserFormular
        {
            get { return this.GetProperty(() => EnableUserFormular); }
            set { this.SetProperty(() => EnableUserFormular, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable all word].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable all word]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableAllWord
        {
            get { return this.GetProperty(() => EnableAllWord); }
            set { this.SetProperty(() => EnableAllWord, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable diff case].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable diff case]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableDiffCase
        {
            get { return this.GetProperty(() => EnableDiffCase); }
            set { this.SetProperty(() => EnableDiffCase, value); }
        }

        /// <summary>
        /// Gets or sets the search command.
        /// </summary>
        /// <value>
        /// The search command.
        /// </value>
        public DelegateCommand SearchCommand { get; set; }

        /// <summary>
        /// Gets or sets the close command.
        /// </summary>
        /// <value>
        /// The close command.
        /// </value>
        public DelegateCommand CloseCommand { get; set; }

        /// <summary>
        /// Initializes the commands.
        /// </summary>
        private void InitCommands()
        {
            this.SearchCommand = new DelegateCommand(this.Search_Executed);
            this.CloseCommand = new DelegateCommand(this.Close_Executed);
        }

        /// <summary>
        /// Searches the executed.
        /// </summary>
        private void Search_Executed()
        {
            string res = this.Do();
            // A non-empty message means either the input was rejected or the query failed; the
            // dialog then stays open so the user can change the input.
            if (!string.IsNullOrWhiteSpace(res))
            {
                this.MessageBoxService.ShowMessage(res, "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            if (this.DocumentOwner != null)
			{
				this.DocumentOwner.Close(this, true);
			}
        }

        /// <summary>
        /// Returns an empty string on success or an error message otherwise; on success the results
        /// have been handed to the manager service.
        /// </summary>
        public string Do()
        {
            if (string.IsNullOrEmpty(this.SearchText))
            {
                return "请输入查找内容！";
            }

            if (!this.EnableUserFormular && !this.EnableUserFunction)
            {
                return "用户函数和公式应用，请至少勾选一项！";
            }

            // Commands are disabled before the query and OnClose refuses to close until they are
            // enabled again; every return after this point re-enables them.
            this.SetEnable(false);

            List<NativeQueryResult> searchresults = new List<NativeQueryResult>();
            string res = TacticService.Instance.QueryKeyWordAllFiles(this.SearchText, searchresults, this.EnableUserFunction, this.EnableUserFormular, this.EnableAllWord, this.EnableDiffCase);
            // The query writes its hits into searchresults and returns a non-empty message on
            // failure.
            if (string.IsNullOrWhiteSpace(res) == false)
            {
                this.SetEnable(true);
                return res;
            }

            List<SearchInfoModel> list = new List<SearchInfoModel>();
            foreach (NativeQueryResult item in searchresults)
            {
                list.Add(new SearchInfoModel(item));
            }

            // The search text length is passed with the results; for a search text of "MA" the
            // length is 2.
            ServiceLocator.Current.GetInstance<ITacticManagerService>().SetSearchInfos(list, this.SearchText.Length);
            this.IsResultSearch = true;

            this.SetEnable(true);
            return string.Empty;
        }

        /// <summary>
        /// Closes the executed.
        /// </summary>
        private void Close_Executed()
        {
            // Closing without searching clears the flag, so the caller can tell a plain close from
            // a finished search.
            this.IsResultSearch = false;
			if (this.DocumentOwner != null)
			{
				this.DocumentOwner.Close(this, true);
			}
        }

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
            // Closing is cancelled while a search is running, which keeps the shared instance from
            // closing mid-query.
            if (this.EnableCommands == false)
            {
                e.Cancel = true;
                return;
            }
        }

        /// <summary>
        /// Called when [destroy].
        /// </summary>
        public void OnDestroy()
        {
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public object Title { get; private set; }
    }
}
