/*
 * Holds one named stock-selection plan around a StockSelectModel and gathers that model's tactic
 * settings into a single list. Seq and Name raise change notifications through BindableBase and
 * are written as XML attributes. The image, the model and the import setting are excluded from
 * XML, so they must be attached in code after loading.
 */
using System;
using System.Xml.Serialization;
using ZenleTec.Modules.Entities.Tactic;
using DevExpress.Mvvm;
using System.Collections.Generic;

namespace BriviVik.Modules.Model
{
    [Serializable]
    public class CSelectStockPlanSetting : BindableBase
    {
        public CSelectStockPlanSetting()
        {
        }


        public CSelectStockPlanSetting(string name, StockSelectModel model)
        {
            Name = name;
            DataModel = model;
        }

        [XmlIgnore]
        public byte[] ImageDelete { get; set; }


        [XmlAttribute]
        public int Seq
        {
            get { return GetProperty(() => Seq); }
            set { SetProperty(() => Seq, value); }
        }

        [XmlAttribute]
        public string Name
        {
            get { return GetProperty(() => Name); }
            set { SetProperty(() => Name, value); }
        }

        [XmlIgnore]
        public StockSelectModel DataModel { get; set; }


        [XmlIgnore]
        public torsafen.NativeImportSetting ImportSetting { get; set; }


        /// <summary>
        /// Walks group condition tactics, then group pick tactics, then model select tactics, then
        /// report tactics, so when two keys match the earliest setting is kept. DataModel is read
        /// without a null check, so it must be set before this is called.
        /// </summary>
        public List<CTacticSetting> GetTacticSettings(CNativeStrategyKeyComparer comparer)
        {
            List<CTacticSetting> lsSettings = new List<CTacticSetting>();


            foreach(var item in DataModel.GroupSettings)
            {
                item.ConditionTactics.ForEach(x => __Add(x));

                item.PickStockTacticItems.ForEach(x => __Add(x));
            }


            DataModel.SelectStockTacticItems.ForEach(x => __Add(x));


            DataModel.ReportTacticItems.ForEach(x => __Add(x));
            return lsSettings;
            void __Add(CTacticSetting setting)
            {
                if (setting == null)
                {
                    return;
                }
                // Each setting's Master.NativeStrategyKey is compared with the caller's comparer
                // against every setting already kept. The list is scanned in full on every add.
                if (lsSettings.Exists(c => comparer.Equals(c.Master.NativeStrategyKey, setting.Master.NativeStrategyKey)))
                {
                    return;
                }
                lsSettings.Add(setting);
            }
        }
    }
}
