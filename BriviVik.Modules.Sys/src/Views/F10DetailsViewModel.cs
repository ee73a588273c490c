/*
 * Holds the contract shown in the F10 view, builds its page URL and announces it through LoadURL.
 * MEF exports a single shared instance, so every subscriber receives each event. ShowF10Details
 * and the view's search box both go through the CurrentCPEntity setter.
 */
using System;
using System.ComponentModel.Composition;
using DevExpress.Mvvm;
using BriviVik.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;

namespace ZenleTec.Modules.Sys.Views
{
    /// <summary>
    /// TBNext提供的.NET视图模型类。
    /// 实现加载数据，事件处理，用户交互操作流程控制。
    /// </summary>
    [Export(typeof(F10DetailsViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class F10DetailsViewModel : LanroVik.TBViewModel
    {
        /// <summary>
        /// 初始化界面，加载URL。
        /// </summary>
        public void ShowF10Details(torsafen.NativeCodeID codeId)
        {
            CurrentCPEntity = DataManager.Instance.DataCenter.ContractPropertyData.GetContractPropertyEntity(codeId.id, true, false);
        }
        /// <summary>
        /// 用于界面载入浏览器URL。
        /// </summary>
        public event EventHandler<string> LoadURL;

        public ContractPropertyEntity CurrentCPEntity
        {
            get { return GetProperty(() => CurrentCPEntity); }
            set
            {
                SetProperty(() => CurrentCPEntity, value);
                var codeId = value.CodeID;
                string url = string.Empty;
                // Only SSE and SZSE codes get a URL, in the form "{F10PageURL}/{code}.{exchange
                // name}/index.html". For other exchanges GoodsName keeps its previous value.
                if (codeId.exch == torsafen.NativeExchange.SSE || codeId.exch == torsafen.NativeExchange.SZSE)
                {
                    url = string.Format("{0}/{1}.{2}/index.html", SystemConfig.F10PageURL, codeId.code, torsafen.CNativeEnumConvert.ConvertToName(codeId.exch));
                    string classText = string.Empty;
                    this.GoodsName = ZenleTec.Services.GoodsProperty.GoodsPropertyService.Instance.GetCodeNameByCodeID(codeId, ref classText);
                }
                // Raised on every assignment, with an empty string when no URL was built.
                if (LoadURL != null) LoadURL(this, url);
            }
        }
        /// <summary>
        /// Has no change notification. The view reads it inside its LoadURL handler.
        /// </summary>
        public string GoodsName { get; set; }
    }
}
