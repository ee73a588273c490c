/*
 * Loads the per-account trade forbid configuration from the trade center and wraps each account's
 * entry in an editable TradeForbidModel. It also fills combo lists with every direction and event
 * source, captioned through CNativeEnumConvert. SetTradeForbid sends back only the rows whose
 * edited lists differ from the wrapped native entry, and reloads from the trade center when at
 * least one row was sent. It then writes the current rows to the black/white name settings file as
 * XML, with BlackAndWhiteNameConfig as the root.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using torsafen;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Services.Futures;

namespace BriviVik.Modules.Common.View.Common
{
    /// <summary>
    /// Rows, direction choices and event-source choices are all rebuilt together from one
    /// GetTradeForbid result.
    /// </summary>
    public class BlackAndWhiteViewModel : ViewModelCore
    {
        /// <summary>
        /// Holds one row per native forbid entry, in tradeId order, and is replaced on every read.
        /// </summary>
        public BindingList<TradeForbidModel> TradeBlackAndWhiteNameList { get; set; } = new BindingList<TradeForbidModel>();
        public BindingList<TBComboxIem<NativeDirectionType>> DirectSrcList { get; set; } = new BindingList<TBComboxIem<NativeDirectionType>>();
        public BindingList<TBComboxIem<NativeEventSourceId>> EventSrcList { get; set; } = new BindingList<TBComboxIem<NativeEventSourceId>>();

        /// <summary>
        /// Loads at construction, so the lists are filled as soon as the view model exists.
        /// </summary>
        public BlackAndWhiteViewModel()
        {
            ReadTradeForbidForCore();
        }


        #region 读取配置文件
        /// <summary>
        /// White names are edited as comma text, so each row's WhiteNameList is rebuilt from
        /// WhiteNameDisplay before comparing. For example, "a,b" gives two names and an empty
        /// display gives none. Split does not trim, so "a, b" gives "a" and " b". The direction and
        /// event lists are compared as they stand.
        /// </summary>
        public void SetTradeForbid()
        {
            List<NativeTradeForbidList> targetUpdateList = new List<NativeTradeForbidList>();
            foreach (var item in TradeBlackAndWhiteNameList)
            {
                item.WhiteNameList.Clear();
                if (!string.IsNullOrEmpty(item.WhiteNameDisplay))
                    item.WhiteNameList.AddRange(item.WhiteNameDisplay.Split(','));

                NativeTradeForbidList tradeforbid;
                if (item.GetUpdatedRow(out tradeforbid))
                {
                    targetUpdateList.Add(tradeforbid);
                }
            }

            // The reload replaces every row with a new model, which clears IsModified and rebuilds
            // the display strings from what the trade center now returns.
            if (targetUpdateList.Count > 0)
            {
                DataManager.Instance.TradeCenterClr.SetTradeForbid(targetUpdateList);            
                ReadTradeForbidForCore();
            }

            // Runs even when nothing was sent, so the file always mirrors the rows currently in
            // the list.
            SaveConfig();
        }
        /// <summary>
        /// Clears each list before refilling it, so repeated calls do not duplicate rows or
        /// choices.
        /// </summary>
        private void ReadTradeForbidForCore()
        {
            NativeTradeForbid forbidCfg = DataManager.Instance.TradeCenterClr.GetTradeForbid();
            // Sorts the returned forbidLists in place by tradeId using string.Compare.
            forbidCfg.forbidLists.Sort((a, b) => string.Compare(a.tid.tradeId, b.tid.tradeId));
            
            using (TradeBlackAndWhiteNameList.BatchUpdate())
            {
                TradeBlackAndWhiteNameList.Clear();
                foreach (var item in forbidCfg.forbidLists)
                {
                    TradeBlackAndWhiteNameList.Add(new TradeForbidModel(item));
                }
            }
            using (DirectSrcList.BatchUpdate())
            {
                DirectSrcList.Clear();
                foreach (var item in forbidCfg.allDirections)
                {
                    DirectSrcList.Add(new TBComboxIem<NativeDirectionType>(item, CNativeEnumConvert.ConvertToDescription(item)));
                }
            }
            using (EventSrcList.BatchUpdate())
            {
                EventSrcList.Clear();
                foreach (var item in forbidCfg.allEventIds)
                {
                    EventSrcList.Add(new TBComboxIem<NativeEventSourceId>(item, CNativeEnumConvert.ConvertToDescription(item)));
                }
            }
        }
        /// <summary>
        /// Copies the row references into a new config object and overwrites the settings file as
        /// UTF-8 XML.
        /// </summary>
        private void SaveConfig()
        {
            BlackAndWhiteNameConfig allForbidConfig = new BlackAndWhiteNameConfig();
            allForbidConfig.ForbidList.AddRange(this.TradeBlackAndWhiteNameList);
            Serializer.XmlSerializerToFile(allForbidConfig, SystemConfig.BlackAndWhiteNameSettingsFile, Encoding.UTF8);
        }
        #endregion

    }
    /// <summary>
    /// Wraps one NativeTradeForbidList as Origanl. The editable lists are separate lists filled
    /// from it, so Origanl keeps the last-sent state until InternalUpdate copies the edits in.
    /// </summary>
    public class TradeForbidModel
    {
        [XmlArray("Directs")]
        [XmlArrayItem("D")]
        public List<NativeDirectionType> BlackDirectionList { get; set; } = new List<NativeDirectionType>();
        [XmlArray("Events")]
        [XmlArrayItem("E")]
        public List<NativeEventSourceId> BlackEventSrcList { get; set; } = new List<NativeEventSourceId>();
        public List<string> WhiteNameList { get; set; } = new List<string>();
        /// <summary>
        /// XmlSerializer needs a parameterless constructor. This one gives Origanl empty lists, so
        /// the TradeAccountID setter and later comparisons have an object to work on.
        /// </summary>
        public TradeForbidModel()
        {
            Origanl = new NativeTradeForbidList()
            {
                blackDirections = new List<NativeDirectionType>(),
                blackEventIds = new List<NativeEventSourceId>(),
                whiteNames = new List<string>(),
            };
        }
        /// <summary>
        /// Builds the display strings by joining with commas, e.g. whiteNames ["a","b"] gives
        /// "a,b". Enum values join by their names.
        /// </summary>
        public TradeForbidModel(NativeTradeForbidList orignal)
        {
            Origanl = orignal;
            BlackDirecionDisplay = string.Join(",", orignal.blackDirections);
            BlackEventDisplay = string.Join(",", orignal.blackEventIds);
            WhiteNameDisplay = string.Join(",", orignal.whiteNames);

            BlackDirectionList.AddRange(orignal.blackDirections);
            BlackEventSrcList.AddRange(orignal.blackEventIds);
            WhiteNameList.AddRange(orignal.whiteNames);
            ForbidSource = orignal.forbidSource;
        }
        [XmlIgnore]
        private NativeTradeForbidList Origanl { get; set; }
        /// <summary>
        /// Reads and writes straight through to Origanl.tid, so this is the account identity that
        /// gets serialized.
        /// </summary>
        [XmlElement]
        public NativeTradeAccountID TradeAccountID { get { return Origanl.tid; } set { Origanl.tid = value; } }

        /// <summary>
        /// Gates GetUpdatedRow: a row that is not marked modified is never reported, whatever its
        /// lists hold.
        /// </summary>
        [XmlIgnore]
        public bool IsModified { get; set; }
        [XmlIgnore]
        public string TradeId { get { return Origanl.tid.tradeId; } }
        [XmlIgnore]
        public string BlackDirecionDisplay { get; set; }
        [XmlIgnore]
        public string BlackEventDisplay { get; set; }
        [XmlIgnore]
        public string WhiteNameDisplay { get; set; }
        public string ForbidSource { get; set; }
        /// <summary>
        /// Returns true with the updated wrapped entry only when the row is marked modified and any
        /// list differs. A count mismatch decides at once. Otherwise both sides are sorted in place
        /// and compared as joined text, so order alone is not a change: [b,a] against [a,b] both
        /// join to "a,b" and give false.
        /// </summary>
        public bool GetUpdatedRow(out NativeTradeForbidList nativeTradeForbidList)
        {
            if (IsModified)
            {
                if (Origanl.blackDirections.Count != BlackDirectionList.Count ||
                    Origanl.blackEventIds.Count != BlackEventSrcList.Count ||
                    Origanl.whiteNames.Count != WhiteNameList.Count)
                {
                    InternalUpdate();
                    nativeTradeForbidList = Origanl;
                    return true;
                }
                else
                {
                    Origanl.blackDirections.Sort();
                    BlackDirectionList.Sort();

                    Origanl.blackEventIds.Sort();
                    BlackEventSrcList.Sort();

                    Origanl.whiteNames.Sort();
                    WhiteNameList.Sort();

                    if (string.Join(",", Origanl.blackDirections) != string.Join(",", BlackDirectionList) ||
                        string.Join(",", Origanl.blackEventIds) != string.Join(",", BlackEventSrcList) ||
                        string.Join(",", Origanl.whiteNames) != string.Join(",", WhiteNameList))
                    {
                        InternalUpdate();
                        nativeTradeForbidList = Origanl;
                        return true;
                    }
                }
            }
            // Covers both an unmodified row and one whose lists match after sorting.
            nativeTradeForbidList = null;
            return false;
        }
        /// <summary>
        /// Copies the three edited lists into the wrapped entry and replaces its forbidSource with
        /// a fixed label. The model's own ForbidSource property is left unchanged.
        /// </summary>
        private void InternalUpdate()
        {
            Origanl.blackDirections.Clear();
            Origanl.blackDirections.AddRange(BlackDirectionList);

            Origanl.blackEventIds.Clear();
            Origanl.blackEventIds.AddRange(BlackEventSrcList);

            Origanl.whiteNames.Clear();
            Origanl.whiteNames.AddRange(WhiteNameList);

            Origanl.forbidSource = "手工设置";
        }
    }
    /// <summary>
    /// Pairs a value with its display caption for combo lists. Neither can change after
    /// construction.
    /// </summary>
    public class TBComboxIem<T>
    {
        public TBComboxIem(T data, string caption)
        {
            Data = data;
            Caption = caption;
        }
        public T Data { get; private set; }
        public string Caption { get; private set; }
    }
    /// <summary>
    /// XML root of the settings file: a Forbids element holding one F element per row. Each F
    /// carries the row's public members that are not XmlIgnore: Directs/D, Events/E, WhiteNameList,
    /// TradeAccountID and ForbidSource.
    /// </summary>
    public class BlackAndWhiteNameConfig
    {
        [XmlArray("Forbids")]
        [XmlArrayItem("F")]
        public List<TradeForbidModel> ForbidList { get; set; } = new List<TradeForbidModel>();
    }
}
