/*
 * Edits the K-line chart page settings (general, grid coordinate, label and line-text sections)
 * behind a settings document, and keeps one process-wide copy of those settings backed by an XML
 * file. Init builds a working PageSettingModel from a given model, or from the defaults when none
 * is given. It merges saved label and line-text items into the full lists of known fields, and the
 * result becomes Model. The LoadDefault* methods reset one section at a time, and choosing a
 * line-text item switches which font and line controls are shown. Commands pass the current Model
 * to subscribers of the two events, and OkCmdExecute writes a global model back to the shared
 * file.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using BriviVik.Common;
using BriviVik.Entities.Enums;
using BriviVik.Modules.Entities;
using ZenleTec.Modules.Entities.KChart;
using ZenleTec.Modules.Entities.Tactic;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
    [Export(typeof(KLinePageSettingViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class KLinePageSettingViewModel : LanroVik.TBViewModel, IDocumentContent
    {
        #region 事件

        /// <summary>
        /// 页面设置改变
        /// </summary>
        public event SettingChangedDelegate<PageSettingModel> SettingChangedEvent;

        /// <summary>
        /// Raised with the current Model when the coordinate range command runs, separately from
        /// SettingChangedEvent.
        /// </summary>
        public event SettingChangedDelegate<PageSettingModel> CoordinateRangeChangedEvent;

        #endregion 事件

        #region 静态方法

        /// <summary>
        /// 全局的页面信息
        /// </summary>
        private static PageSettingModel globalPageSettingModel;

        /// <summary>
        /// 获取全局的页面信息
        /// </summary>
        /// <returns></returns>
        public static PageSettingModel ReadGlobalPageSettingModel()
        {
            // Loaded once per process and then cached. Every later call returns this same
            // instance, so a change one caller makes to it is seen by all callers until
            // SaveGlobalPageSettingModel replaces it.
            if (globalPageSettingModel == null)
            {
                globalPageSettingModel = Serializer.XmlDeserializerFromFile<PageSettingModel>(SystemConfig.KlinePageSettingFile);
                // A null result from deserializing falls back to a new default model, which is
                // cached but not written to the file.
                if (globalPageSettingModel == null)
                {
                    globalPageSettingModel = new PageSettingModel();
                }
                else
                {
                    // Only models read from the file get their IsDefaultColor flags recomputed
                    // here.
                    SetDefaultColor(globalPageSettingModel);
                }
            }
            return globalPageSettingModel;
        }

        /// <summary>
        /// 保存全局的页面信息
        /// </summary>
        /// <param name="pageSettingModel"></param>
        public static void SaveGlobalPageSettingModel(PageSettingModel pageSettingModel)
        {
            // Flags are refreshed before writing so the file records which colors still match the
            // defaults.
            SetDefaultColor(pageSettingModel);
            Serializer.XmlSerializerToFile<PageSettingModel>(pageSettingModel, SystemConfig.KlinePageSettingFile);
            // The cache holds the result of Clone rather than the passed instance. Later edits to
            // the caller's model therefore do not reach the cached copy until it is saved again.
            globalPageSettingModel = pageSettingModel.Clone();
        }

        /// <summary>
        /// Sets IsDefaultColor on each line-text and label item to whether its WfFontColor equals
        /// that of the default item for the same field. An item whose field has no default keeps
        /// its current flag. For example, a label item whose color was changed away from the
        /// default gets false, and one changed back gets true. ToDictionary throws if a default
        /// list holds two items with the same field.
        /// </summary>
        public static void SetDefaultColor(PageSettingModel pageSettingModel)
        {
            //设置hasDefaultColor
            Dictionary<ELineTextField, LineTextFieldItem> defList =
                    PageSettingModel.GetDefLineTextFieldItemList().ToDictionary(c => c.LineTextField);
            Dictionary<EDisplayField, LabelFieldItem> labelDefList =
                    PageSettingModel.GetLabelFieldItemList().ToDictionary(c => c.Field);

            foreach (LineTextFieldItem lineTextFieldItem in pageSettingModel.StyleSetting.LineTextFieldList)
            {
                LineTextFieldItem item;
                if (defList.TryGetValue(lineTextFieldItem.LineTextField, out item))
                {
                    lineTextFieldItem.IsDefaultColor = item.WfFontColor == lineTextFieldItem.WfFontColor;
                }
            }
            foreach (LabelFieldItem labelFieldItem in pageSettingModel.LabelSetting.FieldItemList)
            {
                LabelFieldItem item;
                if (labelDefList.TryGetValue(labelFieldItem.Field, out item))
                {
                    labelFieldItem.IsDefaultColor = item.WfFontColor == labelFieldItem.WfFontColor;
                }
            }
        }

        #endregion 静态方法

        /// <summary>
        /// 标签列表
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LabelFieldItem> LabelFieldItemList { get { return GetProperty(() => LabelFieldItemList); } set { SetProperty(() => LabelFieldItemList, value); } }

        /// <summary>
        /// 线上文字
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<LineTextFieldItem> LineTextFieldItemList { get { return GetProperty(() => LineTextFieldItemList); } set { SetProperty(() => LineTextFieldItemList, value); } }

        /// <summary>
        /// 字体大小集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<int> FontSizeList { get; set; }

        /// <summary>
        /// 字体大小对列表（用于绑定下拉框）
        /// </summary>
        public List<KeyValuePair<int, int>> FontSizePairList { get; private set; }

        /// <summary>
        /// Separate list holding the same size pairs as FontSizePairList, filled in the
        /// constructor.
        /// </summary>
        public List<KeyValuePair<int, int>> LineFontSizePairList { get; private set; }

        /// <summary>
        /// 字体样式集合
        /// </summary>
        public IList<KeyValuePair<Enum, string>> FontStyleList { get; private set; }

        public List<KeyValuePair<Enum, string>> LineFontStyleList { get; private set; }

        public List<CTBImageInfo> LineWidthImageList { get; private set; }

        public List<CTBImageInfo> LineStyleImageList { get; private set; }

        private PageSettingModel model;

        /// <summary>
        /// Never returns null. Reading it while unset creates and keeps an empty PageSettingModel
        /// without raising a change notification, while the setter always raises one.
        /// </summary>
        public PageSettingModel Model
        {
            get
            {
                return model ?? (model = new PageSettingModel());
            }
            set
            {
                model = value;
                RaisePropertyChanged(() => Model);
            }
        }

        private LabelFieldItem curLabelFieldItem;

        /// <summary>
        /// Like Model, reading an unset selection creates and keeps an empty LabelFieldItem, so
        /// bindings never see null here.
        /// </summary>
        public LabelFieldItem CurLabelFieldItem
        {
            get
            {
                return curLabelFieldItem ?? (curLabelFieldItem = new LabelFieldItem());
            }
            set
            {
                curLabelFieldItem = value;
                RaisePropertyChanged(() => CurLabelFieldItem);
            }
        }

        /// <summary>
        /// Keeps its default value until OkCmdExecute or CancelExecute sets it, so closing by any
        /// other route leaves it at that default.
        /// </summary>
        public MessageResult Result { get; private set; }

        /// <summary>
        /// Each LoadDefault* method resets one section of updateModel, or of Model when none is
        /// passed, by copying the matching default section into it with CopyFrom.
        /// </summary>
        internal void LoadDefaultCoordinate(PageSettingModel updateModel = null)
        {
            var t = updateModel ?? Model;
            var coord = PageSettingModel.GetDefPageSettingCoordinate();
            t.CoordinateSetting.CopyFrom(coord);
        }

        internal void LoadDefaultGeneral(PageSettingModel updateModel = null)
        {
            var t = updateModel ?? Model;
            var general = PageSettingModel.GetDefPageSettingGeneral();
            t.GeneralSetting.CopyFrom(general);
        }

        /// <summary>
        /// Besides copying the default label section, this replaces LabelFieldItemList with the
        /// default items and selects the first item of the target's list. Both the list binding and
        /// the current selection change even when a separate model is passed.
        /// </summary>
        internal void LoadDefaultLabeFieldItem(PageSettingModel updateModel = null)
        {
            var t = updateModel ?? Model;
            var label = PageSettingModel.GetDefPageSettingLabel();
            LabelFieldItemList = new System.Collections.ObjectModel.ObservableCollection<LabelFieldItem>(label.FieldItemList);
            t.LabelSetting.CopyFrom(label);
            if (t.LabelSetting.FieldItemList != null && t.LabelSetting.FieldItemList.Count > 0)
            {
                CurLabelFieldItem = t.LabelSetting.FieldItemList.FirstOrDefault();
            }
        }

        /// <summary>
        /// Like the label method, this replaces LineTextFieldItemList. The selected item, however,
        /// comes from the default section's list rather than the target model's, and setting it
        /// also updates ShowFontSetting and ShowLineSetting.
        /// </summary>
        internal void LoadDefaultLineTextFieldItem(PageSettingModel updateModel = null)
        {
            var t = updateModel ?? Model;
            var lineText = PageSettingModel.GetDefPageSettingStyle();
            LineTextFieldItemList = new System.Collections.ObjectModel.ObservableCollection<LineTextFieldItem>(lineText.LineTextFieldList);
            t.StyleSetting.CopyFrom(lineText);

            if (lineText.LineTextFieldList != null && lineText.LineTextFieldList.Count > 0)
            {
                CurLineTextFieldItem = lineText.LineTextFieldList.FirstOrDefault();
            }
        }

        /// <summary>
        /// 线指标列表条目
        /// </summary>
        private LineTextFieldItem curLineTextFieldItem;

        /// <summary>
        /// Setting a non-null item first recomputes the two visibility flags through SetShowStatus,
        /// then raises the change. Setting null skips SetShowStatus, and the next read creates an
        /// empty item.
        /// </summary>
        public LineTextFieldItem CurLineTextFieldItem
        {
            get
            {
                return curLineTextFieldItem ?? (curLineTextFieldItem = new LineTextFieldItem());
            }
            set
            {
                curLineTextFieldItem = value;
                if (curLineTextFieldItem != null)
                {
                    SetShowStatus(curLineTextFieldItem.LineTextField);
                }
                RaisePropertyChanged(() => CurLineTextFieldItem);
            }
        }

        private bool showLineSetting;

        public bool ShowLineSetting
        {
            get
            {
                return showLineSetting;
            }
            set
            {
                showLineSetting = value;
                RaisePropertyChanged(() => ShowLineSetting);
            }
        }

        private bool showFontSetting;

        public bool ShowFontSetting
        {
            get
            {
                return showFontSetting;
            }
            set
            {
                showFontSetting = value;
                RaisePropertyChanged(() => ShowFontSetting);
            }
        }

        public DelegateCommand OpenLabelColorDlgCommand { get; set; }
        public DelegateCommand OpenStyleColorDlgCommand { get; set; }
        public DelegateCommand LbColorSelectedCommand { get; set; }
        public DelegateCommand StyleColorSelectedCommand { get; set; }
        public DelegateCommand CoordinateRangeChangedCommand { get; set; }
        public DelegateCommand PageSettingsChangedCommand { get; set; }
        /// <summary>
        /// 文档
        /// </summary>
        public IDocumentOwner DocumentOwner { get; set; }

        public object Title { get; private set; }

        /// <summary>
        /// Fills the option lists, binds each command to its handler and starts both field lists
        /// from the defaults; Init later merges saved values into these same item objects.
        /// </summary>
        public KLinePageSettingViewModel()
        {
            Title = "页面设置";
            LabelFieldItemList = new System.Collections.ObjectModel.ObservableCollection<LabelFieldItem>(PageSettingModel.GetLabelFieldItemList());
            LineTextFieldItemList = new System.Collections.ObjectModel.ObservableCollection<LineTextFieldItem>(PageSettingModel.GetDefLineTextFieldItemList());
            // Font sizes run from 5 to 72 inclusive, 68 values. Each is paired with itself, so the
            // key and the shown text are the same number.
            FontSizeList = GetFontSizeList();//字号列表
            FontSizePairList = new List<KeyValuePair<int, int>>();
            foreach (var item in FontSizeList)
            {
                FontSizePairList.Add(new KeyValuePair<int, int>(item, item));
            }
            // Copies into a new list so the two size properties do not share one list instance;
            // the pairs themselves are equal values.
            LineFontSizePairList = new List<KeyValuePair<int, int>>(FontSizePairList);
            FontStyleList = this.EnumToList(typeof(LabelFontStyle));
            LineFontStyleList = new List<KeyValuePair<System.Enum, string>>(FontStyleList);
            OpenLabelColorDlgCommand = new DelegateCommand(OpenLabelColorDlg_Executed);
            OpenStyleColorDlgCommand = new DelegateCommand(OpenStyleColorDlg_Executed);
            LbColorSelectedCommand = new DelegateCommand(LbColorSelected_Executed);
            StyleColorSelectedCommand = new DelegateCommand(StyleColorSelected_Executed);
            PageSettingsChangedCommand = new DelegateCommand(PageSettingsChanged_Executed);
            CoordinateRangeChangedCommand = new DelegateCommand(CoordinateRangeChangedCommand_Executed);
            LineWidthImageList = ImageConstInfos.GetLineWidthList();
            LineStyleImageList = ImageConstInfos.GetLineStyleList();
        }

        /// <summary>
        /// 枚举转化为键值对集合用于绑定
        /// </summary>
        /// <param name="type">枚举类型</param>
        public IList<KeyValuePair<Enum, string>> EnumToList(Type type)
        {
            List<KeyValuePair<Enum, string>> list = new List<KeyValuePair<Enum, string>>();
            // One pair per enum value, in the order Enum.GetValues returns, with the text from
            // GetDescription(true) as the shown part.
            foreach (Enum value in Enum.GetValues(type))
            {
                list.Add(new KeyValuePair<Enum, string>(value, value.GetDescription(true)));
            }
            return list;
        }

        /// <summary>
        /// 指定页面信息初始化
        /// </summary>
        /// <param name="psModel"></param>
        public void Init(PageSettingModel psModel)
        {
            // Working model built fresh. The sections of psModel are copied into it with CopyFrom
            // rather than assigned.
            PageSettingModel tmpModel = new PageSettingModel();
            if (psModel != null)
            {
                //通用
                tmpModel.GeneralSetting.CopyFrom(psModel.GeneralSetting);

                //网格坐标
                tmpModel.CoordinateSetting.CopyFrom(psModel.CoordinateSetting);

                //标签
                tmpModel.LabelSetting.CopyFrom(psModel.LabelSetting);
                // Merge step: every known field from LabelFieldItemList is kept, and a loaded item
                // for a known field copies its values into that field's existing object. A loaded
                // item for an unknown field is dropped. For example, a saved list with two fields
                // against five known fields yields five items, two of them updated. The objects
                // are the ones held in LabelFieldItemList, so the model and the bound list share
                // them.
                if (tmpModel.LabelSetting.FieldItemList != null)
                {
                    Dictionary<EDisplayField, LabelFieldItem> resultDict = LabelFieldItemList.ToDictionary(it => it.Field);
                    foreach (var newItem in tmpModel.LabelSetting.FieldItemList)
                    {
                        if (resultDict.ContainsKey(newItem.Field))
                        {
                            resultDict[newItem.Field].CopyFrom(newItem);
                        }
                    }
                    tmpModel.LabelSetting.FieldItemList.Clear();
                    tmpModel.LabelSetting.FieldItemList = resultDict.Values.ToList();
                }

                //线指标文字
                tmpModel.StyleSetting.CopyFrom(psModel.StyleSetting);
                if (tmpModel.StyleSetting.LineTextFieldList != null)
                {
                    // The same merge is done for line-text items keyed by LineTextField;
                    // ToDictionary throws if LineTextFieldItemList holds a field twice.
                    Dictionary<ELineTextField, LineTextFieldItem> resultDict = LineTextFieldItemList.ToDictionary(it => it.LineTextField);
                    foreach (var newItem in tmpModel.StyleSetting.LineTextFieldList)
                    {
                        if (resultDict.ContainsKey(newItem.LineTextField))
                        {
                            resultDict[newItem.LineTextField].CopyFrom(newItem);
                        }
                    }
                    tmpModel.StyleSetting.LineTextFieldList.Clear();
                    tmpModel.StyleSetting.LineTextFieldList = resultDict.Values.ToList();
                }
            }
            else
            {
                // With no model given, all four sections come from the defaults, and both item
                // lists are replaced with default items along the way.
                LoadDefaultGeneral(tmpModel);
                LoadDefaultCoordinate(tmpModel);
                LoadDefaultLabeFieldItem(tmpModel);
                LoadDefaultLineTextFieldItem(tmpModel);
            }
            // The label selection comes from the merged model list, while the line-text selection
            // below is the first entry of LineTextFieldItemList.
            if (tmpModel.LabelSetting.FieldItemList != null && tmpModel.LabelSetting.FieldItemList.Count > 0)
            {
                CurLabelFieldItem = tmpModel.LabelSetting.FieldItemList.FirstOrDefault();
            }
            if (tmpModel.StyleSetting.LineTextFieldList != null && tmpModel.StyleSetting.LineTextFieldList.Count > 0)
            {
                CurLineTextFieldItem = LineTextFieldItemList.FirstOrDefault();
            }
            // Model is assigned last, so its change notification fires after both selections are
            // already set.
            Model = tmpModel;
        }

        /// <summary>
        /// Raises a change for the selected item even though the reference is unchanged, so
        /// bindings reread properties that were edited in place.
        /// </summary>
        private void RefreshCurLabelFieldItem()
        {
            RaisePropertyChanged(() => CurLabelFieldItem);
        }

        private void RefreshCurLineTextFieldItem()
        {
            RaisePropertyChanged(() => CurLineTextFieldItem);
        }

        /// <summary>
        /// 字号列表
        /// </summary>
        /// <returns></returns>
        private System.Collections.ObjectModel.ObservableCollection<int> GetFontSizeList()
        {
            System.Collections.ObjectModel.ObservableCollection<int> childTypeList = new System.Collections.ObjectModel.ObservableCollection<int>();
            for (int fontSize = 5; fontSize <= 72; fontSize++)
            {
                childTypeList.Add(fontSize);
            }
            return childTypeList;
        }

        /// <summary>
        /// Both sections start visible. Null hides both; NKJ, TWRK and YlSC hide only the line
        /// section; the nine fields in the last group hide only the font section; any other field
        /// shows both.
        /// </summary>
        private void SetShowStatus(ELineTextField lineTextField)
        {
            ShowFontSetting = true;
            ShowLineSetting = true;
            switch (lineTextField)
            {
                case ELineTextField.Null:
                    ShowFontSetting = false;
                    ShowLineSetting = false;
                    break;

                case ELineTextField.NKJ:
                case ELineTextField.TWRK:
                case ELineTextField.YlSC:
                    ShowLineSetting = false;
                    break;

                case ELineTextField.StJs:
                case ELineTextField.ZxmJGun:
                case ELineTextField.ZfTx:
                case ELineTextField.ZCTx:
                case ELineTextField.Dbg:
                case ELineTextField.DbgRzh:
                case ELineTextField.HzrHl:
                case ELineTextField.UpgKl:
                case ELineTextField.YuTxs:
                    ShowFontSetting = false;
                    break;
            }
        }

        public void OpenLabelColorDlg_Executed()
        {
        }

        public void OpenStyleColorDlg_Executed()
        {
        }

        /// <summary>
        /// Clears IsCustomColor on the selected label item, then refreshes its binding.
        /// </summary>
        public void LbColorSelected_Executed()
        {
            CurLabelFieldItem.IsCustomColor = false;
            RefreshCurLabelFieldItem();
        }

        /// <summary>
        /// Same as the label handler, applied to the selected line-text item.
        /// </summary>
        public void StyleColorSelected_Executed()
        {
            CurLineTextFieldItem.IsCustomColor = false;
            RefreshCurLineTextFieldItem();
        }

        public void OkCmdExecute()
        {
            // Only a model flagged global is written to the shared file and cache, with
            // IsWinformColor set to true first so that value is saved. A non-global model is left
            // to the caller, which reads Result.
            if (Model.IsGlobal)
            {
                Model.IsWinformColor = true;
                SaveGlobalPageSettingModel(Model);
            }
            Result = MessageResult.OK;
        }

        public void CancelExecute()
        {
            Result = MessageResult.Cancel;
        }

        /// <summary>
        /// Handlers receive the live Model, not a copy, so changes they make land in this view
        /// model's settings.
        /// </summary>
        private void CoordinateRangeChangedCommand_Executed()
        {
            if (CoordinateRangeChangedEvent != null)
                CoordinateRangeChangedEvent(this.Model);
        }

        private void PageSettingsChanged_Executed()
        {
            RaisePageSettingsChange();
        }

        public void RaisePageSettingsChange()
        {
            if (SettingChangedEvent != null)
                SettingChangedEvent(this.Model);
        }

        /// <summary>
        /// Closing is forwarded to DocumentOwner with true as the second argument.
        /// </summary>
        public void OnClose(CancelEventArgs e)
        {
            DocumentOwner.Close(this, true);
        }

        public void OnDestroy()
        {
        }
    }
}
