using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;

namespace BriviVik.Modules.Smart.Model
{
	/// <summary>
	/// Order entry settings for one instrument. These are plain properties with no validation, so
	/// values such as SelectedPlaceOrderRuleValue and NormOffset are stored as given, with no range
	/// check.
	/// </summary>
	public class StockOrderSetting
	{
		/// <summary>
		/// Identifies the instrument that these settings apply to.
		/// </summary>
		public NativeCodeID CodeID { get; set; }

		public PlaceOrderPane PlaceOrderPaneIndex { get; set; }

		public bool UnlockContractProperty { get; set; }

		/// <summary>
		/// 是否启用下单限制设置
		/// </summary>
		public bool EnablePlaceOrderRuleSetting { get; set; }

		/// <summary>
		/// 是否使用下单限制设置
		/// </summary>
		public bool UsePlaceOrderRuleSetting { get; set; }

		/// <summary>
		/// 选择的下单限制类型
		/// </summary>
		public ETraderVolumeRule SelectedPlaceOrderRuleType { get; set; }

		/// <summary>
		/// 选择的下单限制数值
		/// </summary>
		public double SelectedPlaceOrderRuleValue { get; set; }

		/// <summary>
		/// 选择的下单价格类型
		/// </summary>
		public PlaceOrderPriceType SelectedPlaceOrderPriceType { get; set; }

		/// <summary>
		/// 价格偏移量
		/// </summary>
		public int NormOffset { get; set; }

        /// <summary>
        /// 是否启用模板
        /// </summary>
        public bool EnableTemplate { get; set; }

        /// <summary>
        /// 工作区名称
        /// </summary>
        public string WorkspaceName { get; set; }

        /// <summary>
        /// 是否启用交易规则
        /// </summary>
        public bool EnableTradeRule { get; set; }
    }

}
