/*
 * CTacticGoods describes one item: its ID, code, name, layer code, term description and a
 * visibility flag that raises change notification. CTacticGoodsCollection stores these items by ID
 * in a dictionary, and every member reads or writes that dictionary under one lock object.
 * ReadGoodsList returns the items ordered by ID and rewrites each stored item's LayerCode by
 * position. Changes made there or through ChangeGoodsDesc land on the same objects callers already
 * hold. The collection keys are long, while several methods take an int ID that is widened to
 * long.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Linq;

namespace ZenleTec.Modules.Entities.Tactic
{
    /// <summary>
    /// IsShow is the only property here that notifies through BindableBase.
    /// </summary>
    public class CTacticGoods : BindableBase
    {
        public CTacticGoods()
        {
            // Two items left at the default ID of -1 share one key in CTacticGoodsCollection, so
            // the later Add replaces the earlier one.
            this.ID = -1;
            this.Code = string.Empty;
            this.Name = string.Empty;
            this.LayerCode = string.Empty;
            this.TermDesc = string.Empty;
            this.IsShow = false;
        }

        /// <summary>
        /// Copies every value field by field; the copy gets its own property store for IsShow.
        /// </summary>
        public CTacticGoods(CTacticGoods src)
        {
            this.ID = src.ID;
            this.Code = src.Code;
            this.Name = src.Name;
            this.LayerCode = src.LayerCode;
            this.TermDesc = src.TermDesc;
            this.IsShow = src.IsShow;
        }

        public int ID { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public string LayerCode { get; set; }

        public string TermDesc { get; set; }

        public bool IsShow
        {
            get { return GetProperty(() => IsShow); }
            set { SetProperty(() => IsShow, value); }
        }
    }

    public class CTacticGoodsCollection
    {
        /// <summary>
        /// Keyed by each item's ID at the time of Add. The lock guards only this dictionary, not
        /// the CTacticGoods objects it holds.
        /// </summary>
        private Dictionary<long, CTacticGoods> m_htTacticGoods = new Dictionary<long, CTacticGoods>();

        //操作
        private object objLock = new object();

        /// <summary>
        /// 添加行情
        /// </summary>
        /// <param name="tacticgoods"></param>
        public void Add(CTacticGoods tacticgoods)
        {
            // Unlike DataItem.AddChild, a repeated ID replaces the stored item, so the last Add
            // wins.
            lock (objLock)
            {
                if (m_htTacticGoods.ContainsKey(tacticgoods.ID))
                {
                    m_htTacticGoods[tacticgoods.ID] = tacticgoods;
                    return;
                }

                m_htTacticGoods.Add(tacticgoods.ID, tacticgoods);
            }
        }

        /// <summary>
        /// 是否包含指定行情
        /// </summary>
        /// <returns></returns>
        public bool Contains(int id)
        {
            // The int ID is widened to the long key type.
            lock (objLock)
            {
                return m_htTacticGoods.ContainsKey(id);
            }
        }

        /// <summary>
        /// 移除行情
        /// </summary>
        public void Remove(int id)
        {
            lock (objLock)
            {
                // Removing an ID that is not present does nothing.
                m_htTacticGoods.Remove(id);
            }
        }

        public void Clear()
        {
            lock (objLock)
            {
                m_htTacticGoods.Clear();
            }
        }

        public void ChangeGoodsDesc(int id, string code, string name, string termdesc)
        {
            lock (objLock)
            {
                // An unknown ID is ignored without error.
                if (!m_htTacticGoods.ContainsKey(id)) return;

                // The stored object is changed in place, so lists returned earlier by
                // ReadGoodsList see the new code, name and description. IsShow and LayerCode are
                // left unchanged.
                var tmeGoods = m_htTacticGoods[id];
                tmeGoods.Code = code;
                tmeGoods.Name = name;
                tmeGoods.TermDesc = termdesc;
            }
        }

        public int Count
        {
            get
            {
                lock (objLock)
                {
                    return m_htTacticGoods.Count;
                }
            }
        }

        /// <summary>
        /// 读取行情列表
        /// </summary>
        public List<CTacticGoods> ReadGoodsList()
        {
            lock (objLock)
            {
                // Items are sorted by ID, then numbered by position. With IDs 7, 3 and 12, item 3
                // gets Data0, item 7 gets Data1 and item 12 gets Data2. These codes are written
                // into the shared items, so after a Remove the next call shifts the codes of later
                // items.
                var resGooodsList = m_htTacticGoods.Values.ToList().OrderBy(c => c.ID).ToList();
                int nLayerIndex = 0;
                foreach (var goods in resGooodsList)
                {
                    goods.LayerCode = string.Format("Data{0}", nLayerIndex++);
                }
                return resGooodsList;
            }
        }

        /// <summary>
        /// An unknown ID reports false.
        /// </summary>
        public bool IsShow(long goodsid)
        {
            lock (objLock)
            {
                if (!m_htTacticGoods.ContainsKey(goodsid))
                {
                    return false;
                }
                return m_htTacticGoods[goodsid].IsShow;
            }
        }

        /// <summary>
        /// Each read builds a new snapshot of IsShow values, so later toggles do not appear in a
        /// map already returned. Keys come from each item's current ID, and resDic.Add throws if
        /// two stored items report the same ID.
        /// </summary>
        public Dictionary<long, bool> LayerShowDic
        {
            get
            {
                Dictionary<long, bool> resDic = new Dictionary<long, bool>();
                lock (objLock)
                {
                    foreach (var s in m_htTacticGoods.Values)
                    {
                        resDic.Add(s.ID, s.IsShow);
                    }
                }
                return resDic;
            }
        }
    }
}
