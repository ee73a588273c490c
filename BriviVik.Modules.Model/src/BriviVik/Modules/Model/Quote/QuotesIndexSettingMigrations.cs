/*
 * Upgrades a quote index setting in place from config version V1 to V2. It rebuilds each tactic
 * index's Vars from its VarNames as numeric N2 variables. It returns true only when a V1 setting
 * was found and converted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix;
using torsafen;
using BriviVik.Modules.Entities;

namespace BriviVik.Modules.Model.Quote
{
	public static class QuotesIndexSettingMigrations
	{
		public static bool TryConvertFromV1ToV2(this QuotesIndexSetting setting)
		{
			if (setting == null)
			{
				return false;
			}

			if (!(setting.IndexConfig is IndexConfig config))
			{
				return false;
			}

			if (config.Version != IndexConfig.V1)
			{
				return false;
			}

			// The version is raised before the list check, so a V1 setting with no tactic list
			// still counts as converted.
			config.Version = IndexConfig.V2;

			if (!(setting.TacticIndexs is List<TacticIndex> tts))
			{
				return true;
			}

			foreach (var item in tts)
			{
				var names = item.VarNames;

				// Items without names keep their existing Vars unchanged.
				if (names.IsNullOrEmpty())
				{
					continue;
				}

				item.Vars = names.Select(x => new FormulaVarItem(x, NativePlotType.EPlotType_Numeric, EPlotValueFormat.EPlotValueFormat_N2)).ToList();
			}

			return true;
		}
	}
}
