using BriviVik.Modules.Common.ViewModels;
using Microsoft.Practices.ServiceLocation;

namespace BriviVik.Modules.KChart.Views
{
    /// <summary>
    /// 设为默认选项
    /// </summary>
    public class CategorySetFlagSettingUC : PlainViewModelView
    {
        public CategorySetFlagSettingUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<CategorySetFlagSettingViewModel>();
            Bind(ViewModel);
        }

        public CategorySetFlagSettingViewModel ViewModel { get; }
    }

    /// <summary>
    /// 模板管理（重命名、删除、设为默认）
    /// </summary>
    public class TemplateReNameUC : PlainViewModelView
    {
        public TemplateReNameUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<TemplateReNameViewModel>();
            Bind(ViewModel);
        }

        public TemplateReNameViewModel ViewModel { get; }
    }

    /// <summary>
    /// 公式应用设置
    /// </summary>
    public class StrategySettingUC : PlainViewModelView
    {
        /// <param name="noEditing">导入的界面不允许修改(调用方传入 !IsUICanModify)</param>
        public StrategySettingUC(bool noEditing)
        {
            ViewModel = ServiceLocator.Current.GetInstance<StrategySettingViewModel>();
            Bind(ViewModel);
            Enabled = !noEditing;
        }

        public StrategySettingViewModel ViewModel { get; }
    }

    /// <summary>
    /// 头寸计算
    /// </summary>
    public class PositionCalculationUC : PlainViewModelView
    {
        public PositionCalculationUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<PositionCalculationViewModel>();
            Bind(ViewModel);
        }

        public PositionCalculationViewModel ViewModel { get; }
    }

    /// <summary>
    /// 商品组合设置
    /// </summary>
    public class GoodsMappingSubSettingUC : PlainViewModelView
    {
        public GoodsMappingSubSettingUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<GoodsMappingSubSettingViewModel>();
            Bind(ViewModel);
        }

        public GoodsMappingSubSettingViewModel ViewModel { get; }
    }

    /// <summary>
    /// K线--批量设置
    /// </summary>
    public class BatchSettingUC : PlainViewModelView
    {
        public BatchSettingUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<BatchSettingViewModel>();
            Bind(ViewModel);
        }

        public BatchSettingViewModel ViewModel { get; }
    }

    /// <summary>
    /// 页面设置：确定/取消记入视图模型的 Result
    /// </summary>
    public class KLinePageSettingUC : PlainViewModelView
    {
        public KLinePageSettingUC()
        {
            ViewModel = ServiceLocator.Current.GetInstance<KLinePageSettingViewModel>();
            Bind(ViewModel);
        }

        public KLinePageSettingViewModel ViewModel { get; }

        protected override void OnOk()
        {
            ViewModel.OkCmdExecute();
        }

        protected override void OnCancel()
        {
            ViewModel.CancelExecute();
        }
    }

    /// <summary>
    /// 设置页里嵌入的商品映射设置，视图模型由设置页给出
    /// </summary>
    public class GoodsMappingSettingUC : PlainViewModelView
    {
        public GoodsMappingSettingUC() : base(false)
        {
        }

        private GoodsMappingSettingViewModel viewModel;

        public GoodsMappingSettingViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; Bind(value); }
        }
    }

    /// <summary>
    /// 设置页里嵌入的数据范围设置，视图模型由设置页给出
    /// </summary>
    public class GoodsDataRangeSettingUC : PlainViewModelView
    {
        public GoodsDataRangeSettingUC() : base(false)
        {
        }

        private GoodsDataRangeSettingViewModel viewModel;

        public GoodsDataRangeSettingViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; Bind(value); }
        }
    }
}
