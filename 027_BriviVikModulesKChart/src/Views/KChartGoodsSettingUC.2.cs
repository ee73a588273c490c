namespace BriviVik.Modules.KChart.Views
{
    using DevExpress.Mvvm;
    using DevExpress.Utils;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using BriviVik.Modules.Common;
    using ZenleTec.Modules.Entities.TradeUnit;
    using ZenleTec.Modules.Interfaces;
    using ZenleTec.Services.Model.GoodsProperty;
    using DevExpress.XtraGrid.Views.Layout;

    public partial class KChartGoodsSettingUC : UserControl
    {
        #region 图标显示设置
        private void ResetImages()
        {
            if (ckbStartAlgo.Checked)
            {
                // The bitmap is assigned only when it differs, so an unchanged state does not
                // reassign the image.
                if (pbStartAlgoTemplate.Image != m_EnableAlgoBM)
                    pbStartAlgoTemplate.Image = m_EnableAlgoBM;
            }
            else
            {
                if (pbStartAlgoTemplate.Image != m_NoneAlgoBM)
                    pbStartAlgoTemplate.Image = m_NoneAlgoBM;
            }
        }
        #endregion

        #region 单选按钮设置
        private void ResetRadioButtons()
        {
            if (ViewModel.FormerRights)
            {
                rbPreFormerRights.Checked = true;
            }
            else
            {
                rbNoFormerRights.Checked = true;
            }
            if (ViewModel.EnableKCutTradeTime)
            {
                rbKCutTradeTime.Checked = true;
            }
            else
            {
                rbKCutNormalTime.Checked = true;
            }
            // The combo's items are in the same order as EKCutTradeTimeFlag, so the enum value is
            // used directly as the index. Setting it raises SelectedIndexChanged.
            cmbKCutTradeTimeFlag.SelectedIndex = (int)ViewModel.KCutTradeTimeFlag;
            RefreshShowEndEnable();
        }

        private void ResetAimRadioButtons()
        {
            switch (ViewModel.TradeAimSetting.AimType)
            {
                case EAimType.保证金额:
                    rbAimTypeBZ.Checked = true;
                    break;
                case EAimType.亏损金额:
                    rbAimTypeTL.Checked = true;
                    break;
                // Any value other than the two above selects the trade-count button.
                default://EAimType.交易次数
                    rbAimTypeTJ.Checked = true;
                    break;
            }
        }

        private void RefreshShowEndEnable()
        {
            // The end-time checkbox is only enabled for a flag past the first item. Index 0 and -1
            // (nothing selected) both disable it.
            ckbKCutShowEndTime.Enabled = cmbKCutTradeTimeFlag.SelectedIndex > 0;
            if (ViewModel != null)
            {
                toolTip1.SetToolTip(cmbKCutTradeTimeFlag,ViewModel.GetKCutTradeTimeFlagTip());
            }
        }

        private void CmbKCutTradeTimeFlag_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected and cannot be cast to a flag. The load flag
            // keeps programmatic index changes made during reset from reaching the view model.
            if (ViewModel == null || cmbKCutTradeTimeFlag.SelectedIndex < 0 || !m_flages.DataRangePageLoaded)
                return;
            var newFlag = (EKCutTradeTimeFlag)cmbKCutTradeTimeFlag.SelectedIndex;
            // The view model is only written when the value actually changes.
            if(newFlag!=ViewModel.KCutTradeTimeFlag)
            {
                ViewModel.KCutTradeTimeFlag = newFlag;
            }
            RefreshShowEndEnable();
        }

        private void FormerRights_CheckedChanged(object sender, EventArgs e)
        {
            // While the page is loading, ResetRadioButtons sets these buttons from the view model,
            // and those changes must not be written back.
            if (!m_flages.DataRangePageLoaded)
                return;
            var rb = sender as RadioButton;
            // Switching a radio button raises CheckedChanged twice, once for the button being
            // cleared and once for the one being set; only the set one is acted on.
            if (rb == null || !rb.Checked)
                return;
            // One handler serves six radio buttons in three groups and dispatches on the control's
            // Name, so a renamed button falls through to default and stops updating the view
            // model.
            switch (rb.Name)
            {
                case "rbPreFormerRights":
                    if (ViewModel.FormerRights != true)
                        ViewModel.FormerRights = true;
                    break;
                case "rbNoFormerRights":
                    if (ViewModel.FormerRights)
                        ViewModel.FormerRights = false;
                    break;
                case "rbKCutNormalTime":
                    if (ViewModel.EnableKCutTradeTime)
                        ViewModel.EnableKCutTradeTime = false;
                    break;
                case "rbKCutTradeTime":
                    if (!ViewModel.EnableKCutTradeTime)
                        ViewModel.EnableKCutTradeTime = true;
                    break;
                case "rbAimTypeBZ":
                    if (ViewModel.TradeAimSetting.AimType != EAimType.保证金额)
                        ViewModel.TradeAimSetting.AimType = EAimType.保证金额;
                    break;
                case "rbAimTypeTL":
                    if (ViewModel.TradeAimSetting.AimType != EAimType.亏损金额)
                        ViewModel.TradeAimSetting.AimType = EAimType.亏损金额;
                    break;
                case "rbAimTypeTJ":
                    if (ViewModel.TradeAimSetting.AimType != EAimType.交易次数)
                        ViewModel.TradeAimSetting.AimType = EAimType.交易次数;
                    break;
                default:
                    break;
            }
        }

        private void ckbEnableAlgo_CheckedChanged(object sender, EventArgs e)
        {
            // This guard uses a different load flag from the radio and combo handlers on the
            // data-range page.
            if (!m_flages.DelegatePageLoaded)
                return;
            ResetImages();
        }
        #endregion

        #region 商品选择列表

        private void InitGridControl()
        {
            DevWfHelper.InitGridControl(gcGoods);
            gvGoods.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            gvGoods.OptionsView.ShowFooter = false;
            gvGoods.OptionsView.ColumnAutoWidth = true;
            gvGoods.OptionsBehavior.Editable = true;
            gvGoods.OptionsBehavior.ReadOnly = false;
            gvGoods.Appearance.FocusedRow.BackColor = Color.LightBlue;
            gvGoods.Appearance.FocusedRow.Options.UseBackColor = true;

            // Never means the grid does not write DataSource back into m_bsGoodsVM.
            gcGoods.DataBindings.Add("DataSource", m_bsGoodsVM, "GoodsItems", false, DataSourceUpdateMode.Never);
            gvGoods.Click += GvGoods_Click;
            gvGoods.FocusedRowChanged += GvGoods_FocusedRowChanged;
            riceIsGoodsDisplay.EditValueChanged += RiceGoodsSelect_EditValueChanged;

            // These delegates let the view model drive the grid: repaint the select-all header,
            // move focus, read the selection, and refresh selected rows.
            ViewModel.GoodsSettingListViewModel.RefreshGoodsSelectAllAction = SetGoodsCheckdState;
            ViewModel.GoodsSettingListViewModel.SetCurrentIndexAction = SetCurrentGoodsIndex;
            // Only indexes above zero are applied, so 0 and -1 leave the grid's initial focus as
            // it is. This treats the list index as a row handle.
            if(ViewModel.GoodsSettingListViewModel.CurrentIndex>0)
                gvGoods.FocusedRowHandle = ViewModel.GoodsSettingListViewModel.CurrentIndex;
            ViewModel.GoodsSettingListViewModel.GetSelectGoodsFunc = GetSelectModels;

            ViewModel.RefreshSelectTermsAction = RefreshSelectRowTerms;
        }

        private System.Collections.Generic.List<GoodsSettingModel> GetSelectModels()
        {
            // A selected handle whose row is not a GoodsSettingModel becomes a null entry in the
            // list.
            return gvGoods.GetSelectedRows().Select(c => gvGoods.GetRow(c) as GoodsSettingModel).ToList();
        }

        private void SetCurrentGoodsIndex(int nIndex)
        {
            // When nIndex is already focused, no focus change will follow, so the view model is
            // updated here directly.
            if (gvGoods.FocusedRowHandle == nIndex)
            {
                OnCurrentGoodsIndexChanged();
            }
            else
            {
                gvGoods.FocusedRowHandle = nIndex;
            }
        }

        private void OnCurrentGoodsIndexChanged()
        {
            if (ViewModel == null || !m_flages.DataRangePageLoaded)
                return;
            var vItem = gvGoods.GetRow(gvGoods.FocusedRowHandle) as GoodsSettingModel;
            if (vItem == null)
            {
                // No data row is focused, for example when the list is empty.
                ViewModel.GoodsSettingListViewModel.CurrentIndex = -1;
            }
            else
            {
                // The index comes from the row object's position in GoodsItems, not from the row
                // handle. It is -1 when the object is not in the list.
                ViewModel.GoodsSettingListViewModel.CurrentIndex = ViewModel.GoodsSettingListViewModel.GoodsItems.IndexOf(vItem);
            }
        }
        private void GvGoods_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            OnCurrentGoodsIndexChanged();
        }

        private void RiceGoodsSelect_EditValueChanged(object sender, EventArgs e)
        {
            var vItem = gvGoods.GetRow(gvGoods.FocusedRowHandle) as GoodsSettingModel;
            if (vItem == null)
                return;
            var ce = sender as DevExpress.XtraEditors.CheckEdit;
            if (ce == null)
                return;
            // The commands take no parameter, so the focused row's IsDisplay is set before each
            // one runs.
            if ((bool)ce.EditValue)
            {
                vItem.IsDisplay = true;
                ViewModel.GoodsSettingListViewModel.CheckedCommand.Execute(null);
            }
            else
            {
                vItem.IsDisplay = false;
                ViewModel.GoodsSettingListViewModel.UnCheckedCommand.Execute(null);
            }
        }

        private void GvGoods_Click(object sender, EventArgs e)
        {
            var pt = gvGoods.GridControl.PointToClient(MousePosition);
            GridHitInfo info = gvGoods.CalcHitInfo(pt);
            // Only a click on the display column's header toggles select-all. RefreshData then
            // repaints every row's checkbox.
            if (info.InColumn && info.Column == colGoodsDisplay)
            {
                ViewModel.GoodsSettingListViewModel.AllSelect = !ViewModel.GoodsSettingListViewModel.AllSelect;
                gvGoods.RefreshData();
            }
        }
        void GvGoods_CustomDrawColumnHeader(object sender, ColumnHeaderCustomDrawEventArgs e)
        {
            if (e.Column == colGoodsDisplay)
            {
                // The stock header is drawn first, then the checkbox is laid over it. Handled
                // stops the grid from drawing the header again.
                e.Painter.DrawObject(e.Info);
                DevWfHelper.DrawCheckBox(e, ViewModel.GoodsSettingListViewModel.AllSelect);
                e.Handled = true;
            }
        }
        private void SetGoodsCheckdState()
        {
            // Invalidating the header repaints it through GvGoods_CustomDrawColumnHeader with the
            // current AllSelect.
            gvGoods.InvalidateColumnHeader(colGoodsDisplay);
        }
        #endregion

        #region 右边的属性联动
        private void OnRefreshGoodsProperty()
        {
            // Nothing is written until the property page has loaded. A null property view model
            // leaves the fields as they are.
            if (ViewModel == null || !m_flages.PropertyPageLoaded)
                return;
            var proVM = ViewModel.GoodsPropertyViewModel;
            if (proVM == null)
                return;

            tbGoodsName.Text = proVM.GoodsName;
            tbExchange.Text = proVM.Exchange;
            // The currency box shows Classification.
            tbCurrency.Text = proVM.Classification;
            tbDecDigits.Text = proVM.DecDigits;
            tbMinMove.Text = proVM.MinMove;
            tbPointValue.Text = proVM.PointValue;
            tbBaseShares.Text = proVM.BaseShares;
            lbUnitTypeDesc.Text = proVM.UnitTypeDesc;
            tbIncrementalShares.Text = proVM.IncrementalShares;
            lbUnitTypeDesc2.Text = proVM.UnitTypeDesc;
            tbTradeUnit.Text = proVM.TradeUnit;
            tbUpperLimit.Text = proVM.UpperLimit;
            tbMarginRate.Text = proVM.MarginRate;
            tbLowerLimit.Text = proVM.LowerLimit;
            tbExpiredDate.Text = proVM.ExpiredDate;
            tbRelativeGoods.Text = proVM.RelativeGoods;
            tbRegionDesc.Text = proVM.RegionDesc;
            tbDealTimes.Text = proVM.DealTimes;
            tbLocalDealTimes.Text = proVM.LocalDealTimes;
            // The label and the text box are always shown or hidden together.
            label19.Visible = tbLocalDealTimes.Visible = proVM.LocalDealTimesVisible;
        }
        #endregion

        #region 上下文按键命令
        private void btAddGoods_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.InsertCommand.Execute(null);
        }

        private void btAddByCustomQuote_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.AddByCustomQuoteCommand.Execute(null);
        }

        private void btAddByTree_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.AddByTreeCommand.Execute(null);
        }

        private void btDeleteGoods_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.DeleteCommand.Execute(null);
        }

        private void btMoveUp_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.MoveUpCommand.Execute(null);
        }

        private void btMoveDown_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.MoveDownCommand.Execute(null);
        }

        private void btImport_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.ImportCommand.Execute(null);
        }

        private void btExport_Click(object sender, EventArgs e)
        {
            ViewModel.GoodsSettingListViewModel.ExportCommand.Execute(null);
        }
        private void btDataRangeSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.DataRangeSetToDefaultCommand.Execute(null);
        }
        private void btDataRangeRestore_Click(object sender, EventArgs e)
        {
            ViewModel.DataRangeRestoreCommand.Execute(null);
        }

        private void btTradeSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.TradeSetToDefaultCommand.Execute(null);
        }

        private void btTradeRestore_Click(object sender, EventArgs e)
        {
            ViewModel.TradeRestoreCommand.Execute(null);
        }

        private void btOrderSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.OrderSetToDefaultCommand.Execute(null);
        }

        private void btOrderRestore_Click(object sender, EventArgs e)
        {
            ViewModel.OrderRestoreCommand.Execute(null);
        }

        private void btStyleSetToDefault_Click(object sender, EventArgs e)
        {
            ViewModel.StyleSetToDefaultCommand.Execute(null);
        }

        private void btStyleRestore_Click(object sender, EventArgs e)
        {
            ViewModel.StyleRestoreCommand.Execute(null);
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            ViewModel.OKCommand.Execute(null);
        }
        private void btCancel_Click(object sender, EventArgs e)
        {
            ViewModel.CancelCommand.Execute(null);
        }

        private void CloseForm()
        {
            FindForm().Close();
        }

        private void pbStartAlgoTemplate_Click(object sender, EventArgs e)
        {
            // The algorithm settings open only while the algorithm checkbox is ticked, matching
            // the enabled image.
            if (!ckbStartAlgo.Checked)
                return;
            ViewModel.AlgoSettingCommand.Execute(null);
        }
        #endregion
    }
}
