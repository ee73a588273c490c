/*
 * Declares the contract for hosted module controls: title and module item, zoom and maximize
 * requests, a page code, and a bool? confirm dialog. It also declares the fixed IDs that
 * GetUserControl accepts.
 */
using DevExpress.XtraBars.Docking;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraNavBar;
using System;
using System.Windows.Forms;

using BriviVik.Modules.Model;

namespace BriviVik.Common.Interface
{
	/// <summary>
	/// Values are set explicitly, so their numbers stay fixed even if members are reordered.
	/// </summary>
	public enum ModuleUserControlID
    {
		/// <summary>
		/// 自定义指数报价
		/// </summary>
		CustomIndexCodeUC =0,
		/// <summary>
		/// 合约持仓列表
		/// </summary>
		CodeTypePositionListUc = 1,
		OrderTradeList = 2,
		/// <summary>
		/// 已废弃
		/// </summary>
		AccountManageTypeOne = 3,
		/// <summary>
		/// 已废弃
		/// </summary>
		AccountManageTypeOneStock = 4,
	}
	public interface IUserControl
    {
		ModuleItem ModuleItemInfo { get; set; }
		string Title { get; set; }
		void ZoomWindow(bool isFull = false);
		int GetPageCode();
		void MaximizeOrRestore(IUserControl uc);
		bool? ShowConfirmDialog(String confirmMsg);
	}
}
