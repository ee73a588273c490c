namespace ZenleTec.Modules.Tactic.Views
{
    using System.ComponentModel.Composition;
    using System.ComponentModel;
    using LanroVik;

    /// <summary>
    /// 公式跳转窗口
    /// </summary>
    [Export(typeof(GotoLineViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GotoLineViewModel : TBViewModel, IDataErrorInfo
    {
        /// <summary>
        /// The m_ goto line
        /// </summary>
        private int m_GotoLine;

        /// <summary>
        /// Gets or sets the current line.
        /// </summary>
        /// <value>
        /// The current line.
        /// </value>
        public int CurrentLine { get; set; }

        /// <summary>
        /// Gets or sets the max line.
        /// </summary>
        /// <value>
        /// The max line.
        /// </value>
        public int MaxLine { get; set; }

        /// <summary>
        /// Gets or sets the goto line.
        /// </summary>
        /// <value>
        /// The goto line.
        /// </value>
        public int GotoLine
        {
            get
            {
                return this.m_GotoLine;
            }

            set
            {
                this.m_GotoLine = value;
                this.RaisePropertyChanged(() => this.GotoLine);
            }
        }

        /// <summary>
        /// Gets an error message indicating what is wrong with this object.
        /// </summary>
        public string Error
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the <see cref="System.String" /> with the specified column name.
        /// </summary>
        /// <value>
        /// The <see cref="System.String" />.
        /// </value>
        /// <param name="columnName">Name of the column.</param>
        /// <returns>结果</returns>
        public string this[string columnName]
        {
            get
            {
                // Only GotoLine is validated; every other column name reports no error.
                if (string.Compare("GotoLine", columnName) == 0)
                {
                    // Valid lines run from 1 to MaxLine inclusive; if MaxLine is 0, every value is
                    // rejected.
                    if (this.GotoLine < 1 || this.GotoLine > this.MaxLine)
                    {
                        return string.Format("跳转行:在1～{0}之间", this.MaxLine);
                    }
                }

                return string.Empty;
            }
        }
    }
}
