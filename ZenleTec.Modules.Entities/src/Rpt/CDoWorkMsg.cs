/*
 * Carries one work request and its outcome: command strings, source and selected CArgOptimalData
 * lists, a parse-only switch, and a success flag with error text. The constructor creates all
 * three lists and clears bParseOnly, while bSuccess starts false and strErrorMsg starts null.
 */
using System;
using System.Collections.Generic;

namespace ZenleTec.Modules.Entities.Rpt
{
    public class CDoWorkMsg
    {
        public CDoWorkMsg()
        {
            srcDataList = new List<CArgOptimalData>();
            selectDataList = new List<CArgOptimalData>(); 
            strCMD = new List<String>();
            bParseOnly = false;
        }
        public List<String> strCMD { get; set; }
        public List<CArgOptimalData> srcDataList { get; set; }
        public List<CArgOptimalData> selectDataList { get; set; }
        public bool bSuccess { get; set; }
        public string strErrorMsg { get; set; }
        public bool bParseOnly { get; set; }
    }
}
