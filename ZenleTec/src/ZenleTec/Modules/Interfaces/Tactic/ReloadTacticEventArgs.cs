/*
 * Event data listing tactics, with IsRemove telling whether they are being removed rather than
 * loaded, plus an untyped AllUnits object. The empty constructor leaves Tactics and AllUnits null.
 */
using System;
using System.Collections.Generic;
using ZenleTec.Modules.Entities.Tactic;

namespace ZenleTec.Modules.Interfaces.Tactic
{
    public class ReLoadTacticEventArgs : EventArgs
    {
        public ReLoadTacticEventArgs()
        {

        }
        /// <summary>
        /// 加载或删除的策略
        /// </summary>
        public List<CFuncModel> Tactics { get; set; }

        /// <summary>
        /// 删除标记
        /// </summary>
        public bool IsRemove { get; set; }

        /// <summary>
        /// 当前要批量加载的单元集合
        /// </summary>
        public object AllUnits { get; set; }
    }
}
