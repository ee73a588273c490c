/*
 * Public enum of save kinds with explicit values zero to two, so stored numbers stay stable.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using BriviVik.Modules.Services;
using BriviVik.Modules.Model;

namespace BelriVia.Core.View.SubItems
{
    public enum SaveOperation
    {
        Forbidden = 0, // 不保存
        OverrideNew = 1, // 另存为
        BrandNew = 2 // 首次保存
    }
}
