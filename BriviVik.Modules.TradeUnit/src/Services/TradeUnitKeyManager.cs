using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace BriviVik.Modules.TradeUnit.Services
{
    class TradeUnitKeyManager
    {
        /// <summary>
        /// Primary store keyed by id; it also serves as the lock object that guards fileNameDic.
        /// </summary>
        ConcurrentDictionary<int, TradeUnitMapping> idDic = new ConcurrentDictionary<int, TradeUnitMapping>();
        /// <summary>
        /// This is a plain Dictionary, so every access to it is made under lock(idDic).
        /// </summary>
        Dictionary<string, TradeUnitMapping> fileNameDic = new Dictionary<string, TradeUnitMapping>();

        /// <summary>
        /// 根据id获取一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TradeUnitMapping this[int id]
        {
            get
            {
                // Throws KeyNotFoundException for an unknown id; TryGet avoids that.
                return idDic[id];
            }
            set
            {
                lock (idDic)//加锁，免得万一遍历同时操作报错
                {
                    // idDic and IsChange are updated before value.Main.FileName is read, so a null
                    // value or Main throws after those two have changed.
                    idDic[id] = value;
                    IsChange = true;
                    // If another id already has this file name, its entry is replaced, so the file
                    // name maps to the most recently set mapping.
                    fileNameDic[value.Main.FileName] = value;
                }
            }
        }

        /// <summary>
        /// 尝试获取一条记录
        /// </summary>
        /// <param name="id"></param>
        /// <param name="mapping"></param>
        /// <returns></returns>
        public bool TryGet(int id, out TradeUnitMapping mapping)
        {
            return idDic.TryGetValue(id, out mapping);
        }

        public bool ContainsKey(int id)
        {
            return idDic.ContainsKey(id);
        }

        public bool ContainFileName(string filename)
        {
            lock (idDic)
            {
                return fileNameDic.ContainsKey(filename);
            }
        }

        /// <summary>
        /// 移除
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool Remove(int id)
        {
            lock (idDic)//加锁，免得万一遍历同时操作报错
            {
                // Set even when the id is absent and false is returned.
                IsChange = true;
                TradeUnitMapping tm;
                if (!idDic.TryRemove(id, out tm))
                    return false;
                TradeUnitMapping fm;
                // The file name entry is dropped only while it still points to this mapping. For
                // example, if ids 1 and 2 share file "a" and id 2 was set last, removing id 1
                // leaves "a" mapped to id 2.
                if (tm != null && tm.Main != null && fileNameDic.TryGetValue(tm.Main.FileName, out fm) && fm == tm)
                    fileNameDic.Remove(tm.Main.FileName);
                return true;
            }
        }

        /// <summary>
        /// 返回键的集合
        /// </summary>
        public List<int> Keys
        {
            get
            {
                lock (idDic)//加锁，免得万一遍历同时操作报错
                {
                    // Returns a copied snapshot, so callers may iterate or change it without
                    // affecting the manager.
                    return idDic.Keys.ToList();
                }
            }
        }

        /// <summary>
        /// 返回值的集合
        /// </summary>
        public List<TradeUnitMapping> Values
        {
            get
            {
                lock (idDic)//加锁，免得万一遍历同时操作报错
                {
                    return idDic.Values.ToList();
                }
            }
        }

        public int Count => idDic.Count;

        /// <summary>
        /// 发生更改
        /// </summary>
        public bool IsChange { get; set; }
    }
}
