/*
 * Provides a search box for goods codes with a drop-down grid of matches. Typing raises
 * TextChanged, and FilterAndRefresh then ranks every loaded search item into ordered buckets,
 * refills the bound ShowSearchItems list, resizes the control and shows or hides the grid. Enter,
 * a click on the grid, Escape or F4 close the drop-down. Enter and a click also pass the selected
 * item to SetCurrSelectedCodeItem, which raises ContractPropertyTypeChanged. The isShowPop flag
 * and the ignoreTextPropertyChange counter let code set the text without starting a search, and
 * IsStock together with FilterBoardID decide which items DiscardCp drops.
 */
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Services;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class SearchItemInput : UserControl
    {
        /// <summary>
        /// While false, TextChanged does not filter, and FilterAndRefresh never opens the
        /// drop-down.
        /// </summary>
        bool isShowPop = true;
        /// <summary>
        /// Each increment lets exactly one later TextUpdated call return without filtering.
        /// </summary>
        private int ignoreTextPropertyChange = 0;
        /// <summary>
        /// Stays null until IsStock is set. While it is null, DiscardCp keeps every item.
        /// </summary>
        private bool? interalIsStock = null;

        private IInsertGoodsService insertGoodsService;
        private List<ISearchItem> allSearchIemList;
        public BindingList<ISearchItem> ShowSearchItems { get; set; } = new BindingList<ISearchItem>();

        private string textValue;

        public override string Text {
            get { return this.txtSearchItem.Text; }
            set
            {
                // textValue is taken from here only while it is still null and value is not null.
                // After that, only SetText updates it.
                if (textValue == null && textValue != value) {
                    textValue = value;
                }

                SetText(value);
            }
        }

        private void SetText(string value)
        {
            // BeginInvoke needs a window handle, so a value set before the handle exists is
            // dropped.
            if (!IsHandleCreated || IsDisposed)
            {
                return;
            }

            this.BeginInvoke(new Action(() =>
            {
                // Skips the update when the text already matches or the user is working in the box
                // or the grid. The one exception is an empty box receiving a non-empty value while
                // the drop-down is hidden, which still goes through.
                if (txtSearchItem.Text == value || txtSearchItem.Focused || dgvItems.Focused)
                {
                    if (!string.IsNullOrEmpty(txtSearchItem.Text) || string.IsNullOrEmpty(value) || IsShowDropDown)
                    {
                        return;
                    }
                }

                if (!txtSearchItem.Focused && !dgvItems.Focused && IsShowDropDown)
                {
                    HidePop();
                }

                var valueChange = string.IsNullOrEmpty(txtSearchItem.Text) && !string.IsNullOrEmpty(value);
                // Turning isShowPop off makes the TextChanged raised by the next assignment return
                // early, so code-set text does not open the drop-down.
                isShowPop = false;
                txtSearchItem.Text = value;

                if (valueChange)
                {
                    // When an empty box is filled, the caret moves to the end of the new text.
                    txtSearchItem.SelectionStart = txtSearchItem.Text.Length;
                }

                textValue = value;

                isShowPop = true;
            }));
        }

        #region 添加合约时的选择事件
        public event EventHandler<ContractPropertyTypeChangedArgs> ContractPropertyTypeChanged;
        #endregion

        #region 按板块过滤

        public string filterBoardID = String.Empty;
        /// <summary>
        /// Used as a set of the code IDs that belong to the chosen board. The bool value is never
        /// read.
        /// </summary>
        private Dictionary<long, bool> htCodeIdOnBoard = new Dictionary<long, bool>();

        /// <summary>
        /// 此属性为空时，不进行指定板块过滤
        /// </summary>
        public string FilterBoardID {
            get
            {
                return filterBoardID;
            } set
            {
                filterBoardID = value;
                // Setting an empty ID leaves the old set in place. DiscardCp ignores it anyway,
                // because it checks FilterBoardID first.
                if (!string.IsNullOrEmpty(filterBoardID))
                {
                    var idList = FinanceInfoService.Instance.GetCategoryCodesByParentID(filterBoardID);
                    htCodeIdOnBoard.Clear();
                    foreach (var id in idList)
                    {
                        // Duplicate IDs from the service are skipped, so Add cannot throw.
                        if (!htCodeIdOnBoard.ContainsKey(id))
                        {
                            htCodeIdOnBoard.Add(id, true);
                        }
                    }
                }
            }
        }

        #endregion

        public int TextBoxWidth {
            get { return this.txtSearchItem.Width; }
            set { this.txtSearchItem.Width = value; }
        }

        public TextBox TextBox => txtSearchItem;

        public bool IsShowDropDown => dgvItems.Visible;

        private bool isStock = false;
        public bool IsStock
        {
            get
            {
                return isStock;
            }
            set
            {
                isStock = value;
                // Copying the value into interalIsStock switches DiscardCp from keeping everything
                // to filtering by category.
                interalIsStock = isStock;
            }
        }

        public SearchItemInput()
        {
            InitializeComponent();

            // The full item list is loaded once here. Each later search filters this list in
            // memory.
            insertGoodsService = ServiceLocator.Current.GetInstance<IInsertGoodsService>();
            insertGoodsService.SetSearchType(ESearchType.ValidGoods);
            allSearchIemList = insertGoodsService.GetAllSearchItems();
            this.dgvItems.AutoGenerateColumns = false;
            dgvItems.DataSource = ShowSearchItems;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Handlers are attached in OnLoad, so text set before load does not start a search.
            this.txtSearchItem.TextChanged += TxtSearchItem_TextChanged;
            this.dgvItems.CellFormatting += DgvItems_CellFormatting;

            this.dgvItems.MouseDown += DgvItems_MouseDown;
            this.dgvItems.KeyDown += DgvItems_KeyDown;
            this.txtSearchItem.KeyDown += TxtSearchItem_KeyDown;
        }

        private void DgvItems_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                var currSelectItem = GetSelectedItem();
                SetCurrSelectedCodeItem(currSelectItem);

                HideAndSelect();
            }
            else if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.F4)
            {
                HideAndSelect();
            }
            else if (e.KeyCode == Keys.Back)
            {
                if (!txtSearchItem.Focused)
                {
                    txtSearchItem.Focus();

                    this.txtSearchItem.Select(this.txtSearchItem.Text.Length, 0);
                    // Focus moves to the text box and the backspace is sent again, so the deletion
                    // happens in the search text rather than in the grid.
                    SendKeys.Send("{BACKSPACE}");
                    return;
                }
            }
            else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
            {
                if (!txtSearchItem.Focused)
                {
                    txtSearchItem.Focus();

                    this.txtSearchItem.Select(this.txtSearchItem.Text.Length, 0);
                }
            }
        }

        private void TxtSearchItem_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down || e.KeyCode == Keys.Up)
            {
                dgvItems.Focus();

                if (e.KeyCode == Keys.Down)
                {
                    // The key is sent again after focus moves, so the first Up or Down press
                    // already moves the selection in the grid.
                    SendKeys.Send("{DOWN}");
                }
                else {
                    SendKeys.Send("{UP}");
                }
            }
            else if (e.KeyCode == Keys.Return)
            {
                var currSelectItem = GetSelectedItem();
                SetCurrSelectedCodeItem(currSelectItem);

                HideAndSelect();
            }
            else if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.F4)
            {
                HideAndSelect();
            }
        }

        private void DgvItems_MouseDown(object sender, MouseEventArgs e)
        {
            // The selection is read 100 ms later on the UI thread through BeginInvoke, instead of
            // inside the mouse-down handler.
            Task.Run(async () =>
            {
                await Task.Delay(100);
                this.BeginInvoke(new Action(() =>
                {
                    var currSelectItem = GetSelectedItem();
                    SetCurrSelectedCodeItem(currSelectItem);

                    HideAndSelect();
                }));
            });
        }

        private ISearchItem GetSelectedItem()
        {
            ISearchItem currSelectItem = null;
            if (dgvItems.SelectedRows != null && dgvItems.SelectedRows.Count > 0)
            {
                // MultiSelect is off in the designer, so at most one row is selected.
                currSelectItem = dgvItems.SelectedRows[0].DataBoundItem as ISearchItem;
            }

            return currSelectItem;

        }

        private void DgvItems_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var item = this.dgvItems.Rows[e.RowIndex].DataBoundItem as GoodsItem;
            if (item == null)
            {
                return;
            }

            // Rows whose item is not a GoodsItem keep their default cell value.
            e.Value = @item.Code + "(" + @item.Name + ")";
        }

        private void TxtSearchItem_TextChanged(object sender, EventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null || !isShowPop)
            {
                return;
            }

            TextUpdated(textBox.Text, true);
        }


        private void TextUpdated(string newValue, bool? isUserInit = null)
        {
            if (ignoreTextPropertyChange > 0)
            {
                ignoreTextPropertyChange--;
                return;
            }

            UpdateTextValue(newValue, isUserInit);

            // Only user typing, where isUserInit is true, re-runs the search.
            if (isUserInit != null && isUserInit == true)
            {
                FilterAndRefresh(newValue);
            }
        }

        private void UpdateTextValue(string value, bool? isUserInit = null)
        {
            // When the call is not marked as user input, the text is written back to the box. The
            // counter is raised first so the resulting TextChanged is swallowed.
            if (isUserInit == null || isUserInit == false)
            {
                if (txtSearchItem.Text != value)
                {
                    ignoreTextPropertyChange++;
                    txtSearchItem.Text = value;
                }
            }
        }

        /// <summary>
        /// 过滤item并刷新界面
        /// </summary>
        /// <param name="searchText"></param>
        private void FilterAndRefresh(string searchText)
        {
            var itemsEqualCode = new List<ISearchItem>();
            var itemsStartWithCode = new List<ISearchItem>();
            var itemsContainsCode = new List<ISearchItem>();
            var itemsEqualName = new List<ISearchItem>();
            var itemsContainsName = new List<ISearchItem>();
            var itemsStartWithPinyin = new List<ISearchItem>();
            var itemsContainsPinyin = new List<ISearchItem>();

            if (string.IsNullOrEmpty(searchText))
            {
                searchText = string.Empty;
            }
            else
            {
                searchText = searchText.ToLower();
            }

            foreach (var item in allSearchIemList)
            {
                var indexCode = item.Code.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase);
                var indexName = string.IsNullOrEmpty(item.Name) ? -1 : item.Name.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase);
                // Searching the empty string gives 0 only when searchText is empty, so an empty
                // search puts every kept item into itemsStartWithPinyin. Any non-empty text gives
                // -1 here.
                var indexQjcx = string.Empty.IndexOf(searchText, StringComparison.CurrentCultureIgnoreCase);

                // Items dropped by the stock, futures or board rules never reach a bucket.
                if (DiscardCp(item as GoodsItem))
                {
                    continue;
                }

                // Each item goes into the first bucket whose test it passes. For example, with
                // "jd", code JD is an exact match, JDS starts with the text, and XJD only contains
                // it.
                if (indexCode >= 0 || indexName >= 0 || indexQjcx >= 0)
                {
                    if (indexQjcx == 0) // 按拼音简称搜索
                    {
                        itemsStartWithPinyin.Add(item);
                    }
                    else if (indexCode == 0)
                    {
                        if (item.Code.Length == searchText.Length)  //如输入Jd 则JD排在JDS最前面
                        {
                            itemsEqualCode.Add(item);
                        }
                        else
                        {
                            itemsStartWithCode.Add(item);
                        }
                    }
                    else if (indexName == 0)
                    {
                        // Despite its name, this bucket holds items whose name starts with the
                        // search text.
                        itemsEqualName.Add(item);
                    }
                    else if (indexQjcx > 0)
                    {
                        itemsContainsPinyin.Add(item);
                    }
                    else if (indexCode > 0)
                    {
                        itemsContainsCode.Add(item);
                    }
                    else
                    {
                        itemsContainsName.Add(item);
                    }
                }
            }
            ShowSearchItems.Clear();
            // Events are paused during the bulk add, and ResetBindings then refreshes the grid
            // once. The Clear above still raises its own event.
            ShowSearchItems.RaiseListChangedEvents = false;

            // The order of these calls sets the display order: exact code, code prefix, name
            // prefix, pinyin prefix, then code, name and pinyin matches found elsewhere in the
            // string.
            AddRange(itemsEqualCode, ShowSearchItems);
            AddRange(itemsStartWithCode, ShowSearchItems);
            AddRange(itemsEqualName, ShowSearchItems);
            AddRange(itemsStartWithPinyin, ShowSearchItems);
            AddRange(itemsContainsCode, ShowSearchItems);
            AddRange(itemsContainsName, ShowSearchItems);
            AddRange(itemsContainsPinyin, ShowSearchItems);

            ShowSearchItems.RaiseListChangedEvents = true;
            ShowSearchItems.ResetBindings();

            if (ShowSearchItems.Count > 0 && isShowPop)
            {
                AutoWidth();
                ShowPop();
            }
            else
            {
                HidePop();
            }
        }

        void AutoWidth()
        {
            using (var graphics = this.CreateGraphics())
            {
                ISearchItem seachItem = ShowSearchItems.First();
                // Only the first, best-ranked item is measured, with underscores as padding on
                // both sides.
                SizeF sizeF = graphics.MeasureString("__" + seachItem.Code + "(" + seachItem.Name + ")" + "__", this.Font);

                // The width is capped at the parent's width, then raised to at least 150. For
                // example, a measure of 320 inside a 250-wide parent gives 250, and with no parent
                // the 0 cap gives 150.
                var width = Math.Min((int)sizeF.Width, Parent == null ? 0 : Parent.Width);

                Width = Math.Max(150, width);
            }

        }

        /// <summary>
        /// 输入时如果已经选择的是存在的主力合约,则将切换合约信息通知出去
        /// </summary>
        /// <param name="newItem"></param>
        private void SetCurrSelectedCodeItem(ISearchItem newItem)
        {
            var goodsItem = newItem as GoodsItem;
            if (goodsItem == null)
            {
                return;
            }

            #region 发起切换合约信息事件

            // The lookup is made with the item's numeric code ID. When an entity is found, the box
            // shows that entity's code.
            var cp = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(goodsItem.CodeID.nCodeID, true);
            var args = new ContractPropertyTypeChangedArgs();
            if (cp != null)
            {
                args.NewCodeID = cp.CodeID;
                this.txtSearchItem.Text = cp.Code;
            }
            // The event is raised even when no entity is found, and then the args keep their
            // default NewCodeID.
            ContractPropertyTypeChanged?.Invoke(this, args);

            #endregion
        }

        /// <summary>
        /// 弹出搜索框
        /// </summary>
        private void ShowPop()
        {
            // The control grows 200 pixels below the text box to make room for the grid, and it is
            // brought to the front so it draws over sibling controls.
            this.Height = txtSearchItem.Height + 200;
            this.BringToFront();
            this.dgvItems.Visible = true;
        }

        /// <summary>
        /// 隐藏搜索框
        /// </summary>
        private void HidePop()
        {
            // Shrinking back to the text box height keeps the hidden grid from covering other
            // controls.
            this.Height = txtSearchItem.Height;
            this.dgvItems.Visible = false;
        }

        /// <summary>
        /// 批量添加items
        /// </summary>
        /// <param name="Source">要添加的搜索结果</param>
        /// <param name="Dest">目标集合</param>
        private void AddRange(ICollection<ISearchItem> Source, ICollection<ISearchItem> Dest)
        {
            CollectionCommon.AddBatch(Dest, Source);
        }

        // 丢弃不符合
        private bool DiscardCp(GoodsItem goodsItem)
        {
            if (goodsItem == null)
            {
                return false;
            }

            var result = false;
            if (interalIsStock == null)
            {
                return result;
            }

            // In stock mode, futures contracts are dropped. When a board is set, codes not in
            // htCodeIdOnBoard are dropped too. Outside stock mode, only futures contracts are
            // kept.
            if (interalIsStock.Value)
            {
                // 股票合约会抛弃期货合约
                if (goodsItem.CodeID.Category.IsFutureContract())
                {
                    result = true;
                }
                else if (string.IsNullOrEmpty(this.FilterBoardID))
                {
                    result = false;
                }
                else
                {
                    // 如指定板块，则按板块过滤
                    result = !htCodeIdOnBoard.ContainsKey(goodsItem.CodeID.nCodeID);
                }
            }
            else
            {
                result = !goodsItem.CodeID.Category.IsFutureContract();
            }

            return result;
        }

        private void HideAndSelect(bool isAllSelect = true)
        {
            HidePop();

            if (isAllSelect)
            {
                // Selecting all the text means the next keystroke replaces it and starts a fresh
                // search.
                txtSearchItem.SelectAll();
            }

            txtSearchItem.Focus();
        }

        public void SetInputFocus(bool isAllSelect = true)
        {
            HideAndSelect(isAllSelect);
        }

        public void Cleanup()
        {
            // After this call, later searches find no items because the source list is empty.
            allSearchIemList.Clear();
        }
    }
}
