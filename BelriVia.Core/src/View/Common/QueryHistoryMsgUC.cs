/*
 * Shows client message history as a paged grid, next to a grid of message types that each have a
 * checkbox. QueryHistoryMsgViewModel owns both lists, the paging flags and the commands. The
 * control binds the grids to those lists, sends each button click to a command, and exposes
 * GetSelMsgList, ShowMsgSettings and SortMsgList through IQueryHistoryMsg, since it passes itself
 * to the view model's constructor. The order of setup matters: the constructor builds the view
 * model and calls Init for bindings and grid setup, then OnLoad attaches data sources and handlers
 * once. The isCheckedAll flag is shared by the header drawing, the header click and
 * ResetIsCheckedAll.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BelriVia.Core.Interface;
using BelriVia.Core.ViewModel.Common;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.Forms;
using BriviVik.Common;
using DevExpress.XtraEditors;
using BriviVik.Common.Interface;
using BriviVik.Modules.Entities;
using torsafen;

namespace BelriVia.Core.View.Common
{
    /// <summary>
    /// 客户端消息历史记录用户控件
    /// </summary>
    public partial class QueryHistoryMsgUC : BaseUserControl, IQueryHistoryMsg
    {
        #region 数据 
        /// <summary>
        /// 客户端消息历史记录视图模型
        /// </summary>
        private QueryHistoryMsgViewModel viewModel;

        /// <summary>
        /// 客户端消息历史记录视图模型
        /// </summary>
        public QueryHistoryMsgViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                // Both the typed field and the base property are set, so they always point to the
                // same view model; Init reads the field directly.
                viewModel = value;
                base.ViewModel = value;
            }
        }

        /// <summary>
        /// 是否已选中所有（勾选状态）
        /// </summary>
        private bool isCheckedAll = true;      

        //消息级别Id，描述映射字典
        private Dictionary<ENotifyMsgLevel, string> clientMessageLevelMap = new Dictionary<ENotifyMsgLevel, string>();
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        public QueryHistoryMsgUC()
        {
            // The designer controls must exist before the view model is built and before Init
            // binds to them.
            this.InitializeComponent();
            // The view model is created before Init because Init binds the paging buttons to its
            // properties and sets its ActionResetCheckAll.
            this.ViewModel = new QueryHistoryMsgViewModel(this);
            // The view model asks for closing through this event, and the handler closes the
            // hosting form.
            this.ViewModel.ClosingRequest += this.ViewModel_ClosingRequest;
            this.Init();

            // Registration here is matched by RemoveLoadedUc in Cleanup.
            ModulesGlobals.AddLoadedUc(this);
            //窗体尺寸自适应
            ControlAppearance.ControlAutoSize(this, false, false, true, true);
        }
        #endregion

        #region 重写方法
        /// <summary>
        /// 清空
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            // Undoes the registration made in the constructor, then drops the event handlers on
            // both grids.
            ModulesGlobals.RemoveLoadedUc(this);
            DevWfHelper.ClearEventHandle(this.dgHistoryMsg);
            DevWfHelper.ClearEventHandle(this.dgMsgType);
        }

        /// <summary>
        /// 窗体加载后触发事件
        /// </summary>
        /// <param name="e">事件参数</param>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // If the flag already marks this control as loaded, the method returns before binding
            // and subscribing, so a repeated load doesn't attach every handler a second time.
            if (SysGlobals.GetControlLoadedFlag(this) == true)
            {
                return;
            }
            //绑定
            this.dgHistoryMsg.DataSource = this.ViewModel.MsgList;
            this.dgMsgType.DataSource = this.ViewModel.MsgTypeList;
            //注册指令
            btnFirstPage.Click += BtnFirstPage_Click;                     
            btnPrePage.Click += BtnPrePage_Click;                     
            btnNextPage.Click += BtnNextPage_Click;                       
            btnLastPage.Click += BtnLastPage_Click;                       
            btnMsgSet.Click += BtnMsgSet_Click;                       
            btnClearMsg.Click += BtnClearMsg_Click;                       
            btnDeleteMsg.Click += BtnDeleteMsg_Click;                       
            btnRefresh.Click += BtnRefresh_Click; 
            btnbtnClose.Click += BtnbtnClose_Click; 
            gvHistoryMsg.CustomColumnDisplayText += GvHistoryMsg_CustomColumnDisplayText; 
            gvMsgType.CustomDrawColumnHeader += this.GvMsgType_CustomDrawColumnHeader;
            gvMsgType.Click += this.GvMsgType_Click;
            gvMsgType.DoubleClick += GvMsgType_DoubleClick;
            repositoryItemCheckEdit1.EditValueChanged += RepositoryItemCheckEdit1_EditValueChanged;

            // Runs after MsgTypeList is bound, so the header checkbox starts in the state of the
            // rows that were just loaded.
            this.ResetIsCheckedAll();
        }
        #endregion        
        #region 初始化
        /// <summary>
        /// 初始化控件
        /// </summary>
        private void Init()
        {         
            //绑定
            btnFirstPage.DataBindings.Add("Enabled", this.ViewModel, "IsCanNavigateFirstPage", false, DataSourceUpdateMode.OnPropertyChanged);
            // Each paging button's Enabled follows its view-model flag as soon as the property
            // changes, so the click handlers below don't check bounds themselves.
            btnNextPage.DataBindings.Add("Enabled", this.ViewModel, "IsCanNavigateNextPage", false, DataSourceUpdateMode.OnPropertyChanged);
            btnPrePage.DataBindings.Add("Enabled", this.ViewModel, "IsCanNavigatePrePage", false, DataSourceUpdateMode.OnPropertyChanged);
            btnLastPage.DataBindings.Add("Enabled", this.ViewModel, "IsCanNavigateLastPage", false, DataSourceUpdateMode.OnPropertyChanged);
            //布局
            string layoutFilePath = string.Format(@"{0}\{1}.xml", SystemConfig.UserLayoutFilePath, GetModuleContentName());
            // The saved user layout is looked up as "<user layout folder>\<module content
            // name>.xml"; the default layout name comes from this type's full name.
            string defaultLayoutFile = CommonHelper.GetGridControlDefaultLayoutFileName(GetType().FullName);
            // Only the history grid gets layout files and barManager1; the type grid is set up
            // with empty paths and no bar manager.
            DevWfHelper.InitGridControl(dgHistoryMsg, true, layoutFilePath, defaultLayoutFile, true, true, barManager1);
            DevWfHelper.InitGridControl(dgMsgType, false, "", "", false, true, null);
            //表格边框样式
            this.gvHistoryMsg.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            //列靠左
            gcMsgLevel.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Near;
            // Content cells stay on one line, so long messages are cut off instead of making rows
            // taller.
            gcMsgContent.AppearanceCell.TextOptions.WordWrap = WordWrap.NoWrap;


            //表格边框样式
            this.gvMsgType.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            // The type grid has to be editable for the Selected checkbox column to toggle; the
            // description column is marked read-only in the designer.
            gvMsgType.OptionsBehavior.Editable = true;
            gvMsgType.OptionsBehavior.ReadOnly = false;
            // Lets the view model ask for the header checkbox state to be recomputed after it
            // changes the Selected flags.
            viewModel.ActionResetCheckAll = ResetIsCheckedAll;
        }
        #endregion
        #region 事件方法
        /// <summary>
        /// 双击消息类型，仅选中所选行
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void GvMsgType_DoubleClick(object sender, EventArgs e)
        {
            // After a double-click, the selected rows become the only checked types. Example: with
            // five rows and only row 2 selected, rows 0, 1, 3 and 4 are cleared and row 2 is set
            // to Selected. Nothing changes when no row is selected.
            int[] rect = this.gvMsgType.GetSelectedRows();
            if (rect.Count() > 0)
            {
                for (int i = 0; i < this.gvMsgType.RowCount; i++)
                {
                    MsgTypeSelectItem item = this.gvMsgType.GetRow(i) as MsgTypeSelectItem;
                    item.Selected = false;
                    if (rect.Contains(i))
                    {
                        item.Selected = true;
                    }
                }
                if (this.ViewModel != null)
                {
                    // The command gets null here, unlike the single-checkbox path, which passes
                    // the changed item.
                    this.ViewModel.CheckedCommand.Execute(null);
                }
                // Repaints the checkboxes, because the Selected flags were changed directly on the
                // row objects.
                this.gvMsgType.RefreshData();
            }
        }
        /// <summary>
        /// 勾选指定项目
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void RepositoryItemCheckEdit1_EditValueChanged(object sender, EventArgs e)
        {
            // The row being edited is the focused row, so its item is read through
            // FocusedRowHandle; the checkbox value is unboxed to bool.
            MsgTypeSelectItem item = this.gvMsgType.GetRow(this.gvMsgType.FocusedRowHandle) as MsgTypeSelectItem;
            CheckEdit editor = sender as CheckEdit;
            if (item != null && editor != null)
            {
                item.Selected = (bool)editor.EditValue;
            }
            if (this.ViewModel != null)
            {
                this.ViewModel.CheckedCommand.Execute(item);
            }            
            this.gvMsgType.RefreshData();
        }       

        /// <summary>
        /// 点击复选框
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void GvMsgType_Click(object sender, EventArgs e)
        {
            // When the helper returns true for the Selected column, the header checkbox flips and
            // its new value goes to AllClickCommand. Example: all checked (true), then a click
            // sends false.
            if (DevWfHelper.ClickGridCheckBox(sender as GridView, gcSelectMsg.FieldName, isCheckedAll))
            {
                isCheckedAll = !isCheckedAll;
                if (this.ViewModel != null)
                {
                    this.ViewModel.AllClickCommand.Execute(isCheckedAll);
                }
            }
        }

        /// <summary>
        /// 列头自定义绘制
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void GvMsgType_CustomDrawColumnHeader(object sender, DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs e)
        {
            // Only the checkbox column header is drawn here: the normal header is painted first,
            // then a checkbox showing isCheckedAll, and Handled stops the grid's own drawing.
            // Other headers keep the default look.
            if (e.Column == gcSelectMsg)
            {
                //画列头
                e.Painter.DrawObject(e.Info);
                //画复选框
                DevWfHelper.DrawCheckBox(e, isCheckedAll);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 自定单元格文本显示
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void GvHistoryMsg_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // A null cell value or a missing view model leaves the grid's default text.
            if (e.Value == null || this.ViewModel == null)
            {
                return;
            }
            if (e.Column == gcMsgTime)
            {
                // Times are shown to the millisecond, which tells apart messages from the same
                // second.
                e.DisplayText = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff}", e.Value);
            }
            else if (e.Column == gcMsgLevel)
            {
                // The level value is turned into its enum description by MessageLevelConverter.
                e.DisplayText = MessageLevelConverter(e.Value?.ToString());
            }
        }

        /// <summary>
        /// 点击首页
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnFirstPage_Click(object sender, EventArgs e)
        {
            // The paging handlers just call commands; whether each button can be clicked follows
            // the IsCanNavigate bindings set in Init.
            this.ViewModel.NavigateFirstCmd.Execute(null);
        }

        /// <summary>
        /// 点击上一页
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnPrePage_Click(object sender, EventArgs e)
        {
            this.ViewModel.NavigatePreCmd.Execute(null);
        }

        /// <summary>
        /// 点击下一页
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnNextPage_Click(object sender, EventArgs e)
        {
            this.ViewModel.NavigateNextCmd.Execute(null);
        }

        /// <summary>
        /// 点击尾页
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnLastPage_Click(object sender, EventArgs e)
        {
            this.ViewModel.NavigateLastCmd.Execute(null);
        }

        /// <summary>
        /// 点击消息设置
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnMsgSet_Click(object sender, EventArgs e)
        {
            this.ViewModel.MsgSettingsCmd.Execute(null);
        }

        /// <summary>
        /// 点击清除消息
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnClearMsg_Click(object sender, EventArgs e)
        {
            this.ViewModel.ClearMsgCmd.Execute(null);
        }

        /// <summary>
        /// 点击删除消息
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnDeleteMsg_Click(object sender, EventArgs e)
        {
            this.ViewModel.DeleteMsgCmd.Execute(null);
        }

        /// <summary>
        /// 点击刷新消息
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnRefresh_Click(object sender, EventArgs e)
        {
            this.ViewModel.RefreshCmd.Execute(null);
        }

        /// <summary>
        /// 点击关闭
        /// </summary>
        /// <param name="sender">事件发送者</param>
        /// <param name="e">事件参数</param>
        private void BtnbtnClose_Click(object sender, EventArgs e)
        {
            // The null-conditional lets a click after the view model is cleared do nothing.
            this.ViewModel?.CloseCmd.Execute(null);
        }

        private void ViewModel_ClosingRequest(object sender, DialogEventArgs e)
        {
            // FindForm returns null when the control isn't on a form, and then nothing is closed.
            Form form = this.FindForm();
            if (form != null)
            {
                form.Close();
            }
        }
        #endregion
        #region 功能方法
        /// <summary>
        /// 消息级别枚举值转换
        /// </summary>
        /// <param name="typeStr">消息级别</param>
        /// <returns>转换后的消息级别</returns>
        private string MessageLevelConverter(string typeStr)
        {
            // The level-to-description map is rebuilt on every call, and this runs for each level
            // cell that is displayed.
            string[] typeNames = Enum.GetNames(typeof(ENotifyMsgLevel));
            clientMessageLevelMap.Clear();
            foreach (string message in typeNames)
            {
                ENotifyMsgLevel emsg;
                Enum.TryParse(message, out emsg);
                clientMessageLevelMap.Add(emsg, CNativeEnumConvert.ConvertToDescription(emsg));
            }
            try
            {
                // A null or empty string returns an empty string.
                if (typeStr == null || string.IsNullOrEmpty(string.Format("{0}",typeStr)))
                {
                    return string.Empty;
                }
                //枚举ID转消息类型说明
                ENotifyMsgLevel msgLevel;
                // Enum.TryParse accepts both member names and numeric strings. If the text doesn't
                // parse, or parses to a value that isn't in the map, such as an undefined number,
                // the text is returned unchanged.
                if (Enum.TryParse(typeStr, out msgLevel) && clientMessageLevelMap.ContainsKey(msgLevel))
                {
                    typeStr = clientMessageLevelMap[msgLevel];
                }
            }
            catch (Exception ex)
            {
                // If an error is thrown here, it is logged and the original text is returned.
                CyvaNix.Log.Logger.Error(ex.Message);
            }
            return typeStr;
        }
        /// <summary>
        /// 重设是否全部勾选
        /// </summary>
        private void ResetIsCheckedAll()
        {
            //判断是否全部选中，更新状态
            bool isAllChecked = true;
            // The loop skips rows that aren't MsgTypeSelectItem and stops at the first one that
            // isn't checked. An empty grid counts as all checked.
            for (int i = 0; i < this.gvMsgType.RowCount; i++)
            {
                if (!(this.gvMsgType.GetRow(i) is MsgTypeSelectItem item) || item.Selected) continue;
                isAllChecked = false;
                break;
            }
            isCheckedAll = isAllChecked;
        }
        /// <summary>
        /// 获取选中的消息记录
        /// </summary>
        /// <param name="isFocusRow">是否只是获取焦点行</param>
        /// <returns>选中的消息记录</returns>
        public List<ClientMsgEntity> GetSelMsgList(bool isFocusRow = false)
        {
            List<ClientMsgEntity> selMsgList = new List<ClientMsgEntity>();
            // Negative handles are dropped, so only data rows are read, not group rows.
            List<int> selectedRows = this.gvHistoryMsg.GetSelectedRows().Where(t => t >= 0).ToList();
            foreach (int rowHandle in selectedRows)
            {
                ClientMsgEntity msgItem = this.gvHistoryMsg.GetRow(rowHandle) as ClientMsgEntity;
                // With isFocusRow set, only the focused row is kept, and only if it is also
                // selected. Example: with rows 1 and 3 selected and row 3 focused, only row 3 is
                // returned; if the focused row isn't selected, the list is empty.
                if(isFocusRow == false || msgItem == this.gvHistoryMsg.GetFocusedRow())
                {
                    selMsgList.Add(msgItem);
                }
            }
            return selMsgList;
        }
        /// <summary>
        /// 显示消息设置窗体
        /// </summary>
        public void ShowMsgSettings()
        {
            //弹出消息设置窗体
            MsgSettingsUC msgSettingsUC = new MsgSettingsUC();
            FormOptions options = new FormOptions("消息设置")
            {
                Owner = this.FindForm(),
                ShowDialog = true,
                ShowMaximizeBox = false,
                ShowMinimizeBox = false,
                StartPosition = FormStartPosition.CenterScreen,
                ShowInTaskbar = false,
                PressEscKeyToClose = true,
                FormSize = msgSettingsUC.Size
            };
            // The history is refreshed only when the settings dialog closes with OK.
            if (FormHelper.DialogUserControl(msgSettingsUC, options) == DialogResult.OK)
            {
                this.ViewModel.RefreshCmd.Execute(null);
            }
        }

        /// <summary>
        /// 排序消息列表
        /// </summary>
        public void SortMsgList()
        {
            // Clearing the sort shows rows in data-source order, so the order the view model sets
            // is what the user sees.
            this.gvHistoryMsg.SortInfo.Clear();
        }
        #endregion
    }
}
