/*
 * Builds a view model for a document that lists trade units and their applied-parameter history.
 * Init turns each dictionary entry's history list into one numbered unit: the list's last entry
 * becomes the unit row and the other entries become its child items. A single command flips every
 * unit's Expand flag together and swaps the header image to match. The title is fixed, and SeqNo
 * gets a fresh GUID for each instance.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using DevExpress.Mvvm;
using LanroVik;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Rpt.Views;

namespace BriviVik.Modules.TradeUnit.Views
{
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(TradeUnitTimeApplyHistoryViewModel))]
    public class TradeUnitTimeApplyHistoryViewModel : TBViewModel, IDocumentContent
    {
        public TradeUnitTimeApplyHistoryViewModel()
        {
            // Starts collapsed with the collapse image, so the first command run expands
            // everything.
            IsExpand = false;
            SetExpandImage(false);
            FixedTitle = "定时优化应用参数记录";
            SeqNo = System.Guid.NewGuid().ToString();
            ApplyUnits = new ObservableCollection<CTradeUnitTimeOptimizeApplyUnit>();
            ExpandAllTradeUnitCommand = new DelegateCommand(ExpandAllTradeUnit_Executed);
        }
        /// <summary>
        /// Appends to ApplyUnits, so calling it twice duplicates units. It reverses each list in
        /// place and removes one entry from it, so the caller's lists come back reordered and one
        /// shorter.
        /// </summary>
        public void Init(System.Collections.Generic.Dictionary<TradeUnitTimeData, System.Collections.Generic.List<TradeUnitTimeOptimizeApplyHistory>> dtDatas)
        {
            // Seq counts only non-empty lists: with lists of sizes 3, 0 and 2, the units get Seq 1
            // and 2.
            int i = 1;
            foreach (var item in dtDatas)
            {
                var items = item.Value;
                if (items.Count < 1)
                    continue;

                // After reversing, the original last entry is first. For [a, b, c], the unit is
                // built from c, and b then a become its history items.
                items.Reverse();
                var first = items.First();
                items.RemoveAt(0);
                var unitSource = new CTradeUnitTimeOptimizeApplyUnit(item.Key, first);
                unitSource.Seq = i++;
                ((TradeUnitTimeOptimizeApplyHistory)unitSource).ID = unitSource.Seq;
                foreach (var timeOh in items)
                {
                    var history = new TradeUnitTimeOptimizeApplyHistory(timeOh);
                    history.ID = ((TradeUnitTimeOptimizeApplyHistory)unitSource).ID;
                    unitSource.HistoryItems.Add(history);
                }
                ApplyUnits.Add(unitSource);
            }
        }
        public string ExpandImage
        {
            get { return GetProperty(() => ExpandImage); }
            set { SetProperty(() => ExpandImage, value); }
        }
        public ObservableCollection<CTradeUnitTimeOptimizeApplyUnit> ApplyUnits { get; set; }
        public string FixedTitle { get; private set; }
        public string SeqNo { get; private set; }
        public bool IsExpand { get; set; }
        public DelegateCommand ExpandAllTradeUnitCommand { get; set; }
        void ExpandAllTradeUnit_Executed()
        {
            // The target state is the opposite of the shared flag, not of each unit's own Expand.
            var isExpand = !IsExpand;
            foreach (var item in ApplyUnits)
            {
                // A unit already at the target is first set to the opposite, so the next
                // assignment changes the value rather than repeating it. Every unit ends at the
                // target.
                if (item.Expand == isExpand)
                {
                    item.Expand = !isExpand;
                }
                item.Expand = isExpand;
            }
            IsExpand = isExpand;
            SetExpandImage(isExpand);
        }
        void SetExpandImage(bool expand)
        {
            if (expand)
            {
                ExpandImage = RptConst.ExpandImage;
            }
            else
            {
                ExpandImage = RptConst.CollapseImage;
            }
        }
        #region IDocumentContent
        public IDocumentOwner DocumentOwner { get; set; }
        /// <summary>
        /// Closing is never cancelled here and nothing is released on destroy.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
        }
        public void OnDestroy()
        {
        }
        public object Title { get { return FixedTitle; } }
        #endregion IDocumentContent
    }
}
