/*
 * Shapes a strategy monitor command request. The body holds a command item with a cmd string and
 * data made of a task id plus a filter. The filter has four lists, each pairing a name or code id
 * with a bool.
 */
using System;
using System.Collections.Generic;
using torsafen;

namespace BriviVik.Modules.Entities
{
    public class MobileStrategyMonitorCmdFilterData
    {
        /// <summary>
        /// Each list starts empty rather than null.
        /// </summary>
        public List<Tuple<string, bool>> GroupList { get; set; } = new List<Tuple<string, bool>>();
        public List<Tuple<string, bool>> CatalogList { get; set; } = new List<Tuple<string, bool>>();
        public List<Tuple<NativeCodeID, bool>> GoodsList { get; set; } = new List<Tuple<NativeCodeID, bool>>();
        public List<Tuple<string, bool>> AccountList { get; set; } = new List<Tuple<string, bool>>();
    }

    public class MobileStrategyMonitorCmdData
    {
        public string TaskID { get; set; }
        public MobileStrategyMonitorCmdFilterData FilterData { get; set; } = new MobileStrategyMonitorCmdFilterData();
    }
    public class MobileStrategyMonitorCmdRequestBody : MobileRequestBodyBase
    {
        /// <summary>
        /// Unlike the nested Data and FilterData, this has no initializer, so it is null until
        /// assigned.
        /// </summary>
        public MobileStrategyMonitorCmdItem Data { get; set; }
    }

    public class MobileStrategyMonitorCmdItem
    {
        public string cmd { get; set; } 
        public MobileStrategyMonitorCmdData Data { get; set; } = new MobileStrategyMonitorCmdData();
    }
    public class MobileStrategyMonitorClearResult
    {
        public string TaskID { get; set; }
        public string ErrMsg { get; set; }
    }
}
