/*
 * Holds the saved setup of a quote index chart: its data range, goods data, a list of formula
 * indexes with their parameters and output variables, and display options. The copy constructors
 * of QuotesIndexSetting, TacticIndex and FormulaVarItem each build new objects and new lists from
 * a source, so editing a copy does not change the source's lists. FormulaVarName is an editable
 * variable row that turns into a FormulaVarItem through ConvertTo, and both keep a value format
 * only for numeric plots. QuoteIndexCalcType stores its period in milliseconds and also exposes it
 * in seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using LanroVik;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Entities.Tactic;
using torsafen;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.Model.Quote
{
	public class QuotesIndexSetting : IKChartDataRangeSetting
	{
		public QuotesIndexSetting()
		{
			DataRangeSetting = new DataRangeSetting();

			// A new setting starts on daily bars.
			DataRangeSetting.DataRange.Term = ETerm.Day;

			KChartGoodsDataSetting = new KChartGoodsDataSetting();

			IndexConfig = new IndexConfig();
		}

		public QuotesIndexSetting(QuotesIndexSetting source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			DataRangeSetting = new DataRangeSetting(source.DataRangeSetting);
			KChartGoodsDataSetting = new KChartGoodsDataSetting(source.KChartGoodsDataSetting);

			// A null source list becomes an empty list. Otherwise each entry is copied through
			// TacticIndex's copy constructor, so later edits to the copy do not reach the source
			// entries.
			if (!(source.TacticIndexs is List<TacticIndex> tis))
			{
				TacticIndexs = new List<TacticIndex>();
			}
			else
			{
				TacticIndexs = tis.Select(x => new TacticIndex(x)).ToList();
			}

			// Only Version and UseOverlay are carried over, so OverGoodsCount goes back to its
			// default of 100 in the copy. A null source.IndexConfig throws here.
			IndexConfig = new IndexConfig
			{
				Version = source.IndexConfig.Version,
				UseOverlay = source.IndexConfig.UseOverlay,
			};

			QuotesType = source.QuotesType;
		}

		public DataRangeSetting DataRangeSetting { get; set; }

		public KChartGoodsDataSetting KChartGoodsDataSetting { get; set; }

		public List<TacticIndex> TacticIndexs { get; set; } = new List<TacticIndex>();
		public IndexConfig IndexConfig { get; set; }
		public QuotesType QuotesType { get; set; }
	}

	public class QuoteIndexCalcType
	{
		/// <summary>
		/// Period is kept in milliseconds and only Period is written to XML. The getter uses
		/// integer division and never returns less than 1: for example, Period 60000 gives 60 and
		/// Period 500 gives 1 rather than 0.
		/// </summary>
		[XmlIgnore]
		public int PeriodSec
		{
			get => Math.Max(1, Period / 1000);
			// Setting PeriodSec to 5 stores a Period of 5000.
			set => Period = value * 1000;
		}

		public QuoteIndexCalcType()
		{
		}

		public QuoteIndexCalcType(QuoteIndexCalcType src)
		{
			CalcType = src.CalcType;
			Period = src.Period;
		}

		public EQuoteIndexCalcType CalcType { get; set; }
		public int Period { get; set; } = 60000;
	}

	/// <summary>Formula变量项</summary>
	public class FormulaVarItem
	{
		public FormulaVarItem()
		{
		}

		public FormulaVarItem(string name, NativePlotType type, EPlotValueFormat format)
		{
			Name = name;
			Type = type;
			// Any type other than numeric gets format None, whatever format is passed, so a string
			// variable never carries a number format.
			if (type == NativePlotType.EPlotType_Numeric)
			{
				Format = format;
			}
			else
			{
				Format = EPlotValueFormat.EPlotValueFormat_None;
			}
		}

		/// <summary>
		/// Copying goes through the main constructor, so the copy's format is cleared again for
		/// non-numeric types.
		/// </summary>
		public FormulaVarItem(FormulaVarItem source) : this(source.Name, source.Type, source.Format)
		{
		}

		/// <summary>名称</summary>
		public string Name { get; set; }

		/// <summary>类型</summary>
		public NativePlotType Type { get; set; }

		/// <summary>格式</summary>
		public EPlotValueFormat Format { get; set; } = EPlotValueFormat.EPlotValueFormat_N2;
	}

	public class TacticIndex
	{
		public TacticIndex()
		{
		}

		public TacticIndex(TacticIndex source)
		{
			if (source == null)
			{
				throw new ArgumentNullException(nameof(source));
			}

			Seq = source.Seq;
			TacticCode = source.TacticCode;
			TacticAuth = source.TacticAuth;
			// Null lists on the source become empty lists in the copy, and each parameter and
			// variable is copied individually.
			Parameters = (source.Parameters ?? Enumerable.Empty<CTacticsParameter>()).Select(x => new CTacticsParameter(x)).ToList();
			Vars = (source.Vars ?? Enumerable.Empty<FormulaVarItem>()).Select(x => new FormulaVarItem(x)).ToList();
		}

		public int Seq { get; set; }
		public string TacticCode { get; set; }
		public string TacticAuth { get; set; }
		public List<CTacticsParameter> Parameters { get; set; }
		public List<FormulaVarItem> Vars { get; set; } = new List<FormulaVarItem>();
		/// <summary>
		/// This is the older list that holds names only. The V1 to V2 migration turns each name
		/// into a numeric Vars entry.
		/// </summary>
		public List<string> VarNames { get; set; } = new List<string>();
	}

	/// <summary>FormulaVar命名</summary>
	public class FormulaVarName
	{
		/// <summary>
		/// Backing field for ValueType. The ValueType setter also resets Format.
		/// </summary>
		private NativePlotType valueType;

		public FormulaVarName()
		{
		}

		/// <summary>值状态</summary>
		public bool IsChecked { get; set; }

		/// <summary>变量名称</summary>
		public string VarName { get; set; }

		/// <summary>Plot类型</summary>
		public NativePlotType ValueType
		{
			get => valueType;

			// Changing the plot type resets Format: numeric gets N2, and every other type, string
			// included, gets None. Assign ValueType before Format, or the format you chose is
			// overwritten.
			set
			{
				valueType = value;
				switch (value)
				{
					case NativePlotType.EPlotType_Numeric: Format = EPlotValueFormat.EPlotValueFormat_N2; break;
					case NativePlotType.EPlotType_String:
					default: Format = EPlotValueFormat.EPlotValueFormat_None; break;
				}
			}
		}

		/// <summary>
		/// Value格式
		/// </summary>
		public EPlotValueFormat Format { get; set; } = EPlotValueFormat.EPlotValueFormat_N2;

		/// <summary>转换成FormulaVarItem</summary>
		public FormulaVarItem ConvertTo()
		{
			// FormulaVarItem's constructor drops the format again for non-numeric types.
			return new FormulaVarItem(VarName, ValueType, Format);
		}
	}

	public class IndexConfig
	{
		/// <summary>
		/// Settings marked V1 still need TryConvertFromV1ToV2. A new IndexConfig defaults to V2.
		/// </summary>
		public const string V1 = "v1.0";
		public const string V2 = "v2.0";

		/// <summary>使用叠加展示</summary>
		[XmlAttribute]
		public bool UseOverlay { get; set; }

		[XmlAttribute]
		public string Version { get; set; } = V2;

		public int OverGoodsCount { get; set; } = 100;
	}
}
