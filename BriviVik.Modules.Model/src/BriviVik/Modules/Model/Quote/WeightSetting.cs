/*
 * Pairs an index weighting type with an integer weight. Both are stored as XML attributes, and the
 * weight defaults to 1.
 */
using System;
using System.Xml.Serialization;

namespace BriviVik.Modules.Model.Quote
{
	[Serializable]
	[XmlInclude(typeof(IndexWeightType))]
	public class WeightSetting
	{
		[XmlAttribute]
		public IndexWeightType WeightType { get; set; }
		[XmlAttribute]
		public int Weight { get; set; } = 1;
	}
}
