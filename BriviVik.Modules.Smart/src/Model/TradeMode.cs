/*
 * Keeps one named trading mode for each ModeSettingIDs value in a static dictionary, loaded lazily
 * from an XML file under the user settings folder, with a default name filled in for any enum
 * value the file lacks. Static helpers read and rename modes, and SaveTradeModeList writes the
 * dictionary back to the same file.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using System.Collections.ObjectModel;

namespace BriviVik.Modules.Smart.Model
{
	public class TradeMode:ObservableEntity
	{
		/// <summary>
		/// Shared by all static members; empty until the TradeModeDic getter first loads it.
		/// </summary>
		private static Dictionary<ModeSettingIDs, TradeMode> tradeModeDic = new Dictionary<ModeSettingIDs, TradeMode>();

		public ModeSettingIDs ModeID { get; set; }

		private string modeName;
		public string ModeName
		{
			get { return modeName; }
			set
			{
				modeName = value;
				this.RaisePropertyChanged("ModeName");
			}
		}

		private static ObservableCollection<TradeMode> tradeModes;
		public static ObservableCollection<TradeMode> GetTradeModeList()
		{
			// Created on the first call and then reused, so it holds the instances present at that
			// moment.
			return tradeModes != null ? tradeModes : (tradeModes = new ObservableCollection<TradeMode>(TradeModeDic.Values));
		}

		public static void SaveTradeModeList()
		{
			// Reads the field directly rather than TradeModeDic, so saving never triggers a load.
			Serializer.XmlSerializerToFile(tradeModeDic.Values.ToList(), TradeModeListFile);
		}

		public static string GetModeName(ModeSettingIDs modeId)
		{
			if (TradeModeDic.ContainsKey(modeId))
				return TradeModeDic[modeId].ModeName;
			return string.Empty;
		}

		public static void SetModeName(ModeSettingIDs modeId, string modeName)
		{
			if (TradeModeDic.ContainsKey(modeId))
				TradeModeDic[modeId].ModeName = string.IsNullOrEmpty(modeName) ? 
				GetModeText(modeId) : modeName;
		}

		private static string TradeModeListFile
		{
			get
			{
				return string.Format("{0}\\TradeModeListFile.XML", SystemConfig.TBUserSettingsFile);
			}
		}

		private static Dictionary<ModeSettingIDs, TradeMode> TradeModeDic
		{
			get
			{
				if (tradeModeDic.Count <= 0)
					LoadTradeModeList();
				return tradeModeDic;
			}
		}

		private static void LoadTradeModeList()
		{
			var modeList = Serializer.XmlDeserializerFromFile<List<TradeMode>>(TradeModeListFile);
			if (modeList == null)
				modeList = new List<TradeMode>();

			// ToDictionary throws if the file holds two entries with the same ModeID.
			tradeModeDic = modeList.ToDictionary(item => item.ModeID);
			foreach (ModeSettingIDs modeId in Enum.GetValues(typeof(ModeSettingIDs)))
			{
				if (!tradeModeDic.ContainsKey(modeId))
					tradeModeDic.Add(modeId, new TradeMode { ModeID = modeId, ModeName = GetModeText(modeId) });
			}
		}

		private static string GetModeText(ModeSettingIDs modeId)
		{
			// For example, a value named XMode yields "X模式".
			return modeId.ToString().Replace("Mode", "模式");
		}
	}
}
