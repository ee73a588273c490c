/*
 * Declares workspace operations on settings XML. Reference-ID updates return the rewritten XML
 * through an out parameter, the trade unit and chart updates also return a string-to-string map,
 * and the quant update takes one.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Interfaces.WorkSpaces
{
    /// <summary>
    /// 工作区统一接口
    /// </summary>
    public interface IWorkSpaceService
    {
        //更新交易单位的全局ID引用
        System.Collections.Generic.Dictionary<string, string> UpdateRefIDOnTradeUnit(string settingsXml, out string newSettingXml);

        //更新图表的全局ID引用
        System.Collections.Generic.Dictionary<string, string> UpdateRefIDOnKChart(string settingsXml, out string newSettingXml);

        //更新量能流向全局ID引用
        void UpdateRefIDListOnQuantRead(string settingsXml, System.Collections.Generic.Dictionary<string, string> htRefIDOnTradeUnit, out string newSettingXml);

        void RemoveSummaryFileOnResearh(string settingXml);
    }
}
