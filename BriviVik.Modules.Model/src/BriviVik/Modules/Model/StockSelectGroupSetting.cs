/*
 * A selection group that is itself its first quote source, by deriving from StockSelectGroupQuote.
 * It adds further quotes, condition settings, condition and pick tactics and a selection
 * expression. The copy constructor lets the base copy the quote part, then rebuilds every
 * collection element through that element's own copy constructor, so the copy can be edited
 * independently. GroupText joins Seq and GroupName for display and for ToString, and both of those
 * setters raise its change.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Entities.StrategyCreator;

namespace BriviVik.Modules.Model
{
    public class StockSelectGroupSetting : StockSelectGroupQuote
    {
        public StockSelectGroupSetting()
        {
            Quotes = new ObservableCollection<StockSelectGroupQuote>();
            ConditionSettings = new BindingList<CSelectStockConditionSetting>();
            ConditionTactics = new List<CTacticSetting>();
            PickStockTacticItems = new List<CTacticSetting>();
            IsVisible = true;
            // Seq is separate from the inherited QuoteSeq, and both start at 1.
            Seq = 1;
        }


        public StockSelectGroupSetting(StockSelectGroupSetting src) : base(src)
        {
            Seq = src.Seq;
            GroupName = src.GroupName;
            Quotes = new ObservableCollection<StockSelectGroupQuote>();
            foreach (var _item in src.Quotes)
            {
                Quotes.Add(new StockSelectGroupQuote(_item));
            }
            ConditionSettings = new BindingList<CSelectStockConditionSetting>();
            foreach (var cond in src.ConditionSettings)
            {
                ConditionSettings.Add(new CSelectStockConditionSetting(cond));
            }
            ConditionTactics = src.ConditionTactics.Select(c => new CTacticSetting(c)).ToList();
            SelectStockExpression = src.SelectStockExpression;
            StrDo = src.StrDo;
            PickStockTacticItems = src.PickStockTacticItems.Select(c => new CTacticSetting(c)).ToList();
            IsVisible = src.IsVisible;
        }


        [XmlAttribute]
        public int Seq
        {
            get { return GetProperty(() => Seq); }
            set
            {
                SetProperty(() => Seq, value);
                RaisePropertiesChanged("GroupText");
            }
        }


        [XmlAttribute]
        public string GroupName
        {
            get
            {
                return GetProperty(() => GroupName);
            }
            set
            {
                SetProperty(() => GroupName, value);
                RaisePropertiesChanged("GroupText");
            }
        }


        /// <summary>
        /// Example: Seq 2 and GroupName "Trend" give "2:Trend". A null or empty name gives just
        /// "2".
        /// </summary>
        [XmlIgnore]
        public string GroupText
        {
            get
            {
                if (!string.IsNullOrEmpty(GroupName))
                    return string.Format("{0}:{1}",Seq, GroupName);
                return Seq.ToString();
            }
        }


        /// <summary>
        /// Not saved to XML. A deserialized group goes through the default constructor and so comes
        /// back visible.
        /// </summary>
        [XmlIgnore]
        public bool IsVisible { get; set; }


        public ObservableCollection<StockSelectGroupQuote> Quotes { get; set; }


        /// <summary>
        /// Returns the group's own quote first, then the extra quotes. With a null QuotesType the
        /// list is empty even if Quotes has items.
        /// </summary>
        public List<StockSelectGroupQuote> GetQuotes()
        {
            List<StockSelectGroupQuote> quotes = new List<StockSelectGroupQuote>();
            if (QuotesType != null)
            {
                quotes.Add(this);
                quotes.AddRange(Quotes);
            }
            return quotes;
        }

        public BindingList<CSelectStockConditionSetting> ConditionSettings { get; set; }


        public List<CTacticSetting> ConditionTactics { get; set; }


        [XmlAttribute]
        public string SelectStockExpression { get { return GetProperty(() => SelectStockExpression); } set { SetProperty(() => SelectStockExpression, value); } }


        [XmlIgnore]
        public string StrDo { get; set; }


        /// <summary>
        /// A whitespace-only expression counts as no expression.
        /// </summary>
        [XmlIgnore]
        public bool IsHaveExpression { get { return !string.IsNullOrWhiteSpace(SelectStockExpression); } }


        public List<CTacticSetting> PickStockTacticItems { get; set; }


        public override string ToString()
        {
            return GroupText;
        }
    }
}
