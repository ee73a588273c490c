/*
 * Reads one page of log entries per call, passing paging state by ref and returning the entries as
 * an out list, and clears a log's data or its file cache.
 */
using System.Collections.Generic;
using ZenleTec.Modules.Entities.TradeUnit;

namespace ZenleTec.Modules.Interfaces.TradeUnit
{
    public interface IPatternLogService
    {
        bool ReadPatternLogList(string logfilename, ref PageDataInfo pagedataInfo, out List<PatternLogItem> listLogItem);
        void Clear(string logfilename);
        void clearFileCache(string logfilename);
    }
}
