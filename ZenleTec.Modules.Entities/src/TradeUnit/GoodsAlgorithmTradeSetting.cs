/*
 * Wraps a CAlgorithmTradeTemplate that holds the order algorithm and its parameters. A HaveInited
 * flag tells whether that template has been filled, either from another template or from a native
 * record with JSON parameters. EnableAlgo reads and writes the template's bCanAlgoTrade flag
 * instead of its own storage, so its change notice is raised by hand. HaveInited and Template keep
 * their values in BindableBase storage.
 */
using DevExpress.Mvvm;
using System.Xml.Serialization;
using System.Linq.Expressions;
using torsafen;
using CyvaNix.Common;
using ZenleTec.Modules.Entities.Trade;

namespace ZenleTec.Modules.Entities.TradeUnit
{
    public class GoodsAlgorithmTradeSetting : BindableBase
    {
        public GoodsAlgorithmTradeSetting()
        {
            Template = new CAlgorithmTradeTemplate();
        }

        public GoodsAlgorithmTradeSetting(GoodsAlgorithmTradeSetting src)
        {
            this.HaveInited = src.HaveInited;
            this.Template = new CAlgorithmTradeTemplate(src.Template);     
        }

        /// <summary>
        /// 是否启用算法交易
        /// </summary>
        [XmlAttribute]
        public bool EnableAlgo
        {
            get { return Template.bCanAlgoTrade; }
            set 
            { 
                Template.bCanAlgoTrade = value;
                // This object does not watch Template, so the notice for this pass-through
                // property has to be raised here.
                RaisePropertyChanged("EnableAlgo");
            }
        }

        /// <summary>
        /// 是否已经完成了初始化工作
        /// </summary>
        [XmlAttribute]
        public bool HaveInited
        {
            get { return GetProperty(() => HaveInited); }
            set { SetProperty(() => HaveInited, value); }
        }

        /// <summary>
        /// 报单算法和参数设置
        /// </summary>
        [XmlElement]
        public CAlgorithmTradeTemplate Template
        {
            get { return GetProperty(() => Template); }
            set { SetProperty(() => Template, value); }
        }

        /// <summary>
        /// bCopyEnable is passed to Template.CopyFrom as its third argument, and EnableAlgo is
        /// announced only when that argument is true.
        /// </summary>
        public void CopyFrom(GoodsAlgorithmTradeSetting src, bool bCopyEnable = true)
        {
            HaveInited = src.HaveInited;
            Template.CopyFrom(src.Template, true, bCopyEnable);
            if (bCopyEnable)
            {
                RaisePropertyChanged("EnableAlgo");
            }       
        }

        /// <summary>
        /// Copies with the same arguments CopyFrom uses when bCopyEnable is false, then marks the
        /// setting as initialized.
        /// </summary>
        public void UpdateTemplateSetting(CAlgorithmTradeTemplate setting)
        {
            Template.CopyFrom(setting, true, false);
            HaveInited = true;
        }

        public void UpdateTemplateSetting(NativeAutoTradeAlgoSettingInfo info)
        {
            // A missing record or empty algoParams resets the template and marks it uninitialized
            // instead of deserializing anything.
            if (info == null || string.IsNullOrEmpty(info.algoParams))
            {
                HaveInited = false;
                Template.Reset();
                return;
            }
            CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting templateSetting = (CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting)(JsonHelper.DeserializeObject(info.algoParams, typeof(CTBAlgorithmTrade.tagAlgorithmTradeTemplateSetting)));
            Template.CopyFrom(templateSetting);
            // This runs after the copy, so the native start flag decides bCanAlgoTrade whatever
            // the JSON held.
            Template.bCanAlgoTrade = info.startFlag;
            HaveInited = true;
        }
    }
}
