/*
 * Reads one page of a pattern log file through a native file proxy and parses each line into time,
 * source and content fields. The first call with a given page-info object clears the proxy's cache
 * for the file, counts its lines and fills in the paging totals. Later calls reuse those totals
 * and read only the page named by CurrentPage, counting back from the file's end. Clear and
 * clearFileCache pass straight to the proxy, and Dispose releases the proxy once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;
using CyvaNix.Log;
using torsafen;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// Shared creation means every importer of the service uses this single instance and its one
    /// native proxy.
    /// </summary>
    [Export(typeof(IPatternLogService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PatternLogService : IPatternLogService, IDisposable
    {
        bool disposedValue = false;
        CTBNativeFileProxy m_Native = new CTBNativeFileProxy();

        [ImportingConstructor]
        public PatternLogService() : base()
        {

        }

        public bool ReadPatternLogList(string logfilename, ref PageDataInfo pagedataInfo, out List<PatternLogItem> listLogItem)
        {
            listLogItem = new List<PatternLogItem>();
            // On an unsupported file the out list is already empty, so callers get false and no
            // items.
            if (!m_Native.checkFile(logfilename))
            {
                Logger.Warn(string.Format("PatternLogService.ReadPatternLogList( {0} ), 不支持的文件格式！", logfilename));
                return false;
            }

            uint nLineIdxForReadPage = 0;
            if (!pagedataInfo.IsLoaded)
            {
                //上架新文件时清理文件缓存
                m_Native.clearFileCache(logfilename);

                //启动时调用一次，目的是加载文件
                //计算总行数
                int file_total_line = m_Native.getLineSize(logfilename);
                // A negative count is treated as failure; IsLoaded stays false, so the next call
                // tries the whole load again.
                if (file_total_line < 0)
                {
                    return false;
                }
                //计算分页信息
                pagedataInfo.CurrentPage = 1;
                pagedataInfo.TotalRow = file_total_line;
                // Ceiling division, so a partial last page still counts: 250 lines at 100 per page
                // gives (250 + 99) / 100 = 3.
                pagedataInfo.TotalPage = (file_total_line + pagedataInfo.RowCountPerPage - 1) / pagedataInfo.RowCountPerPage;
                pagedataInfo.IsLoaded = true;
            }
            // Start index for the backward read, counting pages from the last line: with 250 lines
            // and 100 per page, page 1 starts at 249 and page 3 starts at 49.
            nLineIdxForReadPage = (uint)(pagedataInfo.TotalRow - (pagedataInfo.CurrentPage - 1) * pagedataInfo.RowCountPerPage - 1);

            List<List<string>> listpage = new List<List<string>>(pagedataInfo.RowCountPerPage);
            //倒序读取一页行数的数据，不灌入文件缓存
            m_Native.readPage(logfilename, nLineIdxForReadPage, (uint)pagedataInfo.RowCountPerPage, false, listpage);

            foreach (var item in listpage)
            {
                // Empty rows and rows without a comma produce no item.
                if (item.Count > 0)
                {
                    string log = item[0];
                    int commaIndex = log.IndexOf(',');
                    if (commaIndex != -1)
                    {
                        PatternLogItem patternLogItem = new PatternLogItem
                        {
                            CreateTime = string.Empty,
                            OpSource = string.Empty,
                            Content = string.Empty
                        };
                        string logTimeSnap = log.Substring(0, commaIndex);
                        // Only the text between the first and second '=' of the first field is
                        // kept: "t=100" gives CreateTime "100".
                        string[] logTimeArray = logTimeSnap.Split(new char[] { '=' });
                        if (logTimeArray.Length > 1)
                        {
                            patternLogItem.CreateTime = logTimeArray[1];
                        }

                        // TrimStart with an empty array removes leading whitespace, so "a=1, s=UI,
                        // text" leaves "s=UI, text".
                        log = log.Substring(commaIndex + 1).TrimStart(new char[] { });
                        commaIndex = log.IndexOf(',');
                        // Without a second comma, OpSource and Content stay empty, but the item is
                        // still added with its time.
                        if (commaIndex != -1)
                        {
                            string[] logSourceArray = log.Substring(0, commaIndex).Split(new char[] { '=' });
                            if (logSourceArray.Length > 1)
                            {
                                patternLogItem.OpSource = logSourceArray[1];
                            }
                            patternLogItem.Content = log.Substring(commaIndex + 1).TrimStart(new char[] { });
                        }

                        listLogItem.Add(patternLogItem);
                    }
                }
            }
            return true;
        }

        //清除记录
        public void Clear(string logfilename)
        {
            m_Native.clear(logfilename);
        }

        public void clearFileCache(string logfilename)
        {
            m_Native.clearFileCache(logfilename);
        }

        /// <summary>
        /// The flag makes repeated Dispose calls harmless, and the proxy is released only on the
        /// disposing path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    Logger.Info("PatternLogService.Dispose Start....");
                    m_Native.Dispose();
                    Logger.Info("PatternLogService.Dispose End");
                }

                disposedValue = true;
            }
        }
        public void Dispose()
        {
            // 请勿更改此代码。将清理代码放入以上的 Dispose(bool disposing) 中。
            Dispose(true);
        }
    }
}
