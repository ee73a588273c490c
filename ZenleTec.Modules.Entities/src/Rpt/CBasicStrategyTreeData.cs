/*
 * Top-level tree node of the basic strategy table. It is itself a dated row built with no parent,
 * and it adds a bindable name, plate and sequence number. Its other-date rows go in an observable
 * Childs collection that starts empty.
 */
using DevExpress.Mvvm;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace ZenleTec.Modules.Entities.Rpt
{
    /// <summary>
    /// 基本策略表树结构点样例数据
    /// </summary>
    public class CBasicStrategyTreeData : CBasicStrategyData
    {
        public CBasicStrategyTreeData(string code, string name, long lTime, long publishTime,List<CBasicKeyValueData> lsKeyValues, bool bSlice):base(lTime,publishTime,lsKeyValues,null,bSlice)
        {
            // The code argument goes into strName and the name argument into strPlate.
            strName = code;
            strPlate = name;
            Childs = new ObservableCollection<CBasicStrategyData>();
        }

        /// <summary>
        /// 序列号
        /// </summary>
        public int Seq { get => GetProperty(() => Seq); set => SetProperty(() => Seq, value); }

        /// <summary>
        /// 基本策略名称
        /// </summary>
        public string strName
        {
            get => GetProperty(() => strName);
            set => SetProperty(() => strName, value);
        }
        /// <summary>
        /// 所属板块
        /// </summary>
        public string strPlate
        {
            get => GetProperty(() => strPlate);
            set => SetProperty(() => strPlate, value);
        }

        /// <summary>
        /// 子数据列表
        /// </summary>
        public ObservableCollection<CBasicStrategyData> Childs { get;  set; }

    }
}
