namespace ZenleTec.Modules.Tactic.Views
{
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using DevExpress.Mvvm;
    using LanroVik;
    using CyvaNix.Common;

    /// <summary>
    /// 序列变量回溯范围设置
    /// </summary>
    [Export(typeof(SeriesVarSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SeriesVarSettingViewModel : TBViewModel, IDocumentContent
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public SeriesVarSettingViewModel()
            : base()
        {
            // The title is fixed in the constructor; Title has a private setter, so no other code
            // outside this class can change it.
            this.Title = "序列变量回溯范围设置";
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="enable">是否设置序列上限</param>
        /// <param name="value">序列上限</param>
        public void Init(bool enable, int value)
        {
            // Both values are only stored here; any range check on MaxValue is left to the view or
            // to the caller that reads it back.
            this.EnableMaxSetting = enable;
            this.MaxValue = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [enable maximum setting].
        /// </summary>
        /// <value>
        /// <c>true</c> if [enable maximum setting]; otherwise, <c>false</c>.
        /// </value>
        public bool EnableMaxSetting
        {
            get { return this.GetProperty(() => EnableMaxSetting); }
            set { this.SetProperty(() => EnableMaxSetting, value); }
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public int MaxValue
        {
            // MaxValue is kept whether or not EnableMaxSetting is on, so the caller has to check
            // the flag before it uses the limit.
            get { return this.GetProperty(() => MaxValue); }
            set { this.SetProperty(() => MaxValue, value); }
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
        public void OnClose(CancelEventArgs e) { }

        /// <summary>
        /// Called when [destroy].
        /// </summary>
        public void OnDestroy() { }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public object Title { get; private set; }
    }
}
