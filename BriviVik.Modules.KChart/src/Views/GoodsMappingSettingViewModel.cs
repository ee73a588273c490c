/*
 * Holds the goods-mapping setting that the view binds to, and opens a sub-dialog where the user
 * edits the list of mapped goods. Init swaps in the caller's setting object and visibility flag,
 * then fires RadioChangedAction. The command does nothing unless mapping is enabled. Otherwise it
 * passes the current MappingGoods list to the sub view model and shows the sub-dialog through
 * IModuleService. Only when the dialog returns OK does it write the edited items back and fire
 * MappingGoodsChangedAction.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Forms;
using LanroVik;
using BriviVik.Common;
using ZenleTec.Modules.Entities.TradeUnit;
using Microsoft.Practices.ServiceLocation;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 商品映射设置ViewModel
    /// </summary>
    [Export(typeof(GoodsMappingSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class GoodsMappingSettingViewModel : TBViewModel
    {

        /// <summary>
        /// 构造函数
        /// </summary>
        [ImportingConstructor]
        public GoodsMappingSettingViewModel()
            :base()
        {
            // Starts with an empty setting so MappingSetting is not null before Init supplies the
            // real one.
            MappingSetting = new GoodsMappingSetting();
            MappingGoodsSettingCommand = new DelegateCommand<object>(MappingGoodsSetting_Executed);
        }

        /// <summary>
        /// 修改为复选时，触发数据重置（调整为非空商品）
        /// </summary>
        public Action RadioChangedAction { get; set; } = null;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="model"></param>
        public void Init(GoodsMappingSetting model, bool selectedGoodsVisible = true)
        {
            // Stores the caller's object itself, not a copy, so edits made through this view model
            // change the caller's model directly.
            MappingSetting = model;
            SelectGoodsVisible = selectedGoodsVisible;
            // Runs after both properties are assigned, so a handler sees the new model; nothing
            // happens when no handler is set.
            RadioChangedAction?.Invoke();
        }

        /// <summary>
        /// 商品映射设置
        /// </summary>
        public GoodsMappingSetting MappingSetting
        {
            get { return GetProperty(() => MappingSetting); }
            set { SetProperty(() => MappingSetting, value); }
        }


        /// <summary>
        /// 商品选择入口是否可见
        /// </summary>
        public bool SelectGoodsVisible
        {
            get { return GetProperty(() => SelectGoodsVisible); }
            set { SetProperty(() => SelectGoodsVisible, value); }
        }

        /// <summary>
        /// 映射模式列表
        /// </summary>
        public IList<KeyValuePair<Enum, string>> MappingModes
        {
            // A new list is built from the enum type on every read.
            get { return NormalCommon.ToList(typeof(ETacticsGoodsMappingMode)); }
        }

        #region 命令类

        #region 商品合约选择与设置命令
        /// <summary>
        /// 商品合约选择与设置命令
        /// </summary>
        public DelegateCommand<object> MappingGoodsSettingCommand { get; set; }

        /// <summary>
        /// 商品合约选择与设置命令执行函数
        /// </summary>
        /// <param name="formDialogService">窗体服务</param>
        void MappingGoodsSetting_Executed(object formDialogService)
        {
            // With mapping disabled the command returns at once and no dialog is shown.
            if (false == MappingSetting.EnableMappingGoods)
            {
                return;
            }
            GoodsMappingSubSettingUC goodsMappingSubSettingUC = new GoodsMappingSubSettingUC();
            GoodsMappingSubSettingViewModel mappingSubViewModel = goodsMappingSubSettingUC.ViewModel;
            // The sub view model's Init builds new item objects from this list, so MappingGoods is
            // only replaced below when the user confirms.
            mappingSubViewModel.Init(MappingSetting.MappingGoods);
            if(DialogResult.OK== ServiceLocator.Current.GetInstance<BriviVik.Common.Interface.IModuleService>().DialogUserControl(
                goodsMappingSubSettingUC,new BriviVik.Common.Interface.FormOptions("商品组合设置", goodsMappingSubSettingUC.Size, true)))
            {
                // Copies the observable collection into a new List, so the setting no longer
                // shares the dialog's collection; the item objects themselves are shared.
                MappingSetting.MappingGoods = new List<CTacticsGoodsMappingSetting>(mappingSubViewModel.MappingSubItems);
                // Reached only on OK; cancelling leaves the setting and this callback untouched.
                MappingGoodsChangedAction?.Invoke();
            }
        }

        /// <summary>
        /// 修改组合商品时,触发界面切换（调整为非空商品）
        /// </summary>
        public Action MappingGoodsChangedAction { get; set; } = null;
        #endregion

        #endregion

    }
}
