/*
 * Models a saved K-chart template and the XML collection that stores templates. A template's name,
 * description, type flags, update time and default flag live in BindableBase storage so bound
 * views are notified. Its copy flags decide what it carries: goods settings plus the tactic trade
 * setting for the KChart bit, tactic settings for the Tactics bit. Templates are built from
 * another template or captured from a TradeSolutionModel, and the default-category methods keep
 * DefaultCategorys, DefaultTemplate and TemplateDesc in step. The collection loads and saves under
 * one static lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Tactic;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.TradeUnit;
using torsafen;

namespace ZenleTec.Modules.Entities.KChart
{
    public class CKChartTemplate : BindableBase
    {
        [XmlAttribute]
        public string TemplateName
        {
            get { return GetProperty(() => TemplateName); }
            set { SetProperty(() => TemplateName, value); }
        }

        [XmlAttribute]
        public string TemplateDesc
        {
            get { return GetProperty(() => TemplateDesc); }
            set { SetProperty(() => TemplateDesc, value); }
        }

        [XmlAttribute]
        public EKChartCopyFlag KChartTemplateType
        {
            get { return GetProperty(() => KChartTemplateType); }
            set
            {
                SetProperty(() => KChartTemplateType, value);
                // TemplateTypeDesc has no storage of its own, so bound views learn it changed only
                // through this notification.
                RaisePropertyChanged("TemplateTypeDesc");
            }
        }

        [XmlIgnore]
        public string TemplateTypeDesc
        {
            get
            {
                return CyvaNix.Common.NormalCommon.GetDesciption(KChartTemplateType);
            }
        }

        [XmlAttribute]
        public DateTime UpdateTime
        {
            get { return GetProperty(() => UpdateTime); }
            set
            {
                SetProperty(() => UpdateTime, value);
                // UpdateTimeDesc is computed from UpdateTime, so it is notified here too.
                RaisePropertyChanged("UpdateTimeDesc");
            }
        }

        /// <summary>
        /// Minute precision on a 24-hour clock, so half past two in the afternoon shows its time
        /// part as 14:30.
        /// </summary>
        [XmlIgnore]
        public string UpdateTimeDesc
        { get { return UpdateTime.ToString("yyyy/MM/dd HH:mm"); } }

        [XmlAttribute]
        public bool DefaultTemplate
        {
            get { return GetProperty(() => DefaultTemplate); }
            set
            {
                SetProperty(() => DefaultTemplate, value);
                RaisePropertyChanged("IsDefaultDesc");
            }
        }
        /// <summary>
        /// Market categories this template is the default for; NativeCategory.UnknownCategory is never added
        /// through AppendDefault and is left out of the description.
        /// </summary>
        [XmlArray("DefaultCategorys")]
        [XmlArrayItem("Category")]
        public List<NativeCategory> DefaultCategorys { get; set; }



        [XmlIgnore]
        public string IsDefaultDesc
        {
            get
            {
                return (DefaultTemplate) ? "  √  " : "";
            }
        }

        [XmlArray("GoodsSettings")]
        [XmlArrayItem("GoodsSetting")]
        public List<GoodsSettingModel> GoodsSettings { set; get; }

        [XmlElement("TacticsTradeSetting")]
        public CTacticTradeSetting TacticsTradeSetting { set; get; }

        [XmlArray("TacticSettings")]
        [XmlArrayItem("TacticSetting")]
        public List<CTacticSetting> TacticSettings { set; get; }

        [XmlArray("ApplyDescs")]
        [XmlArrayItem("ApplyDesc")]
        public List<CTemplateApplyDescription> ApplyDesc { set; get; }

        /// <summary>
        /// Starts with empty text, no copy flags, not default and empty lists; UpdateTime keeps
        /// DateTime's default value.
        /// </summary>
        public CKChartTemplate()
        {
            TemplateName = string.Empty;
            TemplateDesc = string.Empty;
            KChartTemplateType = EKChartCopyFlag.None;
            DefaultTemplate = false;

            GoodsSettings = new List<GoodsSettingModel>();
            TacticsTradeSetting = new CTacticTradeSetting();
            TacticSettings = new List<CTacticSetting>();
            ApplyDesc = new List<CTemplateApplyDescription>();
            DefaultCategorys = new List<NativeCategory>();
        }

        /// <summary>
        /// Header fields, UpdateTime included, are taken as is; ApplyDesc gets a new list holding
        /// the same description objects, and DefaultCategorys a new list of the same values.
        /// </summary>
        public CKChartTemplate(CKChartTemplate template)
        {
            TemplateName = template.TemplateName;
            TemplateDesc = template.TemplateDesc;
            DefaultTemplate = template.DefaultTemplate;
            UpdateTime = template.UpdateTime;
            KChartTemplateType = template.KChartTemplateType;

            ApplyDesc = new List<CTemplateApplyDescription>();
            foreach (var item in template.ApplyDesc)
            {
                ApplyDesc.Add(item);
            }
            DefaultCategorys = new List<NativeCategory>(template.DefaultCategorys);

            GoodsSettings = new List<GoodsSettingModel>();
            TacticsTradeSetting = new CTacticTradeSetting();
            TacticSettings = new List<CTacticSetting>();

            // Content is deep-copied through copy constructors only for the bits set, e.g. a type
            // with only the Tactics bit leaves GoodsSettings empty and TacticsTradeSetting freshly
            // constructed.
            if ((KChartTemplateType & EKChartCopyFlag.KChart) == EKChartCopyFlag.KChart)
            {
                GoodsSettings.Clear();
                foreach (var item in template.GoodsSettings)
                {
                    GoodsSettings.Add(new GoodsSettingModel(item));
                }

                TacticsTradeSetting.CopyFrom(template.TacticsTradeSetting);
            }

            if ((KChartTemplateType & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics)
            {
                TacticSettings.Clear();
                foreach (var item in template.TacticSettings)
                {
                    TacticSettings.Add(new CTacticSetting(item));
                }
            }
        }

        /// <summary>
        /// Re-captures content from a trade solution through the flag-based constructor, using this
        /// template's flags, then restores its name, description, default flag, apply descriptions
        /// and categories; UpdateTime becomes now.
        /// </summary>
        public CKChartTemplate(CKChartTemplate template, TradeSolutionModel kchart)
            : this(template.KChartTemplateType, kchart)
        {
            TemplateName = template.TemplateName;
            TemplateDesc = template.TemplateDesc;
            DefaultTemplate = template.DefaultTemplate;
            UpdateTime = DateTime.Now;
            KChartTemplateType = template.KChartTemplateType;

            // The chained constructor leaves ApplyDesc empty, so this adds the source's
            // description objects, shared rather than copied.
            ApplyDesc.AddRange(template.ApplyDesc);
            DefaultCategorys = new List<NativeCategory>(template.DefaultCategorys);
        }

        /// <summary>
        /// Snapshots a live trade solution: for the KChart bit each trade goods' GoodsSetting and
        /// the solution's TacticTradeSetting are copied, for the Tactics bit each ReadAllFormular
        /// item's TacticSetting; name and description start empty and the template is not default.
        /// </summary>
        public CKChartTemplate(EKChartCopyFlag KChartCopyFlag, TradeSolutionModel kchart)
        {
            TemplateName = string.Empty;
            TemplateDesc = string.Empty;
            DefaultTemplate = false;
            UpdateTime = DateTime.Now;
            KChartTemplateType = KChartCopyFlag;
            ApplyDesc = new List<CTemplateApplyDescription>();
            DefaultCategorys = new List<NativeCategory>();

            GoodsSettings = new List<GoodsSettingModel>();
            TacticsTradeSetting = new CTacticTradeSetting();
            TacticSettings = new List<CTacticSetting>();

            if ((KChartTemplateType & EKChartCopyFlag.KChart) == EKChartCopyFlag.KChart)
            {
                GoodsSettings.Clear();
                foreach (var item in kchart.ReadAllTradeGoods())
                {
                    GoodsSettings.Add(new GoodsSettingModel(item.GoodsSetting));
                }

                TacticsTradeSetting.CopyFrom(kchart.TacticTradeSetting);
            }

            if ((KChartTemplateType & EKChartCopyFlag.Tactics) == EKChartCopyFlag.Tactics)
            {
                TacticSettings.Clear();
                foreach (var item in kchart.ReadAllFormular())
                {
                    TacticSettings.Add(new CTacticSetting(item.TacticSetting));
                }
            }
        }

        /// <summary>
        /// A template marked default but holding no categories is given CategoryFutures so flag and
        /// list agree, then the description is rebuilt from the categories.
        /// </summary>
        public void CheckResetOldTemplateDesc()
        {
            if (DefaultTemplate && DefaultCategorys.Count < 1)
            {
                DefaultCategorys.Add(NativeCategory.CategoryFutures);
            }

            ResetTemplateDesc();
        }

        public void ResetTemplateDesc()
        {
            // Overwrites TemplateDesc with the comma-joined descriptions of all categories except
            // UnknownCategory, e.g. two categories give "descA,descB" and none give an empty
            // string; earlier text is lost.
            TemplateDesc = string.Join(",", DefaultCategorys.Where(c => c != NativeCategory.UnknownCategory).Select(d => torsafen.CNativeEnumConvert.ConvertToDescription(d)));
        }

        /// <summary>
        /// No duplicate check: adding a category already listed stores it twice, and its
        /// description then appears twice in TemplateDesc.
        /// </summary>
        public void AppendDefault(NativeCategory category)
        {
            if (category == NativeCategory.UnknownCategory) return;
            DefaultCategorys.Add(category);
            DefaultTemplate = true;
            ResetTemplateDesc();
        }

        /// <summary>
        /// List.Remove drops only the first match, so a category listed twice keeps one copy and
        /// DefaultTemplate stays true; the flag turns false once no category other than
        /// UnknownCategory remains.
        /// </summary>
        public void RemoveDefault(NativeCategory category)
        {
            if (category == NativeCategory.UnknownCategory) return;
            DefaultCategorys.Remove(category);
            DefaultTemplate = DefaultCategorys.Exists(c => c != NativeCategory.UnknownCategory);
            ResetTemplateDesc();
        }

        /// <summary>
        /// Empties the categories, clears the flag and leaves TemplateDesc as an empty string.
        /// </summary>
        public void ClearDefault()
        {
            DefaultCategorys.Clear();
            DefaultTemplate = false;
            ResetTemplateDesc();
        }
    }

    [Serializable]
    [XmlRoot("root")]
    public class CKChartTemplateColllection
    {
        /// <summary>
        /// Static, so every load and save in the process shares this one lock, whatever the
        /// instance or file name.
        /// </summary>
        private static object lockText = new object();
        List<CKChartTemplate> m_alInfo = new List<CKChartTemplate>();

        /// <summary>
        /// Get-only, so the list is never swapped out, only filled or emptied in place;
        /// LastTemplates follows the same rule.
        /// </summary>
        [XmlArray("Templates")]
        [XmlArrayItem("Template")]
        public List<CKChartTemplate> Templates { get { return m_alInfo; } }

        List<string> m_alLastName = new List<string>();

        [XmlArray("LastTemplates")]
        [XmlArrayItem("LastTemplate")]
        public List<string> LastTemplates { get { return m_alLastName; } }

        public CKChartTemplateColllection()
        {
        }

        /// <summary>
        /// Reads a collection from the named file under the shared lock; handling of a missing or
        /// malformed file is left to BriviVik.Common.XmlSerialize.
        /// </summary>
        static public CKChartTemplateColllection Deserialize(string filename)
        {
            lock (lockText)
            {
                return BriviVik.Common.XmlSerialize.Deserialize<CKChartTemplateColllection>(filename, "root", true);
            }
        }

        /// <summary>
        /// Writes under the same lock, so within this process a write never overlaps a read made
        /// through these methods.
        /// </summary>
        static public void Serializer(CKChartTemplateColllection instance, string filename)
        {
            lock (lockText)
            {
                BriviVik.Common.XmlSerialize.Serializer<CKChartTemplateColllection>(instance, filename, true);
            }
        }
    }
}
