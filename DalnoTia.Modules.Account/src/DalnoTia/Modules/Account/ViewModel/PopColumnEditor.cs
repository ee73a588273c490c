/*
 * Links a stored column layout to the column editor dialog. The constructor captures the trade
 * component, region, display type and user layout. CreateEditorViewModel turns that layout's
 * captioned metadata into editor items and hands over CreateDefaultLayout, so the editor can
 * rebuild its items from the system layout. After editing, SaveEditorViewModel writes the chosen
 * and unchosen items back into the same metadata objects in place and persists the layout through
 * TradeLayoutService. ShowDlg hosts a ColumnEditorViewModel in a ColumnEditorUC inside a solid
 * form that is sized to the control and owned by the given form.
 */
using DevExpress.XtraTreeList;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.TradeUnit.ViewModels.ColumnEditor;
using BriviVik.Modules.TradeUnit.Views.ColumnEditor;
using ZenleTec.Modules.Entities.Account;
using ZenleTec.Modules.Entities.TradeUnit;
using DalnoTia.Modules.Account.Service;
using DalnoTia.Modules.Account.View;
using DalnoTia.Modules.Account.ViewModel;
using DalnoTia.Modules.Account.ViewModel.Simulator;

namespace DalnoTia.Modules.Account.ViewModel
{
    internal class PopColumnEditor
    {
        public PopColumnEditor(TBTradeCompement tradeCompement, TBTradeRegion tradeRegion, EDisplayType displayType, TBLayoutConfig layoutConfig)
        {
            TradeCompement = tradeCompement;
            TradeRegion = tradeRegion;
            DisplayType = displayType;
            LayoutConfig = layoutConfig;
        }

        public static Form ShowDlg(Form owner, string title, ColumnEditorViewModel vm)
        {
            var uc = new ColumnEditorUC(vm);
            var op = FormOptions.CreateSolid(title, uc.Size, owner);
            return ServiceLocator.Current.GetInstance<IModuleService>().ShowUserControl(uc, op);
        }

        #region ========传入参数========

        /// <summary> 结算组种 </summary>
        public TBTradeCompement TradeCompement { get; private set; }

        /// <summary> 交易区域 </summary>
        public TBTradeRegion TradeRegion { get; private set; }

        /// <summary> 显示类型 </summary>
        public EDisplayType DisplayType { get; private set; }

        /// <summary> 布局数据 </summary>
        public TBLayoutConfig LayoutConfig { get; private set; }

        #endregion

        #region ========ViewModel========

        public ColumnEditorViewModel CreateEditorViewModel()
        {
            return new ColumnEditorViewModel(ReadColumnInfoList(LayoutConfig), CreateDefaultLayout);
        }

        public void SaveEditorViewModel(ColumnEditorViewModel columnEditorViewModel)
        {
            // Keys map to the first captioned metadata with each field name. Captionless entries
            // are left out, so editor items for them are never written back.
            var mapColumns = new Dictionary<string, TreeListColumnMetadata>(LayoutConfig.Metadatas.Count);
            var maxVisibleIndex = -1;
            foreach (var column in LayoutConfig.Metadatas)
            {
                if (string.IsNullOrEmpty(column.Caption))
                {
                    continue;
                }

                // A repeated field name is not mapped, and only repeats raise maxVisibleIndex.
                // With no repeats it stays -1, so chosen item i gets VisibleIndex i; a repeat at
                // index 5 makes chosen items start at 6.
                if (mapColumns.ContainsKey(column.FieldName))
                {
                    if (column.VisibleIndex > maxVisibleIndex)
                    {
                        maxVisibleIndex = column.VisibleIndex;
                    }
                    continue;
                }

                mapColumns.Add(column.FieldName, column);
            }

            foreach (var column in columnEditorViewModel.UnchosenItems)
            {
                // Unchosen columns get VisibleIndex -1, which ReadColumnInfoList reads back as
                // hidden. Keys missing from the map are ignored.
                if (mapColumns.ContainsKey(column.Key))
                {
                    var metadata = mapColumns[column.Key];
                    metadata.Visible = false;
                    metadata.VisibleIndex = -1;
                    metadata.Width = column.Width;
                }
            }

            for (var i = 0; i < columnEditorViewModel.ChosenItems.Count; i++)
            {
                var column = columnEditorViewModel.ChosenItems[i];
                if (mapColumns.ContainsKey(column.Key))
                {
                    var metadata = mapColumns[column.Key];
                    metadata.Visible = false;
                    // The order of ChosenItems becomes the stored column order.
                    metadata.VisibleIndex = maxVisibleIndex + i + 1;
                    metadata.Width = column.Width;
                }
            }

            // Persists the same LayoutConfig whose metadata was just changed in place.
            TradeLayoutService.Instance.SaveUserLayout(TradeCompement, TradeRegion, DisplayType, LayoutConfig);
        }

        #endregion

        #region ========私有方法========

        private List<ColumnInfoViewModel> CreateDefaultLayout()
        {
            var sysLayoutConfig = TradeLayoutService.Instance.LoadSysLayoutConfig(TradeCompement, TradeRegion, DisplayType);
            return ReadColumnInfoList(sysLayoutConfig);
        }

        private List<ColumnInfoViewModel> ReadColumnInfoList(TBLayoutConfig layoutConfig)
        {
            // Ascending VisibleIndex puts hidden columns (-1) first, then visible ones in display
            // order.
            var metadatas = layoutConfig.Metadatas.OrderBy(it => it.VisibleIndex);
            var infoList = new List<ColumnInfoViewModel>(layoutConfig.Metadatas.Count);
            foreach (var meta in metadatas)
            {
                //没有标题说明该属性无需在展示
                if (string.IsNullOrEmpty(meta.Caption))
                {
                    continue;
                }

                // Visible is recomputed from VisibleIndex and written to the metadata itself, so
                // reading a layout also changes it.
                meta.Visible = meta.VisibleIndex >= 0;
                var columnInfo = new ColumnInfoViewModel(meta.FieldName, meta.Caption, meta.VisibleIndex, meta.Width, meta.Visible);
                infoList.Add(columnInfo);
            }
            return infoList;
        }
        #endregion
    }
}
