/*
 * Holds a filtering outcome as a list of integers. It starts with blResult false and an empty list
 * while strErrorInfo already holds a success message, so blResult, not the text, tells the
 * outcome.
 */
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CSelectResult
    {
        public CSelectResult()
        {
            blResult = false;
            ResultSet = new List<int>();
            strErrorInfo = "筛选成功！";
        }
        public bool blResult { get; set; }
        public System.Collections.Generic.List<int> ResultSet { get; set; }
        public string strErrorInfo { get; set; }
    }
}
