/*
 * Describes a user-built index: its constituent groups, start value, base bar term and weighting
 * rules, plus the code it is published under. FillCodePorperty pulls the code, symbol name,
 * decimal digits and code.exchange text from the goods property service, and GetNativeTimeType
 * maps the base term to a bar size. The extension methods look through the constituent groups for
 * contracts and for groups that are empty.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Serialization;
using torsafen;
using CyvaNix.Common;
using BriviVik.Modules.Entities.Quote;

namespace BriviVik.Modules.Model.Quote
{
	[XmlInclude(typeof(NativeCodeID))]
	[XmlInclude(typeof(IndexWeightType))]
	[Serializable]
	public class UserIndexCodeSetting
	{
		public string Version { get; set; } = "v0.1";
		public List<ConstituentGroup> ConstituentGroups { get; set; } = new List<ConstituentGroup>();
		[XmlAttribute]
		public double StartVal { get; set; } = 1000f;
		public NativeCodeProperty CodeProperty { get; set; }
		/// <summary>
		/// CodeID is not stored in XML, so CodeID, Code and StrSymbolName are not restored by
		/// deserialization until FillCodePorperty runs.
		/// </summary>
		[XmlIgnore]
		public NativeCodeID CodeID { get; set; }
		[XmlIgnore]
		public string Code => CodeID.code;
		[XmlIgnore]
		public string StrSymbolName { get; set; }
		public int DecDigits { get; set; }
		[XmlAttribute]
		public string CodeExch { get; set; }
		public DateTime LastTime { get; set; }
		[XmlAttribute]
		public IndexBaseTerm BaseTerm { get; set; } = IndexBaseTerm.Minutes1;
		public DateTime DtBasePeriod { get; set; }
		[XmlIgnore]
		public int BasePeriod => NormalCommon.GetNDateFromDateTime(DtBasePeriod);
		[XmlAttribute]
		public double WeightPect { get; set; } = 1f;
		public List<WeightSetting> WeightSettings { get; set; } = new List<WeightSetting>();
		/// <summary>
		/// Compares counts only. For example, if IndexWeightType has three values, two settings
		/// still allow one more.
		/// </summary>
		public bool CanAddWeightSetting => WeightSettings.Count < EnumInfo<IndexWeightType>.Count;

		/// <summary>
		/// Takes the code, its name, decimals and code.exchange from the code's properties.
		/// </summary>
		public void FillCodePorperty(long codeId)
		{
			CodeProperty = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodePropertyByID(codeId);
			// When the service returns no property for the id, CodeID holds only the id,
			// StrSymbolName falls back to CodeID.code, and DecDigits keeps its current value.
			CodeID = CodeProperty?.codeId ?? new NativeCodeID { id = codeId };
			StrSymbolName = CodeProperty?.symbolName ?? CodeID.code;
			DecDigits = CodeProperty?.decDigits ?? DecDigits;
			// Built as the code, then a dot, then the exchange name.
			CodeExch = string.Format("{0}.{1}", CodeID.code, CNativeEnumConvert.ConvertToName(CodeID.exch));
		}

		public NativeTimeType GetNativeTimeType()
		{
			//默认为1分钟图
			var timeType = NativeTimeType.M1;
			// Minutes1, and any term without a case below, keeps the M1 default.
			switch (BaseTerm)
			{
				case IndexBaseTerm.Minutes1:
					break;
				case IndexBaseTerm.Minutes5:
					timeType = NativeTimeType.M5;
					break;
				case IndexBaseTerm.Minutes15:
					timeType = NativeTimeType.M15;
					break;
				case IndexBaseTerm.Minutes30:
					timeType = NativeTimeType.M30;
					break;
			}
			return timeType;
		}
	}

	internal class EnumInfo<T> where T : Enum
	{
		/// <summary>
		/// Computed once for each enum type through the static initializer.
		/// </summary>
		public static readonly int Count = Enum.GetValues(typeof(T)).Length;

		public EnumInfo()
		{ }
	}

	public static class UserIndexCodeSettingExtensions
	{
		public static bool HasContracts(this UserIndexCodeSetting setting)
		{
			// Returns true when at least one group holds at least one weight item. Returns false
			// when there are no groups or every group is empty.
			return setting.ConstituentGroups.SelectMany(x => x.ConstituentWeightItems).Any();
		}

		public static ConstituentGroup[] GetEmptyGroups(this UserIndexCodeSetting setting)
		{
			// Returns the groups with zero items as a snapshot array.
			return setting.ConstituentGroups.Where(x => x.ConstituentWeightItems.Count == 0).ToArray();
		}
	}
}
