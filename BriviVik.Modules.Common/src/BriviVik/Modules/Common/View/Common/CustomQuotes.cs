/*
 * A three-pane custom-quote editor: first-level groups on the left, second-level items in the
 * middle, and the contracts of the selected item on the right. The constructor's isSetting picks
 * the mode. True means editing, where the button panels are shown and typed keys open a goods
 * search. False means picking contracts, and null means picking a whole item with the contracts
 * pane hidden. Init binds the grids to view-model lists. OnLoad then sets visibility, starts the
 * delayed event wiring, and binds the move buttons' Enabled state. Handlers mostly forward to
 * view-model commands. The picking modes fill SelectedCodeIDs and SelectedCustomQuote before the
 * window closes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using torsafen;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Interfaces.Insert;
using CyvaNix.Common;
using BriviVik.Common.CustomQuote;

namespace BriviVik.Modules.Common.View.Common
{
    public partial class CustomQuotes : BaseUserControl, ICustomQuotes, IUserControl
    {
        /// <summary>
        /// Holds the picked codes for the caller in the picking modes. It is cleared and refilled
        /// by SelectGroupCodeIDs or SelectCodeIDs.
        /// </summary>
        public List<NativeCodeID> SelectedCodeIDs { get; } = new List<NativeCodeID>();

        /// <summary>
        /// True only when the control was constructed with isSetting null.
        /// </summary>
        private bool isOnlyCustomQuoteItem;

        public CustomQuotesViewModel ViewModel { get; private set; }

        public CustomQuoteItem SelectedCustomQuote { get; set; }
        
        /// <summary>
        /// Binds the move buttons' Enabled property to the view model's IsCanMove* properties; its
        /// DataSource is set in BindData.
        /// </summary>
        private BindingSource bs = new BindingSource();
        
        public CustomQuotes(bool? isSetting = true)
        {
            InitializeComponent();

            // true gives IsSetting true; false and null both give IsSetting false, and only null
            // turns on item-picking mode.
            ViewModel = new CustomQuotesViewModel(this) { IsSetting = isSetting == true };
            isOnlyCustomQuoteItem = isSetting == null;
            Init();
            ControlAutoSize();
        }
        private void ControlAutoSize()
        {
            ControlAppearance.ControlAutoSize(this);
            
            // After ControlAutoSize, OK and Cancel are placed again from the designer coordinates
            // times the scale factors. For example, Cancel's x of 886 at a ScaleX of 1.25 becomes
            // 1107.
            btnCancel.Location = new Point((int)(886 * Win32Helper.ScaleX), (int)(4 * Win32Helper.ScaleY));
            btnOk.Location = new Point((int)(801 * Win32Helper.ScaleX), (int)(4 * Win32Helper.ScaleY));
        }

        private void Init()
        {
            // Each grid gets hidden headers and fill-width columns, and its DataSource is assigned
            // only after that setup. The group and item grids are set to single selection here;
            // the contract grid is not.
            ClientHelper.InitGridView(dgvQuoteGroup, true, true);
            dgvQuoteGroup.ColumnHeadersVisible = false;
            dgvQuoteGroup.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvQuoteGroup.BorderStyle = BorderStyle.None;
            dgvQuoteGroup.MultiSelect = false;

            ClientHelper.InitGridView(dgvQuoteItem, true, true);
            dgvQuoteItem.ColumnHeadersVisible = false;
            dgvQuoteItem.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvQuoteItem.BorderStyle = BorderStyle.None;
            dgvQuoteItem.MultiSelect = false;

            ClientHelper.InitGridView(dgvCustomQuote, true, true);
            dgvCustomQuote.ColumnHeadersVisible = false;
            dgvCustomQuote.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dgvCustomQuote.BorderStyle = BorderStyle.None;

            dgvQuoteGroup.DataSource = ViewModel.CustomQuoteGroupList;
            dgvQuoteItem.DataSource = ViewModel.CustomQuoteItemList;
            dgvCustomQuote.DataSource = ViewModel.CustomQuoteCpItemList;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In both picking modes, focus goes to the contract grid so Enter and double-click act
            // on it.
            if (ViewModel == null || !ViewModel.IsSetting)
            {
                dgvCustomQuote.Focus();
            }

            panelGroupBtns.Visible = ViewModel.IsSetting;
            panelLeftBtns.Visible = ViewModel.IsSetting;
            panelRightBtns.Visible = ViewModel.IsSetting;
            btnImport.Visible = ViewModel.IsSetting;
            btnExport.Visible = ViewModel.IsSetting;

            // Item-picking mode returns a whole second-level item, so the contract pane is hidden.
            if (isOnlyCustomQuoteItem)
            {
                panelRight.Visible = false;
            }


            // InitEvent is async void and returns at its first await. As a result, LoadControls,
            // including any group selection done by BindData, runs before the selection handlers
            // are attached.
            InitEvent();

            LoadControls();
        }

        void LoadControls()
        {
            // In the designer there is no live view model to bind to, so binding is skipped there.
            if (!DesignMode)
            {
                BindData();
            }
        }

        void BindData()
        {
            bs.DataSource = ViewModel;

            // DataSourceUpdateMode.Never makes the binding one-way: the view model drives each
            // button's Enabled state, and the button never writes back.
            btnMoveUpGroup.DataBindings.Add("Enabled",bs, "IsCanMoveUpGroup", false, DataSourceUpdateMode.Never);
            btnMoveDownGroup.DataBindings.Add("Enabled",bs, "IsCanMoveDownGroup", false, DataSourceUpdateMode.Never);

            btnMoveUpList.DataBindings.Add("Enabled",bs, "IsCanMoveUpList", false, DataSourceUpdateMode.Never);
            btnMoveDownList.DataBindings.Add("Enabled",bs, "IsCanMoveDownList", false, DataSourceUpdateMode.Never);

            // A caller may set SelectedCustomQuote before load to preselect the group whose Name
            // equals its GroupName. If no group matches, Find gives null, IndexOf gives -1, and no
            // row is made current.
            if (SelectedCustomQuote != null)
            {
                ViewModel.SelectedCustomQuoteGroup = ViewModel.CustomQuoteGroupList.ToList().Find(it => it.Name == SelectedCustomQuote.GroupName);
                int index = ViewModel.CustomQuoteGroupList.IndexOf(ViewModel.SelectedCustomQuoteGroup);
                if (index >= 0)
                {
                    SelectQuoteGroup(index);
                }
            }
        }

        /// <summary>
        /// In the picking modes, Enter captures the selection for the current mode, closes the
        /// window with OK, and returns true so the key is consumed. Other keys take the normal
        /// path. In setting mode every key goes to ShowInsertGoodsTactic, whose result decides
        /// whether the key was handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (ViewModel == null || !ViewModel.IsSetting)
            {
                if (keyData == Keys.Return)
                {
                    if (isOnlyCustomQuoteItem)
                    {
                        SelectGroupCodeIDs();
                    }
                    else
                    {
                        SelectCodeIDs();
                    }
                    HideCustomQuotes();
                    return true;
                }

                return base.ProcessCmdKey(ref msg, keyData);
            }

            var form = FindForm();
            var serarchLargeMode = false;
            if (form != null)
            {
                // The search runs in large mode only when the hosting form was shown modally; with
                // no form it stays false.
                serarchLargeMode = form.Modal;
            }

            return ClientHelper.ShowInsertGoodsTactic(keyData,ESearchType.ValidGoods, InsertGoodsService_Inserted, false, serarchLargeMode);
        }

        #region 事件
        async void InitEvent()
        {
            await Task.Delay(200);//异步等待请求完成，保证将要定位到的元素存在

            // The await resumes on the WinForms UI context, so these handlers are attached on the
            // UI thread. Clicks during the 200 ms delay have no handler yet.
            dgvQuoteGroup.SelectionChanged += new EventHandler(DgvQuoteGroup_SelectionChanged);
            dgvQuoteGroup.UserDeletingRow += DgvQuoteGroup_UserDeletingRow;

            dgvQuoteItem.SelectionChanged += new EventHandler(DgvQuoteItem_SelectionChanged);
            dgvQuoteItem.UserDeletingRow += DgvQuoteItem_UserDeletingRow;
            dgvQuoteItem.MouseDoubleClick += new MouseEventHandler(DgvQuoteItem_MouseDoubleClick);

            dgvCustomQuote.MouseDoubleClick += new MouseEventHandler(DgvCustomQuote_MouseDoubleClick);
            dgvCustomQuote.UserDeletingRow += DgvCustomQuote_UserDeletingRow;

            // An empty DataError handler stops DataGridView from showing its default error dialog
            // for formatting or binding errors in these two grids.
            dgvQuoteGroup.DataError += DataGridView_DataError;
            dgvQuoteItem.DataError += DataGridView_DataError;

            btnAddGroup.Click += new EventHandler(BtnAddGroup_Click);
            btnModifyGroup.Click += new EventHandler(BtnModifyGroup_Click);
            btnDelGroup.Click += new EventHandler(BtnDelGroup_Click);

            btnLChg.Click += new EventHandler(btnLChg_Click);
            btnLAdd.Click += new EventHandler(btnLAdd_Click);
            btnLDel.Click += new EventHandler(btnLDel_Click);

            btnRDel.Click += new EventHandler(btnRDel_Click);
            btnRClear.Click += new EventHandler(btnRClear_Click);
            btnRBatchAdd.Click += new EventHandler(btnBatchAdd_Click);

            btnCancel.Click += new EventHandler(btnCancel_Click);
            btnOk.Click += new EventHandler(btnOk_Click);

            btnExport.Click += new EventHandler(btnExport_Click);
            btnImport.Click += new EventHandler(btnImport_Click);

            btnRAddFromTxt.Click += BtnAddFromTxt_Click;

            btnRAdd.Click += new EventHandler(btnRAdd_Click);

            btnMoveUpGroup.Click += btnMoveUpGroup_Click;
            btnMoveDownGroup.Click += btnMoveDownGroup_Click;

            btnMoveUpList.Click += btnMoveUpList_Click;
            btnMoveDownList.Click += btnMoveDownList_Click;

            buttonMerge.Click += ButtonMerge_Click;
        }

        /// <summary>
        /// The grid's own row deletion is routed to the view model's delete command. Setting
        /// e.Cancel stops the grid from removing the row itself, so the list changes only through
        /// the view model.
        /// </summary>
        void DgvQuoteGroup_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            ViewModel?.DelCustomGroupCmdExecute();
            e.Cancel = true;
        }

        /// <summary>
        /// Deleting an item row by key is handled the same way as a group row: the view model
        /// deletes and the grid's own removal is cancelled.
        /// </summary>
        void DgvQuoteItem_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            ViewModel?.DelCustomQuoteItemCmdExecute();
            e.Cancel = true;
        }

        /// <summary>
        /// Deleting contract rows follows the same pattern, using the view model's contract delete
        /// command.
        /// </summary>
        void DgvCustomQuote_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
        {
            ViewModel?.DelQuoteContractCmdExecute();
            e.Cancel = true;
        }

        /// <summary>
        /// The move buttons are only enabled when the bound IsCanMove* flags allow it; the view
        /// model's command does the reordering.
        /// </summary>
        void btnMoveUpGroup_Click(object sender,EventArgs e)
        {
            ViewModel?.MoveUpGroupCmdExecute();
        }

        void btnMoveDownGroup_Click(object sender,EventArgs e)
        {
            ViewModel?.MoveDownGroupCmdExecute();
        }

        void btnMoveUpList_Click(object sender,EventArgs e)
        {
            ViewModel?.MoveUpListCmdExecute();
        }

        void btnMoveDownList_Click(object sender,EventArgs e)
        {
            ViewModel?.MoveDownListCmdExecute();
        }

        /// <summary>
        /// After the add command, the last row of the grid is selected; with no rows, nothing is
        /// selected.
        /// </summary>
        void BtnAddGroup_Click(object sender, EventArgs e)
        {
            ViewModel?.AddCustomQuoteGroupCmdExecute();

            dgvQuoteGroup.ClearSelection();
            if (dgvQuoteGroup.Rows.Count > 0)
            {
                dgvQuoteGroup.Rows[dgvQuoteGroup.Rows.Count - 1].Selected = true;
            }
        }

        void BtnModifyGroup_Click(object sender, EventArgs e)
        {
            ViewModel?.ModifyCustomGroupCmdExecute();
        }

        void BtnDelGroup_Click(object sender, EventArgs e)
        {
            ViewModel?.DelCustomGroupCmdExecute();
        }

        /// <summary>
        /// In item-picking mode, a double-click takes the selected item and closes the window. In
        /// every other mode, including contract picking, it runs the item update command.
        /// </summary>
        void DgvQuoteItem_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (isOnlyCustomQuoteItem)
            {
                SelectGroupCodeIDs();
                HideCustomQuotes();
            }
            else
            {
                ViewModel.UpdateCustomQuoteItemCmdExecute();
            }
        }

        /// <summary>
        /// Only contract-picking mode reacts; it takes the selected contracts and closes with OK.
        /// </summary>
        void DgvCustomQuote_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!isOnlyCustomQuoteItem && !ViewModel.IsSetting)
            {
                SelectCodeIDs();
                HideCustomQuotes();
            }
        }

        void DataGridView_DataError(object sender,DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// 一级板块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DgvQuoteGroup_SelectionChanged(object sender,EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected; the loop leaves the view model
            // holding that row's group. With no selection the group is cleared.
            if (ViewModel == null) return;

            if (dgvQuoteGroup.SelectedRows.Count > 0)
            {
                foreach (var selectRow in dgvQuoteGroup.SelectedRows)
                {
                    var row = selectRow as DataGridViewRow;
                    ViewModel.SelectedCustomQuoteGroup = row.DataBoundItem as CustomQuoteGroup;
                }
            }
            else
            {
                ViewModel.SelectedCustomQuoteGroup = null;
            }
        }

        /// <summary>
        /// 二级板块
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void DgvQuoteItem_SelectionChanged(object sender, EventArgs e)
        {
            // Works like the group grid: with single selection the one selected item wins, and no
            // selection clears it.
            if (ViewModel == null) return;

            if (dgvQuoteItem.SelectedRows.Count > 0)
            {
                foreach (var selectRow in dgvQuoteItem.SelectedRows)
                {
                    var row = selectRow as DataGridViewRow;
                    ViewModel.SelectedCustomQuoteItem = row.DataBoundItem as CustomQuoteItem;
                }
            }
            else
            {
                ViewModel.SelectedCustomQuoteItem = null;
            }
        }

        void btnBatchAdd_Click(object sender, EventArgs e)
        {
            // Contracts can only be added to a selected second-level item; the check shows a
            // message and stops otherwise.
            if (!ValidateCustomQuoteItem()) return;

            var codes = new List<NativeCodeID>();
            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The contract tree fills codes through ref, and the codes are added only when it
            // returns OK.
            if(moduleService.ShowContractTree(this,ref codes) == DialogResult.OK)
            {
                ViewModel?.AddCodeIDList(codes);
            }
        }

        void BtnAddFromTxt_Click(object sender, EventArgs e)
        {
            if (!ValidateCustomQuoteItem()) return;

            ImportCodeIDs v = new ImportCodeIDs();

            // The text import dialog is 640x480 times the scale factors, and its CodeIDs are used
            // only on OK.
            var customFormOptions = new FormOptions("代码导入")
            {
                ShowMinimizeBox = false,
                ShowDialog = true,
                PressEscKeyToClose = false,
                FormSize = new System.Drawing.Size((int)(640 * Win32Helper.ScaleX), (int)(480 * Win32Helper.ScaleY))
                , StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen,
                Owner = ClientHelper.GetOwnerForm(this),
            };

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            if (moduleService.DialogUserControl(v, customFormOptions) == DialogResult.OK)
            {
                ViewModel.AddCodeIDList(v.CodeIDs);//将文本中读取的商品信息添加到二级板块中
            }
        }

        void btnRAdd_Click(object sender, EventArgs e)
        {
            if (!ValidateCustomQuoteItem()) return;
            
            // Opens the goods search in response to the button. The results arrive through
            // InsertGoodsService_Inserted, the same callback used for keys typed in setting mode.
            ClientHelper.ShowInsertGoodsTactic(ESearchType.ValidGoods, InsertGoodsService_Inserted, true, true);
        }

        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            // A null or empty insert result is ignored. Otherwise each inserted goods item's code
            // is converted to a NativeCodeID and all are passed to InsertGoods in one call.
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                var codeIDs = new List<NativeCodeID>();
                foreach (var gv in e.InsertGoodsItems)
                {
                    var codeId = gv.CodeID.nCodeID.GetCodeID();
                    codeIDs.Add(codeId);
                }

                ViewModel.InsertGoods(codeIDs);
            }
        }

        void btnRDel_Click(object sender, EventArgs e)
        {
            ViewModel?.DelQuoteContractCmdExecute();
        }

        void btnRClear_Click(object sender, EventArgs e)
        {
            ViewModel?.ClearQuoteContractCmdExecute();
        }

        void btnLAdd_Click(object sender, EventArgs e)
        {
            if (ViewModel == null) return;

            ViewModel.ShowCustomQuotesCmdExecute(null); // null 直接添加

            // After the add command, the last item row is selected; with no rows, nothing is
            // selected.
            dgvQuoteItem.ClearSelection();
            if (dgvQuoteItem.Rows.Count > 0)
            {
                dgvQuoteItem.Rows[dgvQuoteItem.Rows.Count - 1].Selected = true;
            }
        }

        void btnLChg_Click(object sender, EventArgs e)
        {
            ViewModel?.UpdateCustomQuoteItemCmdExecute();
        }

        void btnLDel_Click(object sender, EventArgs e)
        {
            ViewModel?.DelCustomQuoteItemCmdExecute();
        }

        void btnOk_Click(object sender, EventArgs e)
        {
            // The selection is captured for the current mode before OKCmdExecute. Setting mode is
            // not item-picking, so SelectCodeIDs runs there too.
            if (isOnlyCustomQuoteItem)
            {
                SelectGroupCodeIDs();
            }
            else
            {
                SelectCodeIDs();
            }
            ViewModel?.OKCmdExecute();
        }

        void btnCancel_Click(object sender, EventArgs e)
        {
            ViewModel?.CancelCmdExecute();
        }


        public override bool? ShowConfirmDialog(string msg)
        {
            // Returns true only when OK is pressed; any other outcome gives null, never false.
            bool? dialogResult = null;
            if (MessageBox.Show(string.Format("{0}", msg), Resources.Confirm, System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.OK)
            {
                dialogResult = true;
            }

            return dialogResult;
        }

        #endregion

        bool ValidateCustomQuoteItem()
        {
            // Returns true when ViewModel is null, so the caller's null-conditional calls decide
            // what happens next.
            if (ViewModel != null && ViewModel.SelectedCustomQuoteItem == null)
            {
                ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Commonly, "请先选取二级板块");
                return false;
            }
            return true;
        }

        void SelectGroupCodeIDs()
        {
            // Without a selected item the call returns early, leaving SelectedCustomQuote and
            // SelectedCodeIDs as they were.
            if (ViewModel == null || ViewModel.SelectedCustomQuoteItem == null) return;

            // SelectedCustomQuote becomes a clone of the selected item, and SelectedCodeIDs is
            // replaced by that clone's CodeList.
            SelectedCustomQuote = ViewModel.SelectedCustomQuoteItem.Clone() as CustomQuoteItem;

            SelectedCodeIDs.Clear();
            SelectedCodeIDs.AddRange(SelectedCustomQuote.CodeList);
        }

        void SelectCodeIDs()
        {
            // When MulCpItems is null, the earlier SelectedCodeIDs are kept. Otherwise they are
            // replaced by the CodeID of each ContractPropertyEntity among the selected items, and
            // other items are skipped.
            if (ViewModel != null && ViewModel.MulCpItems != null)
            {
                SelectedCodeIDs.Clear();
                foreach (var item in ViewModel.MulCpItems)
                {
                    var ce = item as ContractPropertyEntity;
                    if (ce != null)
                    {
                        SelectedCodeIDs.Add(ce.CodeID);
                    }
                }
            }
        }

        void btnImport_Click(object sender, EventArgs e)
        {
            ViewModel?.ImportCustomQuotesCmdExecute();

            // After import, the first group row is selected; with no rows, nothing is selected.
            dgvQuoteGroup.ClearSelection();
            if (dgvQuoteGroup.Rows.Count > 0)
            {
                dgvQuoteGroup.Rows[0].Selected = true;
            }
        }

        void btnExport_Click(object sender, EventArgs e)
        {
            ViewModel?.ExportCustomQuotesCmdExecute();
        }

        void ButtonMerge_Click(object sender,EventArgs e)
        {
            // The merge type is taken from the selected item's ID, which is null when nothing is
            // selected or ViewModel is null.
            var quotesBlocksMerge = new QuotesBlocksMerge(QuotesTypeHelper.GetCustomQuoteType(ViewModel?.SelectedCustomQuoteItem?.ID), null);
            var customFormOptions = new FormOptions(quotesBlocksMerge.Text)
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                FormSize = new System.Drawing.Size((int)((quotesBlocksMerge.Width + 20) * Win32Helper.ScaleX), (int)(quotesBlocksMerge.Height * Win32Helper.ScaleY))
                , StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen,
            };

            var moduleService = ServiceLocator.Current.GetInstance<IModuleService>();
            // The selected group and item are kept here because InitLoadData reloads the lists
            // that hold them.
            var quoteGroup = ViewModel.SelectedCustomQuoteGroup;
            var quoteItem = ViewModel.SelectedCustomQuoteItem;
            moduleService.DialogUserControl(quotesBlocksMerge, customFormOptions);

            //计算完成之后修改了板块

            CustomQuoteHelper.ForceSaveCustomQuote();
            // The save and reload run whatever result the merge dialog returned.
            ViewModel.InitLoadData();

            // The group is reselected by Name and the item by ID. A missing match gives null,
            // IndexOf gives -1, and SelectQuoteItem then selects nothing.
            ViewModel.SelectedCustomQuoteGroup = ViewModel.CustomQuoteGroupList.FirstOrDefault(it => it.Name == quoteGroup?.Name);
            ViewModel.SelectedCustomQuoteItem = ViewModel.CustomQuoteItemList.FirstOrDefault(it => it.ID == quoteItem?.ID);
            
            var cqc = ViewModel.CustomQuoteItemList.IndexOf(ViewModel.SelectedCustomQuoteItem);
            SelectQuoteItem(cqc);
        }
    }
}
