/*
 * Wraps one sequence number in a bindable object so that listeners get a property-change
 * notification when it changes; the copy constructor copies only Seq.
 */
using DevExpress.Mvvm;

namespace ZenleTec.Modules.Entities.StrategyResearch
{
	public class ResearchGoodsSeqModel : BindableBase
	{
		public ResearchGoodsSeqModel() { }
		public ResearchGoodsSeqModel(ResearchGoodsSeqModel src)
		{
			Seq = src.Seq;
		}

		/// <summary>
		///     自增代码编号
		/// </summary>
		public int Seq
		{
			get { return GetProperty(() => Seq); }
			set { SetProperty(() => Seq, value); }
		}
	}
}
