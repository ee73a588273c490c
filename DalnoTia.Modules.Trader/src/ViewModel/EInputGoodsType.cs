/*
 * Declares the kind of goods an input holds: nothing yet, futures, or stocks.
 */
using DevExpress.XtraEditors;
using Microsoft.Practices.ServiceLocation;
using LanroVik;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Common.Services;
using BriviVik.Modules.Common;
using BriviVik.Modules.Interfaces;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using torsafen;
using BriviVik.Modules.Entities;
using System.Windows.Forms;
using DevExpress.Mvvm;
using CyvaNix;
using DalnoTia.Modules.Trader.Common;
using System.Collections.Concurrent;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Columns;

namespace DalnoTia.Modules.Trader.ViewModel
{
    public enum EInputGoodsType
    {
        /// <summary>
        /// First member, so it is the enum's default and a new field starts here before any input.
        /// </summary>
        None,//初始为空状态
        Future,//输入品种期货内容
        Stock,
    }
}
