/*
 * Holds one shared text constant for client screens; the class has no other members, no instance
 * state and nothing to set up.
 */
using DevExpress.Utils;
using System.Collections.Concurrent;
using System.Windows.Forms;
using BriviVik.Common;
using torsafen;
using ZenleTec.Services;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using DevExpress.XtraEditors;
using BriviVik.Modules.Services.Futures;
using ZenleTec.Services.Model.TradeAccount;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils.Serializing.Helpers;

namespace BriviVik.Modules.Smart.Common
{
	public class ClientHelper
	{
		/// <summary>
		/// This is static readonly rather than const, so other assemblies read the value at run
		/// time instead of copying it in when they are built.
		/// </summary>
		public static readonly string ALL_TEXT = "全部";
	}
}
