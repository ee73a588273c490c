/*
 * Lets the user pick blocks from a three-level hierarchy shown in three grids, each bound to a
 * list on QuotesBlocksViewModel. The third grid also has a search box over a pinyin index.
 * Selecting a row in one grid records it on the view model as SelectedBlockL1, L2 or L3 and clears
 * the selections in the grids below it. On load, CheckQuotesType preselects rows by walking the
 * ParentID chain of a preset block; after a short delay the selection handlers are attached and
 * the search index is built. PerformOk, run by the OK button or a double-click in the third grid,
 * copies the third-grid selection into the public result fields and sets the host form's
 * DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Model;
using BriviVik.Modules.Common.ViewModel.Common;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class QuotesBlocksUC : BaseUserControl
    {
        private bool isContainsThird;
        private bool isMultiSelect;
        private bool showRootNode;
        private bool? isCategoryType;
        /// <summary>
        /// Passed only to the view model constructor, together with isCategoryType.
        /// </summary>
        private string nativeSecDataID;
        /// <summary>
        /// Fallback for CheckQuotesType: used as a one-item preselection list when no list was
        /// given through the public CheckQuotesType overload.
        /// </summary>
        private QuotesType focusQuotesType;
        private TreeNode focusNode;
        private bool isCheckAll;
        /// <summary>
        /// Set through the public CheckQuotesType(List) overload and read once in OnLoad. Only the
        /// first item's parent and grandparent are selected in the upper grids, so the other items
        /// are found only if they sit in the same third-level list.
        /// </summary>
        private List<QuotesType> checkQuotesTypes;

        /// <summary>
        /// 已选择的板块 - 单选
        /// </summary>
        public QuotesType SelectedQuotesType;
        /// <summary>
        /// 已选择的板块 - 多选
        /// </summary>
        public List<QuotesType> CheckedQuotesTypes = new List<QuotesType>();
        /// <summary>
        /// 已选择的板块代码 - 单选
        /// </summary>
        public List<torsafen.NativeCodeID> SelectedCodeIDs = new List<torsafen.NativeCodeID>();

        private QuotesBlocksViewModel viewModel;
        /// <summary>
        /// The setter also assigns base.ViewModel, so the base control and this class refer to the
        /// same view model instance.
        /// </summary>
        public QuotesBlocksViewModel ViewModel
        {
            get { return viewModel; }
            private set { viewModel = value; base.ViewModel = value; }
        }

        public QuotesBlocksUC(bool isContainsThird = true, bool isMultiSelect = true, bool? isCategoryType = null, string nativeSecDataID = null, QuotesType focusQuotesType = null, bool showNewNode = false, bool showBtnPanel = true, bool showRootNode = false)
        {
            // Must run first, because every control assigned below is created inside
            // InitializeComponent.
            InitializeComponent();
            this.isContainsThird = isContainsThird;
            this.isMultiSelect = isMultiSelect;
            this.isCategoryType = isCategoryType;
            this.nativeSecDataID = nativeSecDataID;
            this.focusQuotesType = focusQuotesType;
            this.showRootNode = showRootNode;
            // Init, called at the end of this constructor, reassigns btnAddNew.Visible from
            // isCategoryType, so the value set here does not persist.
            this.btnAddNew.Visible = showNewNode;
            this.dgvQuoteBlockL3.MultiSelect = isMultiSelect;
            this.panelBottom.Visible = showBtnPanel;

            this.ViewModel = new QuotesBlocksViewModel(isCategoryType, nativeSecDataID);

            this.ViewModel.IsMultiSelect = isMultiSelect;

            // Init binds the grids to the view model's lists, so it must run after ViewModel has
            // been assigned.
            Init();
        }

        private void Init()
        {
            this.Text = "板块";
            NormalCommon.SetAppFormFont(this);
            ControlAppearance.ControlAutoSize(this, false, false, false, false);

            ClientHelper.InitGridView(this.dgvQuoteBlockL1, false, isMultiSelect: false);
            this.dgvQuoteBlockL1.ColumnHeadersVisible = false;
            dgvQuoteBlockL1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvQuoteBlockL1.BorderStyle = BorderStyle.None;
            // Setting MultiSelect after InitGridView overrides whatever that helper set, so only
            // one category row can be active.
            dgvQuoteBlockL1.MultiSelect = false;

            ClientHelper.InitGridView(this.dgvQuoteBlockL2, true, isMultiSelect: true);
            this.dgvQuoteBlockL2.ColumnHeadersVisible = false;
            dgvQuoteBlockL2.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvQuoteBlockL2.BorderStyle = BorderStyle.None;
            // Forced to single selection even though InitGridView is called with isMultiSelect
            // true, because only one parent block is tracked on the view model.
            dgvQuoteBlockL2.MultiSelect = false;

            ClientHelper.InitGridView(this.dgvQuoteBlockL3, true, isMultiSelect: true);
            this.dgvQuoteBlockL3.ColumnHeadersVisible = false;
            dgvQuoteBlockL3.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvQuoteBlockL3.BorderStyle = BorderStyle.None;
            toolTip.SetToolTip(dgvQuoteBlockL3, "双击可选取板块");

            btnAddNew.Visible = !(isCategoryType == true);

            // Each grid shows the Title property through its column's DataPropertyName.
            this.dgvQuoteBlockL1.DataSource = ViewModel.QuoteBlocksL1;
            this.dgvQuoteBlockL2.DataSource = ViewModel.QuoteBlocksL2;
            this.dgvQuoteBlockL3.DataSource = ViewModel.QuoteBlocksL3;
        }

        /// <summary>
        /// Lets a caller override the visibility that Init derives from isCategoryType.
        /// </summary>
        public void SetAddBtnVisible(bool visible)
        {
            this.btnAddNew.Visible = visible;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Runs before the selection handlers are attached, so the programmatic selections it
            // makes do not trigger the handlers that clear the lower grids.
            CheckQuotesType();

            InitEvent();
        }

        private async void InitEvent()
        {
            // The delay lets the selection changes raised by data binding and by CheckQuotesType
            // settle before the handlers are attached. Otherwise those changes would clear the
            // preselected rows.
            await Task.Delay(200);
            dgvQuoteBlockL1.SelectionChanged += DgvQuoteBlockL1_SelectionChanged;
            dgvQuoteBlockL2.SelectionChanged += DgvQuoteBlockL2_SelectionChanged;
            dgvQuoteBlockL3.SelectionChanged += DgvQuoteBlockL3_SelectionChanged;
            dgvQuoteBlockL3.CellDoubleClick += DgvQuoteBlockL3_CellDoubleClick;
            pinyinInit();
        }

        #region 事件处理

        private void DgvQuoteBlockL1_SelectionChanged(object sender, System.EventArgs e)
        {
            if (this.ViewModel is null)
            {
                return;
            }
            // A new category makes the lower selections stale, so they are cleared before the new
            // value is pushed to the view model.
            dgvQuoteBlockL2.ClearSelection();
            dgvQuoteBlockL3.ClearSelection();

            if (dgvQuoteBlockL1.SelectedRows.Count > 0)
            {
                // Only the first selected row is used; the break stops after it.
                foreach (var row in dgvQuoteBlockL1.SelectedRows)
                {
                    DataGridViewRow dr = row as DataGridViewRow;
                    this.ViewModel.SelectedBlockL1 = dr.DataBoundItem as QuotesType;
                    break;
                }
            }
            else
            {
                this.ViewModel.SelectedBlockL1 = null;
                // When the selection empties, row 0 is reselected, which raises this event again
                // and records that row. On an empty grid SelectFirstRow does nothing and
                // SelectedBlockL1 stays null.
                SelectFirstRow(dgvQuoteBlockL1, 0);
            }

        }

        private void DgvQuoteBlockL2_SelectionChanged(object sender, System.EventArgs e)
        {
            if (this.ViewModel is null)
            {
                return;
            }
            dgvQuoteBlockL3.ClearSelection();
            if (dgvQuoteBlockL2.SelectedRows.Count > 0)
            {
                foreach (var row in dgvQuoteBlockL2.SelectedRows)
                {
                    DataGridViewRow dr = row as DataGridViewRow;
                    this.ViewModel.SelectedBlockL2 = dr.DataBoundItem as QuotesType;
                    break;
                }
                // Rebuilds the search index from QuoteBlocksL3 after SelectedBlockL2 is assigned,
                // so the search box covers whatever list the view model now exposes.
                pinyinInit();
            }
            else
            {
                this.ViewModel.SelectedBlockL2 = null;
                SelectFirstRow(dgvQuoteBlockL2, 0);
            }
            
        }

        private void DgvQuoteBlockL3_SelectionChanged(object sender, System.EventArgs e)
        {
            if (this.ViewModel is null)
            {
                return;
            }
            // The third grid may allow several selected rows, but only the first entry of
            // SelectedRows is recorded as SelectedBlockL3. PerformOk reads every selected row
            // directly from the grid instead.
            if (dgvQuoteBlockL3.SelectedRows.Count > 0)
            {
                {
                    foreach (var row in dgvQuoteBlockL3.SelectedRows)
                    {
                        DataGridViewRow dr = row as DataGridViewRow;
                        this.ViewModel.SelectedBlockL3 = dr.DataBoundItem as QuotesType;
                        break;
                    }
                }
            }
            else
            {
                this.ViewModel.SelectedBlockL3 = null;
                SelectFirstRow(dgvQuoteBlockL3, 0);
            }
        }

        private void DgvQuoteBlockL3_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            PerformOk();
        }

        /// <summary>
        /// Selects the row at rowIndex, not only row 0. A negative index, such as -1 returned by
        /// FindIndex when nothing matches, or an index past the end is ignored.
        /// </summary>
        private void SelectFirstRow(DataGridView dataGridView, int rowIndex = 0)
        {
            if (rowIndex >= 0 && dataGridView.Rows.Count > rowIndex)
            {
                dataGridView.CurrentCell = dataGridView.Rows[rowIndex].Cells[0];
                dataGridView.Rows[rowIndex].Selected = true;
            }
        }

        private void ClearSelection()
        {
            dgvQuoteBlockL1.ClearSelection();
            dgvQuoteBlockL2.ClearSelection();
            dgvQuoteBlockL3.ClearSelection();
        }

        /// <summary>
        /// Rows whose bound item is not a QuotesType are skipped. Returns an empty list when no row
        /// is selected.
        /// </summary>
        private List<QuotesType> GetSelectedQuotesTypes(DataGridView dataGridView)
        {
            List<QuotesType> types = new List<QuotesType>();
            foreach (var row in dataGridView.SelectedRows)
            {
                if (row is DataGridViewRow dgvRow)
                {
                    if (dgvRow.DataBoundItem is QuotesType quotesType)
                    {
                        types.Add(quotesType);
                    }
                }
            }
            return types;
        }

        #endregion

        #region 功能方法

        private void PerformOk()
        {
            // The result fields are written before the empty check. An empty selection therefore
            // clears CheckedQuotesTypes in multi-select mode, or sets SelectedQuotesType to null
            // in single mode, and then shows the warning.
            var types = GetSelectedQuotesTypes(dgvQuoteBlockL3);
            bool hasData = types.Count > 0;
            if (ViewModel.IsMultiSelect)
            {
                this.CheckedQuotesTypes.Clear();
                CheckedQuotesTypes.AddRange(types);
            }
            else
            {
                SelectedQuotesType = types.FirstOrDefault();
                SelectedCodeIDs = QuotesTypeDatas.GetCodeIDsByQuotesType(SelectedQuotesType, null);
            }

            if (hasData == false)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "请选取一个板块。");
                return;
            }

            if (hasData && Form != null)
            {
                // Setting DialogResult on the hosting form closes it when it is shown modally.
                // Without a host form the results are only stored in the public fields.
                Form.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// 选择已勾选板块
        /// </summary>
        private void CheckQuotesType()
        {
            // A list given through the public overload takes priority over focusQuotesType.
            if (checkQuotesTypes == null && focusQuotesType != null)
            {
                checkQuotesTypes = new List<QuotesType>() { focusQuotesType };
            }

            // The category is the grandparent of the first block. For example, if block X has
            // parent Y and Y has parent Z, then Z is selected in the first grid, Y in the second
            // and X in the third. If any link is missing, the method returns and leaves the
            // selection unchanged.
            QuotesType checkBlockL1 = 
                checkQuotesTypes?.FirstOrDefault()?.ParentID?.ParentID;
            if (checkBlockL1 == null) return;

            ClearSelection();

            // The grid row index equals the list index because the grid is bound directly to
            // QuoteBlocksL1. The selection handlers are not yet attached, so the view model is
            // updated explicitly here.
            int rowIndex = ViewModel.QuoteBlocksL1.FindIndex(x => x.Equals(checkBlockL1));
            SelectFirstRow(dgvQuoteBlockL1, rowIndex);
            if (rowIndex >= 0 && ViewModel.QuoteBlocksL1.Count > rowIndex)
            {
                ViewModel.SelectedBlockL1 = ViewModel.QuoteBlocksL1[rowIndex];
            }

            QuotesType checkBlockL2 = checkQuotesTypes.FirstOrDefault()?.ParentID;
            // QuoteBlocksL2 is read after SelectedBlockL1 is assigned, so the list searched is the
            // one the view model exposes after that assignment.
            int rowIndex2 = ViewModel.QuoteBlocksL2.FindIndex(x => x.Equals(checkBlockL2));
            SelectFirstRow(dgvQuoteBlockL2, rowIndex2);
            if (rowIndex2 >= 0 && ViewModel.QuoteBlocksL2.Count > rowIndex2)
            {
                ViewModel.SelectedBlockL2 = ViewModel.QuoteBlocksL2[rowIndex2];
            }

            dgvQuoteBlockL3.ClearSelection();
            // Each preset block is looked up with Equals. Blocks not found in QuoteBlocksL3 are
            // skipped, and the rest are all selected even in single-select mode.
            foreach (var checkQuotesType in checkQuotesTypes)
            {
                int rowIndex3 = ViewModel.QuoteBlocksL3.FindIndex(x => x.Equals(checkQuotesType));
                if (rowIndex3 >= 0 && dgvQuoteBlockL3.RowCount > rowIndex3)
                {
                    dgvQuoteBlockL3.Rows[rowIndex3].Selected = true;
                }
            }
        }

        /// <summary>
        /// 选择已勾选板块
        /// </summary>
        public void CheckQuotesType(List<QuotesType> quotesTypes)
        {
            // Takes effect only if called before the control loads, since the list is read once in
            // OnLoad.
            checkQuotesTypes = quotesTypes;
        }

        #endregion

        #region UI事件

        private void buttonOK_Click(object sender, EventArgs e)
        {
            PerformOk();
        }

        private void btnAddNew_Click(object sender, EventArgs e)
        {
            var ctrl = new CustomQuotes(true);
            FormOptions option = new FormOptions("自定义板块")
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                FormSize = Win32Helper.DpiSize(1000d, 480d),
                StartPosition = FormStartPosition.CenterScreen
            };

            // When a custom block is selected, its group is preset in the editor dialog. For any
            // other block type the editor opens with no preset group.
            if (ViewModel.SelectedBlockL3?.Type == EQuotesType.Custom)
            {
                ctrl.SelectedCustomQuote = new CustomQuoteItem()
                {
                    GroupName = ViewModel.SelectedBlockL3?.CustomGroup
                };
            }

            // After the editor closes with OK, all selections are cleared and the view model
            // reloads its data, so the grids show the edited custom blocks.
            if (this.ModuleService.DialogUserControl(ctrl, option) == DialogResult.OK)
            {
                this.ClearSelection();
                ViewModel?.LoadData();
            }
        }

        #endregion

        private List<QuotesTypeAppend> typeList;
        private QuotesTypeAppend quotesTypeAppend;
        /// <summary>
        /// Builds a parallel list that pairs each third-level block with the lowercase pinyin
        /// spelling of its Title, for the search box. It is rebuilt from the current QuoteBlocksL3
        /// each time it runs.
        /// </summary>
        private void pinyinInit()
        {
            typeList = new List<QuotesTypeAppend>();
            foreach (QuotesType qt in this.ViewModel.QuoteBlocksL3)
            {
                quotesTypeAppend = new QuotesTypeAppend();
                quotesTypeAppend.quotesType = qt;
                quotesTypeAppend.CNSpellName = SpellHelper.GetChineseSpell(qt.Title).ToLower();
                typeList.Add(quotesTypeAppend);
            }
        }

        private void txt_Search_TextChanged(object sender, EventArgs e)
        {
            if (txt_Search.Text != "")
            {
                // The input is lowercased and trimmed, then matched as a substring against both
                // the Title and the pinyin spelling. For example, typing " AB " searches for "ab",
                // which matches a block whose spelling contains "ab" or whose Title contains "ab"
                // exactly.
                var dataSource = typeList.Where(q => q.quotesType.Title.Contains(txt_Search.Text.ToLower().Trim()) 
                                                     || q.CNSpellName.Contains(txt_Search.Text.ToLower().Trim())).Select(q => q.quotesType);
                if (dataSource == null) return;
                // Binding to a new list replaces the view model list in the grid, so row indexes
                // then follow the filtered list.
                dgvQuoteBlockL3.DataSource = dataSource.ToList();
            }
            else
            {
                // Clearing the text restores the view model's full list.
                dgvQuoteBlockL3.DataSource = ViewModel.QuoteBlocksL3;
            }
        }

        private void txt_Search_KeyDown(object sender, KeyEventArgs e)
        {
            // Down arrow moves focus from the search box into the third grid.
            if (e.KeyCode == Keys.Down)
            {
                this.dgvQuoteBlockL3.Focus();
            }
        }

        private void dgvQuoteBlockL1_KeyDown(object sender, KeyEventArgs e)
        {
            // Left and Right arrows move focus between adjacent grids. The key is not marked
            // handled, so the grid's own key handling still runs.
            if (e.KeyCode == Keys.Right)
            {
                this.dgvQuoteBlockL2.Focus();
            }
        }

        private void dgvQuoteBlockL2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                this.dgvQuoteBlockL1.Focus();
            }

            if (e.KeyCode == Keys.Right)
            {
                this.dgvQuoteBlockL3.Focus();
            }
        }

        private void dgvQuoteBlockL3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                this.dgvQuoteBlockL2.Focus();
            }
        }
    }
}
