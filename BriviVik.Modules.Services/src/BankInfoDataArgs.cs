/*
 * Carries bank-futures event data: the kind of collection change, one bank entity or a list of
 * them, a balance string, one transfer serial record or a list, and an integer info type. All
 * members are plain settable properties with no checks, so the raiser decides which ones are
 * filled.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Entities;
using torsafen;
using torsafen.FutureBiz;
using CyvaNix;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 银期信息数据事件参数
     /// </summary>
     public class BankInfoDataArgs : EventArgs
     {
          /// <summary>
          /// 更新行为
          /// </summary>
          public DataCollectionChangedAction Action
          {
               get;
               set;
          }

          /// <summary>
          /// 银行信息实体对象
          /// </summary>
          public BankInfoEntity BankInfoEntity
          {
               get;
               set;
          }

          /// <summary>
          /// 银行信息实体对象
          /// </summary>
          public List<BankInfoEntity> BankInfoEntityList
          {
               // A batch of bank entities, separate from BankInfoEntity; nothing here keeps the
               // two consistent.
               get;
               set;
          }

          /// <summary>
          /// 银行余额
          /// 请求银期余额成功返回的属性
          /// </summary>
          public string BankBlance { get; set; }

          /// <summary>
          /// 银行实体对象
          /// </summary>
          public NotifyTransferSerialFieldClr TransferSerial
          {
               get;
               set;
          }

          /// <summary>
          /// 银期信息数据集合
          /// </summary>
          public List<NotifyTransferSerialFieldClr> TransferSerialList
          {
               get;
               set;
          }


          /// <summary>
          /// 银期信息类型
          /// </summary>
          public int InfoType { get; set; }
     }
}
