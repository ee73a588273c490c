/*
 * Declares the contract for a goods search service: a settable search code, a search type that is
 * read-only from outside, lookups from codes to category IDs, and a settable callback taking
 * InsertedEventArgs.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;

namespace ZenleTec.Modules.Interfaces.Insert
{
	public interface IInsertGoodsService
	{
		void InitData();

		string SearchCode { get; set; }

		/// <summary>
		/// There is no setter, so callers change the search type only through SetSearchType.
		/// </summary>
		ESearchType SearchType { get; }

		/// <summary>
		/// Calling this with no argument selects ESearchType.Goods, because of the default
		/// parameter value.
		/// </summary>
		void SetSearchType(ESearchType type = ESearchType.Goods);

		void SetCustomStrategys(List<CFuncModel> lsStrategys);

		bool IsHaveValidOrExpiredGoods();

		List<ISearchItem> GetAllSearchItems();

		NativeCategoryID GetCategoryIDByCode(string code);

		List<string> GetAllCategories();

		Dictionary<string, NativeCategoryID> GetCategoryDT();

		/// <summary>
		/// useShift is forwarded into InsertedEventArgs.UseShift.
		/// </summary>
		string SetInsertedItems(List<ISearchItem> items, bool useShift);

		void ClearInsertEventFuncs();

		Action<object, InsertedEventArgs> InsertedAction { get; set; }
	}
}
