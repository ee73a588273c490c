/*
 * Lets the user pick either an existing unit or a pattern from two tab pages and edit the
 * parameters of the current pick in a grid. Load binds the three grids to the view model's
 * collections. Every tab or focused-row change goes through RefreshCurrentItem, which hands the
 * focused or first row to ViewModel.SetCurrentItem. A parameter cell is edited through a lookup
 * list, a module-service dialog, a double-click popup or a text editor that normalises input by
 * data type, and each route writes both the grid cell and the CTacticsParameter. OK and Cancel set
 * the host form's DialogResult; when IsUnitParamSend is set, OK also copies the selected parameter
 * rows into ParamSetting.Parameters.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using BriviVik.Modules.Common;
using Microsoft.Practices.ServiceLocation;
using ZenleTec.Modules.Entities.StrategyCreator;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Insert;
using System.Drawing;

namespace BriviVik.Modules.TradeUnit.Views
{
    public partial class PatternHighFreqParamUC : UserControl
    {
        #region ViewModel

        /// <summary>
        /// Load reads ParamSetting, PatternUnits, PatternItems and PatternParams from this
        /// instance, so they must be filled before the control is first shown.
        /// </summary>
        public PatternHighFreqParamViewModel ViewModel { get; private set; } = new PatternHighFreqParamViewModel();

        #endregion

        #region Private Fields

        /// <summary>
        /// Stays false until Load has finished its wiring, so RefreshCurrentItem ignores the focus
        /// and tab events raised while Load sets the starting tab and row; Load then makes the
        /// single first call itself.
        /// </summary>
        private bool m_loaded;

        /// <summary>
        /// One lookup editor is shared by every parameter that has enum values;
        /// gvParams_CustomRowCellEditForEditing refills its list for whichever row is being edited.
        /// </summary>
        private readonly RepositoryItemLookUpEdit cmbRepositoryItem = new RepositoryItemLookUpEdit();
        private readonly BindingList<string> cmbDataList = new BindingList<string>();

        #endregion

        public PatternHighFreqParamUC()
        {
            this.InitializeComponent();
            // Overrides the designer, which leaves the parameter grid undocked and its column
            // headers hidden.
            this.gcParams.Dock = DockStyle.Fill;
            this.gvParams.OptionsView.ShowColumnHeaders = true;

            // The handler unsubscribes itself on its first run, so the grid wiring in it is done
            // once only.
            this.Load += this.PatternHighFreqParamUC_Load;
            this.ControlAutoSize(false, false, true, true);

            // These factors scale the drop arrow drawn in gvParams_CustomDrawCell.
            this.ScaleX = CyvaNix.Common.Win32Helper.ScaleX;
            this.ScaleY = CyvaNix.Common.Win32Helper.ScaleY;

            this.cmbRepositoryItem.DataSource = this.cmbDataList;
            this.cmbRepositoryItem.BestFitMode = BestFitMode.BestFitResizePopup;
            // Hides the lookup editor as soon as a value is picked.
            this.cmbRepositoryItem.EditValueChanged += (obj, args) =>
            {
                (obj as LookUpEdit).Visible = false;
            };
        }

        #region Properties

        public float ScaleX { get; set; }
        public float ScaleY { get; set; }

        #endregion

        #region Event Handlers

        #region Private

        private void PatternHighFreqParamUC_Load(object sender, EventArgs e)
        {
            this.Load -= this.PatternHighFreqParamUC_Load;
            // In unit-parameter mode only the parameter grid is shown: the tab control is hidden,
            // the designer's 27-pixel top margin drops to 3, and the form is narrowed to the grid
            // width plus 70.
            if (this.ViewModel.ParamSetting.IsUnitParamSend)
            {
                this.FindForm().Width = this.gcParams.Width + 70;
                this.gcParams.Margin = new Padding(3);
                this.tcPatternTypes.Visible = false;
            }

            this.gcUnits.InitGridControl();
            this.gvUnits.BorderStyle = BorderStyles.Default;
            this.gvUnits.OptionsSelection.MultiSelect = false;
            this.gvUnits.OptionsView.ShowFooter = false;
            this.gvUnits.OptionsView.ColumnAutoWidth = true;
            this.gcUnits.DataSource = this.ViewModel.PatternUnits;
            this.gvUnits.FocusedRowChanged += this.GvUnits_FocusedRowChanged;

            this.gcPatterns.InitGridControl();
            this.gvPatterns.BorderStyle = BorderStyles.Default;
            this.gvPatterns.OptionsSelection.MultiSelect = false;
            this.gvPatterns.OptionsView.ShowFooter = false;
            this.gvPatterns.OptionsView.ColumnAutoWidth = true;
            this.gcPatterns.DataSource = this.ViewModel.PatternItems;
            this.gvPatterns.FocusedRowChanged += this.GvPatterns_FocusedRowChanged;

            if (this.ViewModel.ParamSetting.IsUnitParamSend)
            {
                // In unit-parameter mode the module service sets up the grid; otherwise it gets
                // the common setup with cell multi-selection.
                ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().InitGeneralEventView(this.gvParams);
            }
            else
            {
                this.gcParams.InitGridControl();
                this.gvParams.OptionsSelection.MultiSelectMode = GridMultiSelectMode.CellSelect;
            }
            // Applied after either setup; the editing flags reverse the designer's read-only
            // settings.
            this.gvParams.BorderStyle = BorderStyles.Default;
            this.gvParams.OptionsView.ShowFooter = false;
            this.gvParams.OptionsClipboard.CopyColumnHeaders = DefaultBoolean.False;
            this.gvParams.OptionsView.ColumnAutoWidth = false;
            this.gvParams.OptionsBehavior.Editable = true;
            this.gvParams.OptionsBehavior.ReadOnly = false;
            this.gcParams.MouseDoubleClick += gcParams_MouseDoubleClick;
            this.gvParams.ShowingEditor += gvParams_ShowingEditor;
            this.gvParams.CustomRowCellEditForEditing += gvParams_CustomRowCellEditForEditing;
            this.gvParams.CustomDrawCell += gvParams_CustomDrawCell;
            // With MouseDown the editor opens on the first click, so gvParams_ShowingEditor
            // decides at once between inline editing and a dialog.
            this.gvParams.OptionsBehavior.EditorShowMode = EditorShowMode.MouseDown;
            this.gcParams.DataSource = this.ViewModel.PatternParams;

            this.repositoryItemTextEdit1.EditValueChanged += this.RepositoryItemTextEdit1_EditValueChanged;
            this.tcPatternTypes.SelectedPageChanged += tcPatternTypes_SelectedPageChanged;

            // The pattern page (index 1) is chosen when ParamSetting asks for a pattern item or
            // when there is no unit to show; in each case the remembered item, if any, is focused.
            if(this.ViewModel.ParamSetting.IsPatternItem|| this.ViewModel.PatternUnits.Count<1)
            {
                this.tcPatternTypes.SelectedTabPageIndex = 1;
                if (this.ViewModel.ParamSetting.PatternItem != null)
                {
                    this.gvPatterns.FocusedRowHandle = this.ViewModel.PatternItems.IndexOf(this.ViewModel.ParamSetting.PatternItem);
                }
            }
            else
            {
                if (this.ViewModel.ParamSetting.PatternUnit != null)
                {
                    this.gvUnits.FocusedRowHandle = ViewModel.PatternUnits.IndexOf(this.ViewModel.ParamSetting.PatternUnit);
                }
            }
            m_loaded = true;
            this.RefreshCurrentItem();
        }

        private void tcPatternTypes_SelectedPageChanged(object sender, DevExpress.XtraTab.TabPageChangedEventArgs e)
        {
            this.RefreshCurrentItem();
        }

        private void GvPatterns_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.RefreshCurrentItem();
        }

        private void GvUnits_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            this.RefreshCurrentItem();
        }

        /// <summary>
        /// Index 1 of the tab control means the pattern list and index 0 the unit list. The local
        /// function falls back to the first row when nothing is focused, and returns null only for
        /// an empty grid; for example, with three patterns and no focus, row 0 is passed.
        /// </summary>
        private void RefreshCurrentItem()
        {
            object getFocusRowData(GridView gv)
            {
                var row = gv.GetFocusedRow();
                if (row == null && gv.RowCount > 0)
                {
                    row = gv.GetRow(0);
                }
                return row;
            }
            if (!m_loaded) return;

            bool isPatternPage = this.tcPatternTypes.SelectedTabPageIndex == 1;
            this.ViewModel.SetCurrentItem(isPatternPage, getFocusRowData(isPatternPage ? this.gvPatterns : this.gvUnits));
            return;
        }

        /// <summary>
        /// Draws a drop arrow in Value cells of parameters with enum values. The arrow strip is 18
        /// pixels, capped at the cell width before scaling. At ScaleX 1.5 it is 27 pixels, and a
        /// 10-pixel cell gets 15. The default cell is drawn first and the strip is painted over its
        /// right edge.
        /// </summary>
        private void gvParams_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
        {
            if (string.Compare(e.Column.FieldName, "Value") != 0) return;

            CTacticsParameter param = this.gvParams.GetRow(e.RowHandle) as CTacticsParameter;
            if (param == null || param.GetEnumValues().Count == 0)
                return;

            int width = 18;
            if (e.Bounds.Width < width)
                width = e.Bounds.Width;
            width = (int)(width * this.ScaleX);

            Rectangle rect = new Rectangle(e.Bounds.Right - width, e.Bounds.Top, width, e.Bounds.Height);
            e.DefaultDraw();

            //备景绘制
            using (SolidBrush sb = new SolidBrush(Color.FromKnownColor(KnownColor.Control)))
            {
                e.Graphics.FillRectangle(sb, rect);
            }

            //绘制箭头
            int tmpWidth = (int)(8 * this.ScaleX);
            // The triangle is 8 by 4 pixels before scaling, centred in the strip and pointing
            // down.
            int tmpHeigh = (int)(4 * this.ScaleY);
            var pts = new Point[] {
                new Point(rect.X + (width - tmpWidth) / 2, rect.Y + (rect.Height - tmpHeigh) / 2),
                new Point(rect.X + (width - tmpWidth) / 2 + tmpWidth, rect.Y + (rect.Height - tmpHeigh) / 2),
                new Point(rect.X + width / 2, rect.Y + (rect.Height - tmpHeigh) / 2 + tmpHeigh)};
            e.Graphics.FillPolygon(e.Appearance.GetForeBrush(e.Cache), pts);
            // Marks the cell as drawn so the grid does not paint its default content over the
            // arrow.
            e.Handled = true;
        }

        /// <summary>
        /// Swaps in the shared lookup editor only for parameters with enum values; any other row
        /// keeps the column's text editor.
        /// </summary>
        private void gvParams_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            CTacticsParameter param = this.gvParams.GetFocusedRow() as CTacticsParameter;
            if (param == null) return;
            List<string> values = param.GetEnumValues();
            if (values.Count == 0) return;

            // Turning off list-change events while refilling means the bound lookup sees a single
            // ResetBindings instead of one notice per added value.
            this.cmbDataList.RaiseListChangedEvents = false;
            this.cmbDataList.Clear();
            foreach (string value in values)
            {
                this.cmbDataList.Add(value);
            }
            this.cmbDataList.RaiseListChangedEvents = true;
            this.cmbDataList.ResetBindings();
            e.RepositoryItem = this.cmbRepositoryItem;
        }

        /// <summary>
        /// Decides, for the focused parameter, whether the inline editor may open. Default price
        /// parameters never edit inline; they are edited through the double-click popup. Enum
        /// parameters pass through to the lookup editor. Date, symbol, industry and basic-data
        /// parameters cancel the editor and open a dialog instead. Any other parameter gets the
        /// text editor.
        /// </summary>
        private void gvParams_ShowingEditor(object sender, CancelEventArgs e)
        {
            CTacticsParameter param = this.gvParams.GetFocusedRow() as CTacticsParameter;
            if (param == null || CPatternItem.IsDefaultPriceParam(param.DataType, param.Name))
            {
                e.Cancel = true;
                return;
            }

            if (param.GetEnumValues().Count > 0)
            {
                return;
            }
            if (CPatternItem.IsDefaultDateParam(param.DataType, param.Name) ||
                CPatternItem.IsDefaultDateTimeParam(param.DataType, param.Name))
            {
                e.Cancel = true;
                // The final false is the price flag; gcParams_MouseDoubleClick passes the result
                // of IsDefaultPriceParam there.
                var paramResult = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowTacticParamPopSetting(param.EventStrategy, param.Name, param.DataType, param.Notes, param.Value, param.GetEnumValues(), false);

                if (paramResult.IsOk)
                {
                    this.gvParams.SetFocusedRowCellValue("Value", paramResult.Value);
                    param.Value = paramResult.Value;
                }
                return;
            }

            if (CPatternItem.IsDefaultSymbolParam(param.DataType, param.Name, false))
            {
                e.Cancel = true;
                // The goods dialog returns its answer through InsertGoodsService_Inserted rather
                // than here.
                ClientHelper.ShowInsertGoodsTactic(ZenleTec.Modules.Entities.Insert.ESearchType.TradeGoods, this.InsertGoodsService_Inserted, true, true, true);
            }
            else if (CPatternItem.IsDefaultIndustryParam(param.DataType, param.Name))
            {
                e.Cancel = true;
                string tmpValue;
                // Industry parameters take a board ID, while industry-ID parameters below take a
                // goods code from the same dialog.
                if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowQuotesTypesDialog(this.FindForm(), BriviVik.Common.Interface.QuotesTypeResultMode.QuotesTypeResultMode_BoardID, param.Value, out tmpValue))
                {
                    this.gvParams.SetFocusedRowCellValue("Value", tmpValue);
                    param.Value = tmpValue;
                }
            }
            else if (CPatternItem.IsDefaultIndustryIDParam(param.DataType, param.Name))
            {
                e.Cancel = true;
                string tmpValue;
                if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowQuotesTypesDialog(this.FindForm(), BriviVik.Common.Interface.QuotesTypeResultMode.QuotesTypeResultMode_GoodsCode, param.Value, out tmpValue))
                {
                    this.gvParams.SetFocusedRowCellValue("Value", tmpValue);
                    param.Value = tmpValue;
                }
            }
            else if (CPatternItem.IsDefaultBasicDataKeyParam(param.DataType, param.Name))
            {
                e.Cancel = true;
                string value;
                if (ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowBasicDataSelectDialog(this.FindForm(), param.Value, out value))
                {
                    this.gvParams.SetFocusedRowCellValue("Value", value);
                    param.Value = value;
                }
            }
        }

        /// <summary>
        /// Uses only the first inserted item's GoodsEx and applies it to the row focused when the
        /// callback runs; a null or empty result changes nothing.
        /// </summary>
        private void InsertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count >= 1)
            {
                CTacticsParameter param = this.gvParams.GetFocusedRow() as CTacticsParameter;
                if (param != null)
                {
                    string value = e.InsertGoodsItems.First().CodeID.GoodsEx;
                    this.gvParams.SetFocusedRowCellValue("Value", value);
                    param.Value = value;
                }
            }
        }

        private void gcParams_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Ignored while an inline editor is open and for buttons other than the left one.
            if (this.gvParams.IsEditing || e.Button != MouseButtons.Left)
                return;

            var info = this.gvParams.CalcHitInfo(e.Location);
            if (info.HitTest == GridHitTest.RowCell || info.HitTest == GridHitTest.RowIndicator)
            {
                CTacticsParameter param = this.gvParams.GetFocusedRow() as CTacticsParameter;
                if (param == null)
                    return;
                // Unlike ShowingEditor, this passes the price flag, so this popup is how default
                // price parameters get edited.
                var paramResult = ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().ShowTacticParamPopSetting(param.EventStrategy, param.Name, param.DataType, param.Notes, param.Value, param.GetEnumValues(), CPatternItem.IsDefaultPriceParam(param.DataType, param.Name));
                if (paramResult.IsOk)
                {
                    this.gvParams.SetFocusedRowCellValue("Value", paramResult.Value);
                    param.Value = paramResult.Value;
                }
            }
        }

        /// <summary>
        /// Runs on each change in the inline text editor. The typed text is normalised to the
        /// parameter's data type and kept in both the editor and the parameter.
        /// </summary>
        private void RepositoryItemTextEdit1_EditValueChanged(object sender, EventArgs e)
        {
            CTacticsParameter param = this.gvParams.GetFocusedRow() as CTacticsParameter;
            if (param == null)
            {
                return;
            }
            TextEdit txtEdit = sender as TextEdit;
            if (txtEdit == null)
            {
                return;
            }

            string newVal = COptimizeParameter.GetValueWithDataType(txtEdit.EditValue as string, param.DataType);
            // Writing back only when the text differs keeps the change event raised by that
            // assignment from writing again once the value is already normalised.
            if (!newVal.Equals(txtEdit.EditValue as string))
            {
                txtEdit.EditValue = newVal;
            }
            //同步内部数据值
            param.Value = newVal;
        }

        private void btOK_Click(object sender, EventArgs e)
        {
            if (this.ViewModel.ParamSetting.IsUnitParamSend)
            {
                // In unit-parameter mode only the rows selected in the parameter grid are handed
                // back, in the order GetSelectedRows returns them.
                this.ViewModel.ParamSetting.Parameters = this.gvParams.GetSelectedRows().Select(c => this.gvParams.GetRow(c) as CTacticsParameter).ToList();
            }
            // Setting the host form's result closes it when it is shown as a modal dialog.
            this.FindForm().DialogResult = DialogResult.OK;
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            this.FindForm().DialogResult = DialogResult.Cancel;
        }

        #endregion

        #endregion
    }
}
