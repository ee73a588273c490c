namespace ZenleTec.Modules.Tactic.Views
{
    using System.ComponentModel.Composition;
    using LanroVik;

    /// <summary>
    /// 另存为对话框
    /// </summary>
    [Export(typeof(SaveAsViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class SaveAsViewModel : TBViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaveAsViewModel"/> class.
        /// </summary>
        public SaveAsViewModel() : base()
        {

        }

        /// <summary>
        /// Gets or sets the abbr.
        /// </summary>
        /// <value>
        /// The abbr.
        /// </value>
        public string Abbr
        {
            // Abbr and Name are plain bound properties with no checks; validating the save-as
            // input is left to the caller.
            get { return this.GetProperty(() => Abbr); }
            set { this.SetProperty(() => Abbr, value); }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { return this.GetProperty(() => Name); }
            set { this.SetProperty(() => Name, value); }
        }
    }
}
