/*
 * Carries the items of an insert operation to event handlers. Each list constructor fills only the
 * property of its own element type and leaves the others null. A null argument leaves even that
 * property null. UseShift is never set by a constructor and must be assigned separately.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.Rpt;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Insert
{
	public class InsertedEventArgs : EventArgs
	{
		/// <summary>
		/// Leaves every list null; callers assign the properties they need directly.
		/// </summary>
		public InsertedEventArgs()
		{
		}

		public InsertedEventArgs(List<GoodsItem> Items)
		{
			if(Items != null)
			{
				// The list is copied, so later adds or removes on the caller's list do not show
				// here, though the item objects themselves are shared.
				this.InsertGoodsItems = new List<GoodsItem>(Items);
			}
		}

		public InsertedEventArgs(List<CategoryItem> Items)
		{
			if(Items != null)
			{
				this.InsertCategoryItems = new List<CategoryItem>(Items);
			}
		}

		public InsertedEventArgs(List<CFuncModel> Items)
		{
			if(Items != null)
			{
				this.InsertTacticItems = new List<CFuncModel>(Items);
			}
		}

		public InsertedEventArgs(List<CBasicDataSettingKey> Items)
		{
			if(Items != null)
			{
				this.InsertBasicKeys = new List<CBasicDataSettingKey>(Items);
			}
		}

		public InsertedEventArgs(List<CBasicDataSettingCode> Items)
		{
			if (Items != null)
			{
				this.InsertBasicCodes = new List<CBasicDataSettingCode>(Items);
			}
		}

		public InsertedEventArgs(List<CNativeStrategyDeclare> Items)
		{
			if(Items!=null)
			{
				this.InsertSysFuncs = new List<CNativeStrategyDeclare>(Items);
			}
		}

		public List<GoodsItem> InsertGoodsItems { get; set; }
		public List<CategoryItem> InsertCategoryItems { get; set; }
		public List<CFuncModel> InsertTacticItems { get; set; }

		public List<CNativeStrategyDeclare> InsertSysFuncs { get; set; }

		public List<CBasicDataSettingKey> InsertBasicKeys { get; set; }

		public List<CBasicDataSettingCode> InsertBasicCodes { get; set; }

		public bool UseShift { get; set; }
	}
}
