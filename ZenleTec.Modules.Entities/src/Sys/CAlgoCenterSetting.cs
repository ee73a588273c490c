/*
 * Holds the algorithm trading center settings. The constructor seeds the defaults, and CopyFrom
 * copies the values and the template list from another instance. GetDefaultTemplateSetting looks
 * up a default template and, if none is flagged, creates one and inserts it. ConvertToTagStruct
 * flattens three of the values into a struct of ints and a bool. Calling GetDefaultTemplateSetting
 * can add to AlgorithmTradeTemplateSettings, so later CopyFrom calls see the added entry.
 */
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Entities.Sys
{
    public class CAlgoCenterSetting : BindableBase
    {
        public CAlgoCenterSetting()
        {
            //算法交易中心执行周期(ms)
            AlgoTradeCenterInterval = (decimal)1000;
            //算法交易报价间隔
            exec_interval_millsecs = (decimal)200;
            //相同品种执行模式
            SameinstrumentType = EAlgoSameinstrumentType.Cycle;
            //同品种执行间隔(ms)
            same_instrument_interval_millsecs = (decimal)1000;
            //默认算法设置模板
            AlgorithmTradeTemplateSettings = new BindingList<CAlgorithmTradeTemplateSettings>();
        }

        /// <summary>
        /// src and its template list must be non-null: the foreach reads
        /// src.AlgorithmTradeTemplateSettings directly.
        /// </summary>
        public void CopyFrom(CAlgoCenterSetting src)
        {
            this.AlgoTradeCenterInterval = src.AlgoTradeCenterInterval;
            this.exec_interval_millsecs = src.exec_interval_millsecs;
            this.SameinstrumentType = src.SameinstrumentType;
            this.same_instrument_interval_millsecs = src.same_instrument_interval_millsecs;

            // The existing BindingList object is kept and refilled rather than replaced, so
            // anything bound to it stays attached. Each entry is a new object from the
            // CAlgorithmTradeTemplateSettings copy constructor, so this instance never shares
            // template entries with src.
            this.AlgorithmTradeTemplateSettings.Clear();
            foreach (var t in src.AlgorithmTradeTemplateSettings)
            {
                this.AlgorithmTradeTemplateSettings.Add(new CAlgorithmTradeTemplateSettings(t));
            }
        }

        public decimal AlgoTradeCenterInterval { get; set; }

        public decimal exec_interval_millsecs { get; set; }


        /// <summary>
        /// This is the only property here that raises change notification through BindableBase. The
        /// other properties are plain auto-properties, so setting them in code does not notify
        /// bound views.
        /// </summary>
        public EAlgoSameinstrumentType SameinstrumentType
        {
            get { return GetProperty(() => SameinstrumentType); }
            set { SetProperty(() => SameinstrumentType, value); }
        }

        public decimal same_instrument_interval_millsecs { get; set; }

        /// <summary>
        /// 算法设置模板
        /// </summary>
        public BindingList<CAlgorithmTradeTemplateSettings> AlgorithmTradeTemplateSettings { get; set; }

        /// <summary>
        /// 获取默认算法模板
        /// </summary>
        /// <returns></returns>
        public CAlgorithmTradeTemplateSettings GetDefaultTemplateSetting()
        {
           // If several templates have IsDefault set, the earliest one in list order is returned.
           var default_setting= AlgorithmTradeTemplateSettings.FirstOrDefault(c => c.IsDefault);
           if (default_setting == null)
           {
               // When no entry is flagged, a new template is created, marked default, named with
               // DefaultTemplateName and inserted at index 0. Later calls then find it, and it
               // leads the list.
               default_setting = new CAlgorithmTradeTemplateSettings();
               default_setting.IsDefault = true;
               default_setting.AlgorithmTradeTemplate.TemplateName = DefaultTemplateName;
               AlgorithmTradeTemplateSettings.Insert(0,default_setting);
           }
           return default_setting;
        }

        /// <summary>
        /// This fixed text is the name given to an auto-created default template.
        /// </summary>
        public string DefaultTemplateName
        {
            get
            {
                return "默认模板";
            }
        }

        /// <summary>
        /// Carries the int and bool form of three settings; ConvertToTagStruct is the only place
        /// here that fills it.
        /// </summary>
        public struct TagCppStruct
        {
            //int exec_interval_millsecs  (算法交易报单间隔执行时间，单位毫秒)
            public int exec_interval_millsecs
            {
                get;
                set;
            }

            //bool same_instrument_cycle  (相同品种是否循环执行)
            public bool same_instrument_cycle
            {
                get;
                set;
            }

            //int same_instrument_interval_millsecs	(相同品种最少时间间隔，单位毫秒)
            public int same_instrument_interval_millsecs
            {
                get;
                set;
            }
        }

        /// <summary>
        /// Each decimal cast to int truncates toward zero, so 200.9 becomes 200, and a value
        /// outside the int range throws OverflowException. Only Cycle maps to true and Tos maps to
        /// false. AlgoTradeCenterInterval is not carried over.
        /// </summary>
        public TagCppStruct ConvertToTagStruct()
        {
            return new TagCppStruct()
            {
                exec_interval_millsecs = (int)this.exec_interval_millsecs,
                same_instrument_cycle = SameinstrumentType == EAlgoSameinstrumentType.Cycle ? true : false,
                same_instrument_interval_millsecs = (int)same_instrument_interval_millsecs
            };

        }

        /// <summary>
        /// Cycle has the value 0 and Tos has the value 1; Cycle is also the constructor's default.
        /// </summary>
        public enum EAlgoSameinstrumentType
        {
            Cycle,
            Tos,
        }
    }
}
