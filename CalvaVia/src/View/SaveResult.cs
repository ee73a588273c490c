/*
 * Declares SaveResult, an enum of five members with explicit values 0 to 4, so integers stored or
 * cast from it keep their meaning if members are reordered.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using BriviVik.Modules.Common.Forms;
using BriviVik.Modules.Common.ViewModel;
using BriviVik.Modules.Services;
using CyvaNix.Common;
using BriviVik.Modules.Services.Futures;
using torsafen;
using BriviVik.Modules.Common;
using DalnoTia.Modules.Quote.ViewModel;
using DevExpress.XtraEditors.Controls;
using BriviVik.Common;

namespace CalvaVia.View
{
    public enum SaveResult
    {
        Yes = 0,
        AllYes = 1,
        No = 2,
        AllNo = 3,
        Cancel = 4,
    }
}
