/*
 * Keeps a bound list of account and instrument position rows in step with a source: checked
 * accounts crossed with codes, position-size entries, or place-order entries. Each
 * ReadOrderPositionList overload first drops rows the source no longer covers and then appends a
 * row for each missing account and code pair. Rows that survive keep their object identity, so
 * bound views only see items added and removed. New rows come from CreateTradeAccPositionEntity,
 * and rows are matched through Equals against a key entity built from an account ID and a code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using torsafen;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace DalnoTia.Modules.Trader.Services
{
	public class PlaceOrderAccountHelper
	{
		/// <summary>
		/// Syncs rows to the checked accounts crossed with codeIDs. When checkPositionSize is set
		/// and a size list is given, a pair is added only if that account already has a size entry
		/// for the code. Null inputs or no accounts leave the list untouched, while an empty code
		/// list clears it.
		/// </summary>
		public static void ReadOrderPositionList(
			ref BindingList<TradeAccPositionEntity> tradeAccPosList,
			IList<TradeAccountEntity> tradeAccList,
			IList<NativeCodeID> codeIDs,
			List<PositionSizeEntity> positionSizeList = null,
			bool checkPositionSize = false)
		{
			if (tradeAccPosList == null || tradeAccList == null || codeIDs == null || tradeAccList.Count == 0)
			{
				return;
			}

			if (codeIDs.Count == 0)
			{
				tradeAccPosList.Clear();
				return;
			}
			// Checked accounts must map to distinct account IDs, because ToDictionary throws on a
			// repeated key.
			var checkedTradeAccs = tradeAccList.Where(it => it.IsChecked).Select(it => it.GetTradeAccount()).ToDictionary(tradeAccount => tradeAccount, tradeAccount => tradeAccount);

			// Removals are collected first because changing the BindingList while enumerating it
			// would throw.
			List<TradeAccPositionEntity> waitRemovePosList = new List<TradeAccPositionEntity>();
			foreach (TradeAccPositionEntity pos in tradeAccPosList)
			{
				if (!codeIDs.Contains(pos.CodeId))
				{
					waitRemovePosList.Add(pos);
				}

				if (!checkedTradeAccs.ContainsKey(pos.TradeAcc))
				{
					waitRemovePosList.Add(pos);
				}
			}
			foreach (var pos in waitRemovePosList)
			{
				tradeAccPosList.Remove(pos);
			}

			// This snapshot holds the rows that already exist. For example, with accounts A and B
			// checked and codes X and Y, an existing A/X row is kept and A/Y, B/X and B/Y are
			// appended.
			var collection = tradeAccPosList.ToList();
			foreach (var tradeAcc in tradeAccList)
			{
				if (tradeAcc.IsChecked)
				{
					foreach (NativeCodeID codeId in codeIDs)
					{
						NativeTradeAccountID tradeAccId = tradeAcc.GetTradeAccount();
						var key = new TradeAccPositionEntity(tradeAccId, codeId);
						if (collection.Exists(it => it.Equals(key)))
						{
							continue;
						}
						if (checkPositionSize && positionSizeList != null
							&& !positionSizeList.Exists(it => it.GetPositionSizeInfo().tradeAcc.Equals(tradeAccId) && it.CodeID.Equals(codeId))
							)
						{
							continue;
						}
						var newTradeAccPos = CreateTradeAccPositionEntity(tradeAcc);
						newTradeAccPos.CodeId = codeId;
						tradeAccPosList.Add(newTradeAccPos);
					}
				}
			}
		}


		/// <summary>
		/// A row stays only if its account is present and checked and a size entry exists for its
		/// account and code. Afterwards, each size entry of a checked account gets a row if it has
		/// none. An empty size list clears the list.
		/// </summary>
		public static void ReadOrderPositionList(
			ref BindingList<TradeAccPositionEntity> tradeAccPosList,
			IList<TradeAccountEntity> tradeAccList,
			List<PositionSizeEntity> positionSizeList)
		{
			if (tradeAccPosList == null || tradeAccList == null || positionSizeList == null || tradeAccList.Count == 0)
			{
				return;
			}

			if (tradeAccList.Count == 0 || positionSizeList.Count == 0)
			{
				tradeAccPosList.Clear();
				return;
			}
			List<TradeAccPositionEntity> waitRemovePosList = new List<TradeAccPositionEntity>();
			foreach (var item in tradeAccPosList)
			{
				var currTradeAcc = tradeAccList.FirstOrDefault(c => c.GetTradeAccount().Equals(item.TradeAcc));
				if ((currTradeAcc == null) || (!currTradeAcc.IsChecked))
				{
					waitRemovePosList.Add(item);
				}
				else if (!positionSizeList.Exists(c => c.CodeID.Equals(item.CodeId) && c.GetPositionSizeInfo().tradeAcc.Equals(item.TradeAcc)))
				{
					waitRemovePosList.Add(item);
				}
			}
			foreach (var waitRemoveItem in waitRemovePosList)
			{
				tradeAccPosList.Remove(waitRemoveItem);
			}

			foreach (var tradeAcc in tradeAccList)
			{
				if (tradeAcc.IsChecked)
				{
					NativeTradeAccountID tradeAccId = tradeAcc.GetTradeAccount();
					foreach (var item in positionSizeList)
					{
						if (item.GetPositionSizeInfo().tradeAcc.Equals(tradeAccId))
						{
							var key = new TradeAccPositionEntity(tradeAccId, item.CodeID);
							// The search runs on the live list, so a repeated size entry for the
							// same pair adds only one row.
							if (tradeAccPosList.FindIndex(it => it.Equals(key)) < 0)
							{
								TradeAccPositionEntity entity = CreateTradeAccPositionEntity(tradeAcc);
								entity.CodeId = item.CodeID;
								tradeAccPosList.Add(entity);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns rows for the place-order entries in order and without repeats, reusing a
		/// matching row where one exists. Null inputs return null and leave the list as it is. With
		/// isClearOld set, the list is cleared before the empty check, so an empty order list still
		/// clears it and returns null.
		/// </summary>
		public static List<TradeAccPositionEntity> ReadOrderPositionList(
			ref BindingList<TradeAccPositionEntity> tradeAccPosList,
			List<PlaceOrderEntity> placeOrderEntities,
			bool isClearOld = true)
		{
			if (tradeAccPosList == null || placeOrderEntities == null)
			{
				return null;
			}
			if (isClearOld)
			{
				tradeAccPosList.Clear();
			}

			if (placeOrderEntities.Count == 0)
			{
				return null;
			}

			List<TradeAccPositionEntity> resultList = new List<TradeAccPositionEntity>();
			foreach (var placeOrderEntity in placeOrderEntities)
			{
				var tradeAccId = placeOrderEntity.PO.tradeAcc;
				var key = new TradeAccPositionEntity(tradeAccId, placeOrderEntity.CodeId);
				int index = tradeAccPosList.FindIndex(it => it.Equals(key));
				if (index >= 0)
				{
					if (!resultList.Exists(c => c.Equals(key)))
					{
						resultList.Add(tradeAccPosList[index]);
					}
				}
				else
				{
					// The new row goes into the live list, so a later order for the same pair
					// finds it at the index check and is not returned twice.
					TradeAccPositionEntity entity = CreateTradeAccPositionEntity(tradeAccId);
					entity.CodeId = placeOrderEntity.CodeId;
					tradeAccPosList.Add(entity);
					resultList.Add(entity);
				}
			}
			return resultList;
		}


		/// <summary>
		/// Takes each row's account from GetTradeAccountID. Unlike the overload with accounts, a
		/// null or empty size list leaves the rows as they are.
		/// </summary>
		public static void ReadOrderPositionList(
			ref BindingList<TradeAccPositionEntity> tradeAccPosList,
			List<PositionSizeEntity> initPositionSizeList)
		{
			if (tradeAccPosList == null || initPositionSizeList == null || initPositionSizeList.Count == 0)
			{
				return;
			}

			List<TradeAccPositionEntity> waitRemovePosList = new List<TradeAccPositionEntity>();
			foreach (var item in tradeAccPosList)
			{
				if (!initPositionSizeList.Any(it => it.CodeID.Equals(item.CodeId) && it.GetTradeAccountID().Equals(item.TradeAcc)))
				{
					waitRemovePosList.Add(item);
				}
			}
			foreach (var waitRemoveItem in waitRemovePosList)
			{
				tradeAccPosList.Remove(waitRemoveItem);
			}

			var collection = tradeAccPosList.ToList();
			foreach (var item in initPositionSizeList)
			{
				NativeCodeID codeId = item.CodeID;
				NativeTradeAccountID tradeAccId = item.GetTradeAccountID();
				var key = new TradeAccPositionEntity(tradeAccId, codeId);
				if (collection.Exists(it => it.Equals(key)))
				{
					continue;
				}

				TradeAccPositionEntity entity = CreateTradeAccPositionEntity(tradeAccId);
				entity.CodeId = codeId;
				tradeAccPosList.Add(entity);
			}
		}

		public static TradeAccPositionEntity CreateTradeAccPositionEntity(TradeAccountEntity tradeAcc)
		{
			return CreateTradeAccPositionEntity(tradeAcc.GetTradeAccount());
		}

		/// <summary>
		/// Available funds fall back to 0 when there is no capital entity for the account.
		/// </summary>
		public static TradeAccPositionEntity CreateTradeAccPositionEntity(NativeTradeAccountID tradeAccountId)
		{
			TradeAccPositionEntity entity = new TradeAccPositionEntity(tradeAccountId) { MultipleValue = DataManager.Instance.TradeAccountConfig.GetUserDefineMultiple(tradeAccountId) };
			var capital = DataManager.Instance.DataCenter.CapitalData.GetCapitalEntity(tradeAccountId);
			entity.AvailbaleTrade = (capital == null) ? 0 : capital.AvailbaleTrade;
			return entity;
		}
	}
}
