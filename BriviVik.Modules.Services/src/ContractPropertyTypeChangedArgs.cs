/*
 * Event arguments for a change of contract parameters, holding the affected contract's code in one
 * settable property.
 */
using System;
using torsafen;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 品种参数变化事件参数
    /// </summary>
     public  class ContractPropertyTypeChangedArgs:EventArgs
     {
          /// <summary>
          /// 合约代码
          /// </summary>
          public NativeCodeID NewCodeID
          {
               get;
               set;
          }
     }
}
