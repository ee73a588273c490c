/*
 * Keeps a two-way map between unit names and the objects that own them, with one
 * ConcurrentDictionary keyed by UnitNameItem and one keyed by the object. AddOrReplaceUnitNameItme
 * and RemoveUnitNameItem keep both maps in step. GetNewUnitNameItme adds a numeric suffix until
 * the name is free within its workspace.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces.TradeUnit;

namespace BriviVik.Modules.TradeUnit.Services
{
    /// <summary>
    /// 交易单元实体名称管理器
    /// </summary>
    [Export(typeof(IUnitNameManager)), PartCreationPolicy(CreationPolicy.Shared)]
    public class UnitNameManager : IUnitNameManager
    {
        #region IUnitNameManager 成员

        /// <summary>
        /// Name-to-object map; lookups through it follow UnitNameItem's equality.
        /// </summary>
        ConcurrentDictionary<UnitNameItem, object> m_htKeyNames = new ConcurrentDictionary<UnitNameItem, object>();
        /// <summary>
        /// Object-to-name map, used to find and release an object's current name.
        /// </summary>
        ConcurrentDictionary<object, UnitNameItem> m_htKeyObjects = new ConcurrentDictionary<object, UnitNameItem>();
        /// <summary>
        /// 根据交易单元组和名称得到一个唯一的名称
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        public UnitNameItem GetNewUnitNameItme(string workSpace, UnitNameBaseModel model)
        {
            UnitNameItem unitNameItme = new UnitNameItem(workSpace, model);
            // Suffixes start at 2 and are always appended to the original model.UnitName. If "A"
            // and "A_2" are taken, the result is "A_3". The loop only reads the maps, so the name
            // is not reserved until it is added.
            int iFlag = 2;
            while (m_htKeyNames.ContainsKey(unitNameItme))
            {
                unitNameItme.UnitName = string.Format("{0}_{1}", model.UnitName, iFlag++);
            }
            return unitNameItme;
        }
        /// <summary>
        /// 根据旧的实体移除和增加关联，并返回名称
        /// </summary>
        /// <param name="model"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public UnitNameItem AddOrReplaceUnitNameItme(string workSpace, UnitNameBaseModel model, object obj)
        {
            if (obj == null)
            {
                return null;
            }
            // Releases the object's previous name first, so that name is free for the object
            // itself or for others.
            RemoveUnitNameItem(obj);
            var unitNameItme = GetNewUnitNameItme(workSpace, model);
            m_htKeyNames.TryAdd(unitNameItme, obj);
            m_htKeyObjects.TryAdd(obj, unitNameItme);
            return unitNameItme;
        }
        /// <summary>
        /// 移除关联
        /// </summary>
        /// <param name="obj"></param>
        public void RemoveUnitNameItem(object obj)
        {
            UnitNameItem unitNameItme;
            if (obj == null || !m_htKeyObjects.TryRemove(obj, out unitNameItme))
                return;
            // obj is reused as the discard out variable; the name entry is removed by the item
            // taken from the object map.
            m_htKeyNames.TryRemove(unitNameItme, out obj);
        }
        /// <summary>
        /// 通过Obj得到UnitNameItem
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public UnitNameItem GetUnitNameItme(object obj)
        {
            UnitNameItem unitNameItme;
            if (m_htKeyObjects.TryGetValue(obj, out unitNameItme))
            {
                return unitNameItme;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 通过UnitNameItem得到Obj
        /// </summary>
        /// <param name="workSpace"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public object GetUnitObject(string workSpace, UnitNameBaseModel model)
        {
            // Builds a probe key from the workspace and model, then looks up the name-to-object
            // map.
            var val = new UnitNameItem(workSpace, model);
            object outVal;
            if (m_htKeyNames.TryGetValue(val, out outVal))
            {
                return outVal;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 判断指定的工作空间中是否已经存在此实体名
        /// </summary>
        /// <param name="workSpace"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        public bool Contain(string workSpace, UnitNameBaseModel model)
        {
            UnitNameItem unitNameItme = new UnitNameItem(workSpace, model);
            return m_htKeyNames.ContainsKey(unitNameItme);
        }
        #endregion
    }
}
