/*
 * Holds the settings for one combination optimization: start sequence, count and result number,
 * plus source workspace, directory and task name. These are converted into a native combination
 * rule. A separate bindable pair carries a task id, a name, a selection flag and an attached task
 * object, for choosing tasks.
 */
using DevExpress.Mvvm;
using ZenleTec.Modules.Entities.TradeUnit;


namespace ZenleTec.Modules.Entities.Rpt
{
    public class CombinationSettingUnit : UnitNameBaseModel
    {
        public CombinationSettingUnit():base()
        {
            // Both constructors default to start 1 and count 5.
            nStart = 1;
            nCount = 5;
        }
        public CombinationSettingUnit(object data,
            string group,string unit,int result,string workspace,
            string taskname,string path) : base(group,unit)
        {
            nStart = 1;
            nCount = 5;
            DataObject = data;
            WorkSpace = workspace;
            dirPath = path;
            taskName = taskname;
            nResult = result;
        }

        public object DataObject { get; set; }
        public string WorkSpace { get; set; }
        public string dirPath { get; set; }
        public string taskName { get; set; }
        public int nResult 
        {
            get { return GetProperty(() => nResult); }
            set { SetProperty(() => nResult, value);}
        }
        public int nStart 
        { 
            get { return GetProperty(() => nStart); }
            // Zero or negative values are ignored, and the previous value is kept.
            set { if (value>0) SetProperty(() => nStart,value);}
        }
        public int nCount 
        { 
            get { return GetProperty(() => nCount); }
            set { if (value>0) SetProperty(() => nCount,value);} 
        }

        /// <summary>
        /// When bSame is true, the rule starts at 1 and covers all nResult results. Otherwise it
        /// starts at nStart, and its count is capped at nResult: nCount 5 with nResult 3 gives 3.
        /// </summary>
        public torsafen.NativeCombinationOptRule ConvetToNative(bool bSame)
        {
            return new torsafen.NativeCombinationOptRule()
            {
                startSeq = bSame ? 1 : nStart,
                combinationCount = bSame ? nResult : ((nCount > nResult) ? nResult : nCount),
                srcWorkspace = WorkSpace,
                dir = dirPath,
                taskName = taskName
            };
        }
    }

    public class COptimizeRptArgsIDNamePair : DevExpress.Mvvm.BindableBase
    {
        public COptimizeRptArgsIDNamePair() { }
        public COptimizeRptArgsIDNamePair(string id, string name,bool selected=false)
        { nID = id; strName = name;bSelected = selected; }

        /// <summary>
        /// Only the selection raises change notifications. nID, strName and taskObj are plain
        /// properties.
        /// </summary>
        public bool bSelected
        {
            get { return GetProperty(() => bSelected); }
            set { SetProperty(() => bSelected, value); }
        }
        public string nID { get; set; }
        public string strName { get; set; }
        public object taskObj { get; set; }
    }
}
