using System;
using System.Collections.Generic;
using DevExpress.Mvvm;
using BriviVik.Modules.Common.ViewModels;
using ZenleTec.Modules.Interfaces.KChart;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;

namespace BriviVik.Modules.KChart.Views
{
    public partial class KChartGraphUserControlModel : BaseGangedViewModel, IDocumentContent, IKChartGraphInstance
    {
    }

    public static class CLIConvertHelper
    {
        public static torsafen.NativeCodeID ConvertFrom(this GoodsKey goodskey)
        {
            return goodskey.ConvertToCodeID();
        }

        public static string ReadSymbolName(torsafen.NativeCodeID codeID)
        {

            var key = new GoodsKey(codeID);
            var errorText = string.Empty;
            // errorText must start empty; only the lookup fills it, and it decides which value is
            // returned.
            var name = GoodsPropertyService.Instance.GetCodeNameByCodeID(key, ref errorText);

            // A non-empty errorText means the lookup reported a problem, so the raw code is returned
            // instead of a name that may not be usable.
            if (string.IsNullOrEmpty(errorText))
                return name;
            else
                return codeID.code;
        }
    }

    /// <summary>
    ///     KChartDisplayIndex已经被手动设置的时候的EventArgs
    /// </summary>
    public class KChartDisplayIndexChangedEventArgs : EventArgs
    {
        public KChartDisplayIndexChangedEventArgs(List<int> layerIndexList)
        {
            // The list is kept as passed, not copied, so later changes by the caller show through.
            LayerIndexList = layerIndexList;
        }

        public List<int> LayerIndexList { get; set; }
    }
}
