/*
 * Backs the dialog for editing custom quote boards, which are first-level groups holding
 * second-level items, each item with a list of contract codes. InitLoadData copies the shared
 * SysGlobals.CustomQuoteList into CustomQuoteGroupList, and selection then cascades: choosing a
 * group fills CustomQuoteItemList and selects its first item, and choosing an item fills
 * CustomQuoteCpItemList with that item's contracts. Commands edit these copies in place and set
 * isChanged for contract and item edits. OKCmdExecute writes the groups back to SysGlobals and
 * saves through CustomQuoteHelper. CancelCmdExecute offers that same save only when isChanged is
 * set.
 */
using DevExpress.Mvvm;
using System;
using BriviVik.Common.Interface;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common.CustomQuote;
using BriviVik.Common;
using BriviVik.Modules.Common.ViewModel.Common;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Common.ViewModels
{
	public class CustomQuotesViewModel : ViewModelCore
	{
		#region Private Fields
		/// <summary>
		/// Assigned once in the constructor; it supplies the input, confirm and add dialogs, moves
		/// the selection after reorders and deletes, and returns the multi-selected contracts.
		/// </summary>
		private readonly ICustomQuotes view = null;
		/// <summary>
		/// Set by contract adds, deletes and clears and by item deletes; only CancelCmdExecute
		/// reads it, to decide whether to ask about saving.
		/// </summary>
		private bool isChanged;
		#endregion

		#region 属性
		#region 一级板块列表 CustomQuoteGroupList
		private BindingList<CustomQuoteGroup> customQuoteGroupList;
		public BindingList<CustomQuoteGroup> CustomQuoteGroupList
		{
			// Created on first read, so bindings and the load methods never see a null list.
			get { return customQuoteGroupList ?? (customQuoteGroupList = new BindingList<CustomQuoteGroup>()); }
			set
			{
				customQuoteGroupList = value;
				RaisePropertyChanged("CustomQuoteGroupList");
			}
		}
		#endregion

		#region 二级板块列表 CustomQuoteItemList
		private BindingList<CustomQuoteItem> customQuoteItemList;
		public BindingList<CustomQuoteItem> CustomQuoteItemList
		{
			get { return customQuoteItemList ?? (customQuoteItemList = new BindingList<CustomQuoteItem>()); }
			set
			{
				customQuoteItemList = value;
				RaisePropertyChanged("CustomQuoteItemList");
			}
		}
		#endregion

		#region 当前板块合约信息 CustomQuoteCpItemList
		private BindingList<ContractPropertyEntity> customQuoteCpItemList;
		public BindingList<ContractPropertyEntity> CustomQuoteCpItemList
		{
			get { return customQuoteCpItemList ?? (customQuoteCpItemList = new BindingList<ContractPropertyEntity>()); }
			set
			{
				customQuoteCpItemList = value;
				RaisePropertyChanged("CustomQuoteCpItemList");
			}
		}
		#endregion

		private CustomQuoteGroup selectedCustomQuoteGroup;
		public CustomQuoteGroup SelectedCustomQuoteGroup
		{
			get
			{
				return selectedCustomQuoteGroup;
			}
			set
			{
				// The items are reloaded before the change is raised, and LoadCustomQuoteItems
				// then sets SelectedCustomQuoteItem, so one group change refreshes all three
				// lists.
				selectedCustomQuoteGroup = value;
				LoadCustomQuoteItems();
				RaisePropertyChanged("SelectedCustomQuoteGroup");
			}
		}

		/// <summary>
		/// 当前选中的二级板块
		/// </summary>
		private CustomQuoteItem selectedCustomQuoteItem;
		public CustomQuoteItem SelectedCustomQuoteItem
		{
			get
			{
				return selectedCustomQuoteItem;
			}
			set
			{
				// Reloading the contracts here keeps CustomQuoteCpItemList in step with whichever
				// item is selected.
				selectedCustomQuoteItem = value;
				ReloadCustomQuoteCpes();
				RaisePropertyChanged("SelectedCustomQuoteItem");
			}
		}

		/// <summary>
		/// 当前选中的合约信息
		/// </summary>
		private ContractPropertyEntity selectedCode;
		public ContractPropertyEntity SelectedCode
		{
			get
			{
				return selectedCode;
			}
			set
			{
				selectedCode = value;
				RaisePropertyChanged("SelectedCode");
				if (mulCpItems == null)
				{
					mulCpItems = new List<ContractPropertyEntity> {selectedCode};
				}
			}
		}

		private System.Collections.IList mulCpItems;
		/// <summary>
		/// Reads the view's current multi-selection on every access instead of returning the
		/// backing field.
		/// </summary>
		public System.Collections.IList MulCpItems
		{
			get
			{
                return view.GetSelectedCp();
			}
		}

		private bool isSetting;
		public bool IsSetting
		{
			get { return isSetting; }
			set
			{
				isSetting = value;
				RaisePropertyChanged("IsSetting");
			}
		}

		/// <summary>
		/// Both a first-position group (index 0) and a group not found in the list (index -1) give
		/// false.
		/// </summary>
		public bool IsCanMoveUpGroup
		{
			get
			{
				if (SelectedCustomQuoteGroup == null)
					return false;

				if (CustomQuoteGroupList.IndexOf(SelectedCustomQuoteGroup) < 1)
					return false;

				return true;
			}
		}

		/// <summary>
		/// With three groups, index 2 is not below Count - 1 = 2, so the last group cannot move
		/// down.
		/// </summary>
		public bool IsCanMoveDownGroup
		{
			get
			{

				if (SelectedCustomQuoteGroup == null)
					return false;
				int iIndex = CustomQuoteGroupList.IndexOf(SelectedCustomQuoteGroup);
				if (iIndex < 0 || iIndex >= CustomQuoteGroupList.Count - 1)
					return false;
				return true;
			}
		}

		/// <summary>
		/// Same rule as IsCanMoveUpGroup, applied to the second-level items of the selected group.
		/// </summary>
		public bool IsCanMoveUpList
		{
			get
			{
				if (SelectedCustomQuoteItem == null)
					return false;

				if (CustomQuoteItemList.IndexOf(SelectedCustomQuoteItem) < 1)
					return false;

				return true;
			}
		}

		public bool IsCanMoveDownList
		{
			get
			{

				if (SelectedCustomQuoteItem == null)
					return false;
                int iIndex = CustomQuoteItemList.IndexOf(SelectedCustomQuoteItem);
				if (iIndex < 0 || iIndex >= CustomQuoteItemList.Count - 1)
					return false;
				return true;
			}
		}
		#endregion 属性

		#region Constructor CustomQuotesViewModel
		/// <summary>
		/// Loading here means the lists and selections are already filled when the view binds to
		/// them.
		/// </summary>
		public CustomQuotesViewModel(ICustomQuotes view)
		{
			this.view = view;
			InitLoadData();
		}
		#endregion Constructor

		#region Public Methods
		public override void Cleanup()
		{
			base.Cleanup();
		}

		#region 加载自定义行情
		public void InitLoadData()
		{
			// The shared store is reloaded before its groups are copied into the dialog.
			CustomQuoteHelper.LoadCustomQuote(false);
            LoadCustomQuoteGroups();
		}

		private void LoadCustomQuoteGroups()
		{
			// Events are paused so the adds do not each notify the grid; they must be turned back
			// on before ResetBindings, or its single reset notice would be suppressed too.
			CustomQuoteGroupList.RaiseListChangedEvents = false;
			CustomQuoteGroupList.Clear();
			foreach (CustomQuoteGroup cq in SysGlobals.CustomQuoteList)
			{
				// The dialog works on clones, and the shared list is only replaced in
				// SaveCustomQuotes.
				CustomQuoteGroupList.Add(cq.Clone() as CustomQuoteGroup);
			}
			CustomQuoteGroupList.RaiseListChangedEvents = true;
			CustomQuoteGroupList.ResetBindings();
			// An empty list gives null, which in turn clears the item and contract lists through
			// the setters.
			SelectedCustomQuoteGroup = CustomQuoteGroupList.FirstOrDefault();
		}

		private void LoadCustomQuoteItems()
		{
			CustomQuoteItemList.RaiseListChangedEvents = false;
			CustomQuoteItemList.Clear();
			if (SelectedCustomQuoteGroup != null)
			{
				foreach (CustomQuoteItem cqi in SelectedCustomQuoteGroup.CustomQuoteItems)
				{
					// Items are the group's own objects, not copies, so CodeList and Title edits
					// on SelectedCustomQuoteItem land in the selected group directly; reorders of
					// this list must be copied back, as the move methods do.
					CustomQuoteItemList.Add(cqi);
				}
			}
			CustomQuoteItemList.RaiseListChangedEvents = true;
			CustomQuoteItemList.ResetBindings();
			SelectedCustomQuoteItem = CustomQuoteItemList.FirstOrDefault();
		}
        #endregion 加载自定义行情

		#region 加载自定义行情合约
		/// <summary>
		/// 重新加载自定义行情合约
		/// </summary>
		private void ReloadCustomQuoteCpes()
		{
			CustomQuoteCpItemList.RaiseListChangedEvents = false;
			CustomQuoteCpItemList.Clear();
            // A missing item or CodeList leaves the contract list empty rather than failing.
            if (SelectedCustomQuoteItem != null && SelectedCustomQuoteItem.CodeList != null)
			{
				foreach (ContractPropertyEntity cpe in QuotesTypeDatas.GetContractPropertyEntityList(SelectedCustomQuoteItem.CodeList))
				{
					CustomQuoteCpItemList.Add(cpe);
				}
			}
			CustomQuoteCpItemList.RaiseListChangedEvents = true;
			CustomQuoteCpItemList.ResetBindings();
		}
		#endregion 加载自定义行情合约

		#region 保存自定义行情
		/// <summary>
		/// 保存自定义行情
		/// </summary>
		private void SaveCustomQuotes()
		{
			// A new collection is built in the current display order, so reorders, renames, adds
			// and deletes of groups all persist.
			CustomQuoteCollection cqc = new CustomQuoteCollection();
			foreach (CustomQuoteGroup cq in CustomQuoteGroupList)
			{
				cqc.Add(cq);
			}
			SysGlobals.CustomQuoteList = cqc;
			CustomQuoteHelper.ForceSaveCustomQuote();
			// If nothing remains after saving, the dialog is reloaded from the store so its lists
			// match what the helper now holds.
			if (SysGlobals.CustomQuoteList.Count == 0)
			{
				InitLoadData();
			}
			CustomQuoteHelper.RefreshCustomQuote();
		}
		#endregion

		#region 插入的方法 InsertGoods
		/// <summary>
		/// 插入的方法
		/// </summary>
		/// <param name="codeIDs"></param>
		public void InsertGoods(List<NativeCodeID> codeIDs)
		{
			// Null input is ignored; an empty list is handled inside AddCodeIDList.
			if (codeIDs == null)
			{
				return;
			}

			AddCodeIDList(codeIDs);
		}
		#endregion

		#region AddCodeIDList
		public void AddCodeIDList(List<NativeCodeID> codeList)
		{
			if (codeList == null || codeList.Count == 0)
			{
				return;
			}

            if (SelectedCustomQuoteItem == null)
			{
				ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, "请先选取二级板块");
				return;
			}

			// Codes already present (by Equals) are skipped, including repeats within codeList
			// itself: with CodeList [A, B] and input [B, C, C], only one C is appended.
			foreach (NativeCodeID codeId in codeList)
			{
				IEnumerable<NativeCodeID> temp =
					SelectedCustomQuoteItem.CodeList.Where(it => it.Equals(codeId));
				if (temp == null || temp.Count() <= 0)
				{
					SelectedCustomQuoteItem.CodeList.Add(codeId);
					isChanged = true;
				}
			}
			// Runs even when nothing was added, so the contract grid is always rebuilt after a
			// call.
			ReloadCustomQuoteCpes();
		}
		#endregion

		#region 自定义一级板块
		/// <summary>
		/// 自定义一级板块
		/// </summary>
		public string GetNewCustomGroupName()
		{
			// Tries baseName1, baseName2 and so on and returns the first unused one; with
			// baseName1 and baseName2 taken it returns baseName3, and the bare base name is never
			// returned.
			string baseName = BriviVik.Common.Resource.QuotesTypeCustom;
			string newGroupName = baseName;
            List<CustomQuoteGroup> lst = CustomQuoteGroupList.ToList();

			// If every number up to 32766 is taken, the loop ends and the last candidate,
			// baseName32766, is returned.
			for (int i = 1; i < short.MaxValue; i++)
			{
				newGroupName = $"{baseName}{i}";
				if (lst.Find(it => it.Name == newGroupName) == null)
				{
					break;
				}
			}

			return newGroupName;
		}

		public void AddCustomQuoteGroupCmdExecute()
		{
			string groupName = GetNewCustomGroupName();
            // When view is null the comparison is null against OK, which is false, so no group is
            // added.
            if (view?.ShowInputText("添加一级板块", "板块名称", ref groupName) == DialogResult.OK)
			{
				if (!CheckGroupName(groupName))
				{
					return;
				}

				// The new group is appended at the end and is not selected automatically.
				CustomQuoteGroupList.Add(new CustomQuoteGroup(groupName));
                if (SysGlobals.CustomQuoteList == null)
                {
                    SysGlobals.CustomQuoteList = new CustomQuoteCollection();
                }
			}
		}

		#endregion

		#region 修改自定义板块
		public void ModifyCustomGroupCmdExecute()
		{
            if (view == null || SelectedCustomQuoteGroup == null)
				return;

			string groupName = SelectedCustomQuoteGroup.Name;
            if (view.ShowInputText("修改一级板块", "板块名称", ref groupName) == DialogResult.OK)
			{
				if (!CheckGroupName(groupName))
				{
					return;
				}
				SelectedCustomQuoteGroup.Name = groupName;
			}
		}

		/// <summary>
		/// Uses exact, case-sensitive string equality against every group, shows an error and stops
		/// on the first match.
		/// </summary>
		private bool CheckGroupName(string groupName)
		{
			foreach (CustomQuoteGroup group in CustomQuoteGroupList)
			{
				if (group.Name == groupName)
				{
					ClientMessage.ShowMessage(BriviVik.Common.Resources.Error, ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Error, $"已经存在一级板块名称“{groupName}”。");
					return false;
				}
			}
			return true;
		}
		#endregion

		#region 删除一级板块
		public void DelCustomGroupCmdExecute()
		{
			if (SelectedCustomQuoteGroup == null)
			{
				return;
			}

			if (MessageBox.Show($"您确定要删除[{SelectedCustomQuoteGroup.Name}]板块吗？", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
			{
				return;
			}

			// The index is taken before removal, so the view reselects that position, which now
			// holds the group that followed.
			int selectIndex = CustomQuoteGroupList.IndexOf(SelectedCustomQuoteGroup);
			CustomQuoteGroupList.Remove(SelectedCustomQuoteGroup);
			view?.SelectQuoteGroup(selectIndex);
		}
		#endregion

		#region 一级板块上下移动逻辑
		public void MoveUpGroupCmdExecute()
		{
			if (SelectedCustomQuoteGroup == null)
				return;
			CustomQuoteGroup group = SelectedCustomQuoteGroup;
			int iIndex = CustomQuoteGroupList.IndexOf(SelectedCustomQuoteGroup);
			if (iIndex < 1)
				return;

			// Removing and reinserting one place earlier swaps the group with its neighbour: index
			// 2 becomes index 1.
			CustomQuoteGroupList.RemoveAt(iIndex);
			CustomQuoteGroupList.Insert(iIndex - 1, group);
            view?.SelectQuoteGroup(iIndex - 1);
		}

		public void MoveDownGroupCmdExecute()
		{
			if (SelectedCustomQuoteGroup == null)
				return;
			CustomQuoteGroup group = SelectedCustomQuoteGroup;
			int iIndex = CustomQuoteGroupList.IndexOf(SelectedCustomQuoteGroup);
			if (iIndex < 0 || iIndex >= CustomQuoteGroupList.Count - 1)
				return;

			// For a group at index 0 in a list of three, it moves to index 1 and the view selects
			// index 1.
			CustomQuoteGroupList.RemoveAt(iIndex);
			CustomQuoteGroupList.Insert(iIndex + 1, group);
            view?.SelectQuoteGroup(iIndex + 1);
		}

		public void MoveUpListCmdExecute()
		{
			if (SelectedCustomQuoteGroup == null || SelectedCustomQuoteItem == null)
				return;
            CustomQuoteItem group = SelectedCustomQuoteItem;
            int iIndex = CustomQuoteItemList.IndexOf(SelectedCustomQuoteItem);
			if (iIndex < 1)
				return;

            // Only the display list is reordered by these two calls; the group's own collection is
            // rebuilt from it just below.
            CustomQuoteItemList.RemoveAt(iIndex);
            CustomQuoteItemList.Insert(iIndex - 1, group);
            // 移动之后需要同步数据
            this.SelectedCustomQuoteGroup.CustomQuoteItems.Clear();
            this.SelectedCustomQuoteGroup.CustomQuoteItems.AddRange(this.CustomQuoteItemList);

            view?.SelectQuoteItem(iIndex - 1);
		}

		public void MoveDownListCmdExecute()
		{
			if (SelectedCustomQuoteGroup == null || SelectedCustomQuoteItem == null)
				return;
            CustomQuoteItem group = SelectedCustomQuoteItem;
            int iIndex = CustomQuoteItemList.IndexOf(SelectedCustomQuoteItem);
			if (iIndex < 0 || iIndex >= CustomQuoteItemList.Count - 1)
				return;

            CustomQuoteItemList.RemoveAt(iIndex);
            CustomQuoteItemList.Insert(iIndex + 1, group);
            // 移动之后需要同步数据
            this.SelectedCustomQuoteGroup.CustomQuoteItems.Clear();
            this.SelectedCustomQuoteGroup.CustomQuoteItems.AddRange(this.CustomQuoteItemList);
            view?.SelectQuoteItem(iIndex + 1);
		}
		#endregion

		#region 操作 showCustomQuote
		public void ShowCustomQuotesCmdExecute(CustomQuoteItem cqi)
		{
			if (SelectedCustomQuoteGroup == null)
			{
				return;
			}

			string title = "添加二级板块";
			// The group's item collection is handed to the dialog, and the list is reloaded only
			// on OK.
			if (view?.ShowAddCustomQuotes(cqi, SelectedCustomQuoteGroup.Name,
                SelectedCustomQuoteGroup.CustomQuoteItems, title)
				== DialogResult.OK)
			{
				LoadCustomQuoteItems();
				// Selects the group's last item after the reload.
				SelectedCustomQuoteItem = SelectedCustomQuoteGroup.CustomQuoteItems.LastOrDefault();
			}
		}

		#endregion 操作 showCustomQuote

		#region 删除自定义行情DelCustomQuoteItemCmdExecute()
		public void DelCustomQuoteItemCmdExecute()
		{
			int selectIndex = -1;
            if (SelectedCustomQuoteItem != null)
			{
				// The default custom quote item can never be deleted.
				if (SelectedCustomQuoteItem.ID == QuotesTypeHelper.DefaultCustomQuoteID)
				{
					ClientMessage.ShowMessage("提示", ENotifyMsgType.G_MSG_MESSAGE_BOX, ENotifyMsgLevel.Warning, $"自定义行情删除失败:{"不能删除默认自定义行情"}!");
					return;
				}

				// selectIndex stays -1 when no item is selected, and that -1 is still passed to
				// the view at the end.
				selectIndex = CustomQuoteItemList.IndexOf(SelectedCustomQuoteItem);
                IEnumerable<CustomQuoteItem> its =
					CustomQuoteItemList.Where(cqi => cqi.ID == SelectedCustomQuoteItem.ID);

				if (its != null && its.Count() > 0)
				{
					if (MessageBox.Show($"您确定要删除[{SelectedCustomQuoteItem.Title}]板块吗？", BriviVik.Common.Resources.Confirm, MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
					{
						return;
					}

					CustomQuoteItem item = its.FirstOrDefault();
					this.CustomQuoteItemList.Remove(item);
                    // The item is removed from both the display list and the group, so the
                    // deletion survives the next reload.
                    this.SelectedCustomQuoteGroup.CustomQuoteItems.Remove(item);
                    isChanged = true;
				}
			}
			view?.SelectQuoteItem(selectIndex);
		}
		#endregion 删除自定义行情DelCustomQuoteItemCmdExecute()

		#region 修改自定义行情
		public void UpdateCustomQuoteItemCmdExecute()
		{
            if (this.SelectedCustomQuoteItem == null)
			{
				return;
			}

			// Edits a clone so that cancelling the dialog leaves the item untouched; only Title is
			// copied back on OK.
			CustomQuoteItem cqItem = this.SelectedCustomQuoteItem.Clone() as CustomQuoteItem;
			string title = "修改二级板块";
			if (view?.ShowAddCustomQuotes(cqItem, this.SelectedCustomQuoteGroup.Name,
                this.CustomQuoteItemList, title) == DialogResult.OK)
			{
				this.SelectedCustomQuoteItem.Title = cqItem.Title;
				// This path saves at once through the helper instead of waiting for OK; isChanged
				// is left as it was so earlier unsaved edits still reach CancelCmdExecute.
				CustomQuoteHelper.SaveCustomQuote(true);
				CustomQuoteHelper.RefreshCustomQuote(this.SelectedCustomQuoteItem);
			}
		}
		#endregion 修改自定义行情

		#region 导出自定义行情
		public void ExportCustomQuotesCmdExecute()
		{
			ShowExportCustomQuotesDlg();
		}

		private void ShowExportCustomQuotesDlg()
		{
			ExportCustQuote ucExportCustomQuote = new ExportCustQuote();
			var vm = ucExportCustomQuote.ViewModel;
			// The dialog size is taken from the export control itself.
			FormOptions ucOptions = new FormOptions("导出自定义板块", ucExportCustomQuote.Size, true);
			ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucExportCustomQuote, ucOptions);
		}
		#endregion 导出自定义行情

		#region 导入自定义行情
		private void ShowImportCustomQuotesDlg()
		{
			// An empty result, such as a cancelled file dialog, stops the import before any
			// control is created.
			string temp = ClientHelper.GetFileDialogFileName("", "qst", "自定义板块文件|*.qst;*.qst|自定义板块文件|*.xml;*.XML", ExportType.Import, "导入自定义板块", true);
			if (string.IsNullOrEmpty(temp))
			{
				return;
			}

			ImportCustQuoteUC ucImportCustomQuote = new ImportCustQuoteUC();
			ucImportCustomQuote.FileName = temp;
			FormOptions ucOptions = new FormOptions("导入自定义板块", ucImportCustomQuote.Size, true)
			{
				ShowMaximizeBox = true,
				NoResize = false
			};
			ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucImportCustomQuote, ucOptions);
			ucImportCustomQuote.CloseDocument();
			// When the import reports Finished, the store is saved, the dialog is reloaded from it
			// and views are refreshed; the reload rebuilds all three lists, so unsaved edits in
			// this dialog are replaced.
			if (ucImportCustomQuote.ViewModel.Finished)
			{
				CustomQuoteHelper.ForceSaveCustomQuote();
				InitLoadData();
				CustomQuoteHelper.RefreshCustomQuote();
			}
		}

		public void ImportCustomQuotesCmdExecute()
		{
			ShowImportCustomQuotesDlg();
		}
		#endregion 导入自定义行情

		#region 删除合约板块
		public void DelQuoteContractCmdExecute()
		{
			// MulCpItems comes from the view, so this deletes whatever contracts are
			// multi-selected in the grid.
			if (MulCpItems == null || SelectedCustomQuoteItem == null)
			{
				return;
			}

			int cnt = 0;
			foreach (ContractPropertyEntity cpe in MulCpItems)
			{
				if (cpe == null)
				{
					continue;
				}

				// Contracts are matched to codes by CodeID, and only the first matching code is
				// removed for each selected contract.
				IEnumerable<NativeCodeID> codeids =
					this.SelectedCustomQuoteItem.CodeList.Where(
						codeId => codeId.Equals(cpe.CodeID));

				if (codeids != null && codeids.Count() > 0)
				{
					this.SelectedCustomQuoteItem.CodeList.Remove(codeids.FirstOrDefault());
					cnt++;
				}
			}

			// The flag is combined with earlier edits, so a delete that matches nothing keeps them.
			isChanged |= cnt > 0;
			this.ReloadCustomQuoteCpes();
		}
		#endregion 删除合约板块

		#region 清空所有合约
		public void ClearQuoteContractCmdExecute()
		{
			if (SelectedCustomQuoteItem != null)
			{
				// isChanged is set even when the list was already empty.
				this.SelectedCustomQuoteItem.CodeList.Clear();
				this.ReloadCustomQuoteCpes();
				isChanged = true;
			}
		}
		#endregion 清空所有合约

		#region 保存 保存并关闭
		private void SaveCustomQuotesAndCloseWindow(bool isCloseWindow)
		{
			SaveCustomQuotes();
			// Only a true argument hides the view, and it passes false to HideCustomQuotes.
			if (isCloseWindow)
			{
                view?.HideCustomQuotes(false);
			}
		}

		public void OKCmdExecute()
		{
			SaveCustomQuotesAndCloseWindow(true);
		}

		/// <summary>
		/// The save prompt appears only when isChanged is set; a null result, from a missing view
		/// or an undecided dialog, counts as not saving.
		/// </summary>
		public void CancelCmdExecute()
		{
			if (isChanged)
			{
				bool? ret = view?.ShowConfirmDialog("您已经修改了自定义行情设置，是否需要保存当前修改？");
				if (ret.HasValue && ret.Value)
				{
					SaveCustomQuotesAndCloseWindow(true);
				}
			}

            // Runs whether or not a save happened, so after a save the view is hidden twice, first
            // with false and then with true.
            view?.HideCustomQuotes(true);
		}
		#endregion 保存 保存并关闭
		#endregion Public Methods
	}
}
