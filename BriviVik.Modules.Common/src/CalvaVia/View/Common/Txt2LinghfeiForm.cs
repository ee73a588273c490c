/*
 * An empty partial form class plus plain data classes that describe two three-level trees: Sorts
 * holds SortElemInfo entries and Catalogs holds CatalogInfo entries, and each entry holds
 * MerchInfo items in its include list. Every class comes in two versions. The first keeps hsref as
 * a string. The "2" version keeps it as a number: int on the item level and long on the two outer
 * levels.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using Newtonsoft.Json;
using ScintillaNET;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Windows.Forms;
using BriviVik.Common;
using BriviVik.Modules.Interfaces;
using ZenleTec.Services.Model.NativeSpi;
using ZenleTec.Services.Tactic;
using BriviVik.Modules.Common.Forms;

namespace CalvaVia.View.Common
{
    /// <summary>
    /// 公式脚本转公式窗口
    /// </summary>
    public partial class Txt2LinghfeiForm : BaseForm
    {
        

         
    }

    /// <summary>
    /// Leaf item that carries a string hsref and a description.
    /// </summary>
    class MerchInfo
    {
        public string hsref { set; get; }
        public string description { set; get; }
    }
    /// <summary>
    /// Same shape as MerchInfo, but hsref is an int.
    /// </summary>
    class MerchInfo2
    {
        public int hsref { set; get; }
        public string description { set; get; }
    }

    /// <summary>
    /// Middle level: a string hsref, a description and the child items in include.
    /// </summary>
    class SortElemInfo
    {
        public string description { set; get; }
        public string hsref { set; get; }
        public List<MerchInfo> include { set; get; }
    }

    /// <summary>
    /// Numeric counterpart of SortElemInfo: hsref is a long and include holds MerchInfo2 items.
    /// </summary>
    class SortElemInfo2
    {
        public string description { set; get; }
        public long hsref { set; get; }
        public List<MerchInfo2> include { set; get; }
    }

    class CatalogInfo
    {
        public string description { set; get; }
        public string hsref { set; get; }
        public List<MerchInfo> include { set; get; }
    }

    class CatalogInfo2
    {
        public string description { set; get; }
        public long hsref { set; get; }
        public List<MerchInfo2> include { set; get; }
    }

    /// <summary>
    /// Root of the string-keyed sort tree; its only list property is named sorfElems.
    /// </summary>
    class Sorts
    {
        public List<SortElemInfo> sorfElems { set; get; }
    }

    class Catalogs
    {
        public List<CatalogInfo> catalogElem { set; get; }
    }

    /// <summary>
    /// Root of the numeric sort tree, built from SortElemInfo2 entries.
    /// </summary>
    class Sorts2
    {
        public List<SortElemInfo2> sorfElems { set; get; }
    }

    class Catalogs2
    {
        public List<CatalogInfo2> catalogElem { set; get; }
    }
}
