/*
 * Backs an editable list of goods settings. Reset copies an incoming list into GoodsItems, fills
 * in missing names and numbers each entry as DataN. The commands then add goods (insert dialog,
 * contract tree, custom quotes or CSV import), delete, reorder and export them, and every edit
 * sets GoodsChanged, which stays true until the next Reset. Selection lives in CurrentIndex, which
 * resolves CurrentGoods and recomputes the move and delete flags, while the view moves selection
 * and supplies selected or visible rows through the Action and Func hooks. Items whose Source is
 * Formular are kept after all other goods, and the isSetting flag stops the AllSelect header and
 * the per-item IsDisplay flags from feeding back into each other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Mvvm;
using Microsoft.Practices.ServiceLocation;
using BriviVik.Common;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common.View.Common;
using ZenleTec.Modules.Entities.Insert;
using ZenleTec.Modules.Entities.TradeUnit;
using ZenleTec.Modules.Interfaces;
using ZenleTec.Modules.Interfaces.Insert;
using ZenleTec.Modules.Interfaces.Tactic;
using ZenleTec.Modules.Interfaces.TradeUnit;
using ZenleTec.Services.GoodsProperty;
using ZenleTec.Services.Model.GoodsProperty;
using CyvaNix.Common;

namespace BriviVik.Modules.KChart.Views
{
	/// <summary>
	/// MEF export with NonShared creation, so each import gets its own view model with its own list
	/// and selection state.
	/// </summary>
	[Export(typeof(GoodsSettingListViewModel))]
	[PartCreationPolicy(CreationPolicy.NonShared)]
	public class GoodsSettingListViewModel : DocumentModuleViewModel
	{
		#region fields&ctor
		private IGoodsSettingService m_GoodsSettingService;
        /// <summary>
        /// Baseline list passed to Reset; CheckGoodsChanged compares GoodsItems against it by count
        /// and by IsDisplay at each position.
        /// </summary>
        private List<GoodsSettingModel> m_srcGoodsModels;
		
		
        /// <summary>
        /// Re-entrancy flag. While it is true, Checked_Executed, UnChecked_Executed and
        /// SetItemsSelectState return at once, so header and item updates do not trigger each
        /// other.
        /// </summary>
        private bool isSetting;


        /// <summary>
        /// MEF supplies the goods setting service, which AddGoodsToList uses to build default
        /// models for newly added goods.
        /// </summary>
        [ImportingConstructor]
		public GoodsSettingListViewModel(IGoodsSettingService service)
		{
			m_GoodsSettingService = service;
			GoodsItems = new ObservableCollection<GoodsSettingModel>();
			InitCommands();
            InitCheckCommands();
		}

 

        /// <summary>
        /// Replaces the list contents with new models built from lsGoodsModels and selects
        /// locateIndex. It then recomputes the select-all header and clears GoodsChanged last, so
        /// the loaded state counts as unchanged.
        /// </summary>
        public void Reset(List<GoodsSettingModel> lsGoodsModels,int locateIndex)
        {
            m_srcGoodsModels = lsGoodsModels;
            // Receives the lookup's error text. An empty value after the call means the name
            // lookup succeeded.
            string strWait = string.Empty;
            GoodsItems.Clear();

            foreach (GoodsSettingModel item in lsGoodsModels)
            {
                GoodsSettingModel newModel = new GoodsSettingModel(item);
                if (string.IsNullOrWhiteSpace(newModel.GoodsName))
                {
                    string strGoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(item.DataRangeSetting.DataRange.GoodsKey, ref strWait);
                    if (string.IsNullOrEmpty(strWait))
                    {
                        newModel.GoodsName = strGoodsName;
                    }
                    else
                    {
                        // If the name lookup reports an error, the raw Goods field of the key is
                        // shown as the name instead.
                        newModel.GoodsName = item.DataRangeSetting.DataRange.GoodsKey.Goods;
                    }
                }
                // Sequence labels follow list position. The third item added gets "Data2" because
                // Count is 2 at that point.
                newModel.GoodsSeq = string.Format("Data{0}",GoodsItems.Count);
                GoodsItems.Add(newModel);
            }
            

            // Set after the list is filled, so the CurrentIndex setter can resolve CurrentGoods
            // from the new items.
            CurrentIndex = locateIndex;

            Checked_Executed();

            GoodsChanged = false;
        }

        /// <summary>
        /// Sets GoodsChanged if the item count or any item's IsDisplay differs from the Reset
        /// baseline. Once GoodsChanged is true it stays true, and without a Reset baseline nothing
        /// is checked.
        /// </summary>
        public void CheckGoodsChanged()
        {
           if(GoodsChanged
               ||m_srcGoodsModels==null)
           {
               return;
           }
           if(m_srcGoodsModels.Count != GoodsItems.Count)
           {
               GoodsChanged = true;
               return;
           }


           int i = 0;
            foreach (GoodsSettingModel model in GoodsItems)
            {
                // The counts were checked equal above, so indexing the baseline in step with
                // GoodsItems stays in range.
                if (model.IsDisplay != m_srcGoodsModels[i++].IsDisplay)
                {
                    GoodsChanged = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Hooks supplied by the owning view. Every use below is null-checked, so the model works
        /// without them.
        /// </summary>
        public Action CurrentChangedAction { get; set; }

        public Action RefreshGoodsSelectAllAction { get; set; }

        /// <summary>
        /// Used after adds, deletes, moves and imports to move the view's selection. The view's
        /// handler is expected to feed back into CurrentIndex.
        /// </summary>
        public Action<int> SetCurrentIndexAction { get; set; }

        /// <summary>
        /// When set, Delete_Executed removes the rows this returns instead of only CurrentGoods.
        /// </summary>
        public Func<List<GoodsSettingModel>> GetSelectGoodsFunc { get; set; }

		#endregion

        #region 属性

        public ObservableCollection<GoodsSettingModel> GoodsItems { get; private set; }

        public bool GoodsChanged { get; private set; }

        public GoodsSettingModel CurrentGoods
        {
            get { return GetProperty(() => CurrentGoods); }
            // CurrentChangedAction runs on every assignment, even when the value is unchanged.
            set
            {
                SetProperty(() => CurrentGoods, value);
                CurrentChangedAction?.Invoke();
            }
        }


        public int CurrentIndex
        {
            get
            {
                return GetProperty(() => CurrentIndex);
            }
            // Resolves CurrentGoods from the index. An out-of-range value such as -1 gives null,
            // so an empty list or a cleared selection leaves no current goods.
            set
            {
                SetProperty(() => CurrentIndex, value);
                GoodsSettingModel currentGoods = null;
                if (CurrentIndex >= 0 && CurrentIndex < GoodsItems.Count)
                {
                    currentGoods = GoodsItems[CurrentIndex];
                }
                // Assigns only on a real change, so CurrentChangedAction is not raised again for
                // the same item.
                if (currentGoods != CurrentGoods)
                {
                    CurrentGoods = currentGoods;
                }
                // Recomputes EnableMoveUp, EnableMoveDown and EnableDelete for the new position.
                RefreshMoveCanExecuted();
            }
        }

        public bool EnableDelete
        {
            get
           {
                return GetProperty(() => EnableDelete);
            }
            set
            {
                SetProperty(() => EnableDelete, value);
            }
        }

        public bool EnableMoveUp
        {
            get
            {
                return GetProperty(() => EnableMoveUp);
            }
            set
            {
                SetProperty(() => EnableMoveUp, value);
            }
        }
        public bool EnableMoveDown
        {
			get
			{
				return GetProperty(() => EnableMoveDown);
			}
			set
			{
				SetProperty(() => EnableMoveDown, value);
			}
        }
        #endregion


        #region 命令

        public DelegateCommand InsertCommand { get; set; }

        public DelegateCommand<object> AddByTreeCommand { get; set; }
        public DelegateCommand<object> AddByCustomQuoteCommand { get; set; }

        public DelegateCommand DeleteCommand { get; set; }

        public DelegateCommand MoveUpCommand { get; set; }

        public DelegateCommand MoveDownCommand { get; set; }

        public DelegateCommand ImportCommand { get; set; }

        public DelegateCommand ExportCommand { get; set; }


        private void InitCommands()
        {
            InsertCommand = new DelegateCommand(Insert_Executed);
            AddByTreeCommand = new DelegateCommand<object>(AddByTree_Executed);
            AddByCustomQuoteCommand = new DelegateCommand<object>(AddByCustomQuote_Executed);
            DeleteCommand = new DelegateCommand(Delete_Executed, Delete_CanExecuted);
            MoveUpCommand = new DelegateCommand(MoveUp_Executed, MoveUp_CanExecuted);
            MoveDownCommand = new DelegateCommand(MoveDown_Executed, MoveDown_CanExecuted);
            ImportCommand = new DelegateCommand(Import_Executed);
            ExportCommand = new DelegateCommand(Export_Executed);
        }

        /// <summary>
        /// Opens the insert-goods dialog; the chosen goods arrive later through
        /// insertGoodsService_Inserted.
        /// </summary>
        private void Insert_Executed()
        {
            AddGoods();
        }

        /// <summary>
        /// Shows the custom-quote picker modally, sized by Win32Helper.ScaleX and ScaleY, then adds
        /// each selected code and selects the last row.
        /// </summary>
        private void AddByCustomQuote_Executed(object obj)
        {
            CustomQuotes ucCustom = new CustomQuotes(false);
            FormOptions options = new FormOptions("自定义行情设置")
            {
                ShowMinimizeBox = false,
                ShowMaximizeBox = false,
                ShowInTaskbar = false,
                NoResize = true,
                ShowDialog = true,
                FormSize = new System.Drawing.Size((int)(980 * Win32Helper.ScaleX), (int)(425 * Win32Helper.ScaleY)),
                StartPosition = FormStartPosition.CenterScreen,
                Owner = BriviVik.Modules.Common.ClientHelper.GetOwnerForm(obj)
            };
            ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucCustom, options);
            if (ucCustom.SelectedCodeIDs != null
                && ucCustom.SelectedCodeIDs.Count > 0)
            {
                string strTemp = string.Empty;
                string strGoodsName = string.Empty;
                foreach (torsafen.NativeCodeID codeID in ucCustom.SelectedCodeIDs)
                {

                    GoodsKey goodsKey = new GoodsKey(codeID);
                    strGoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref strTemp);
                    // Codes whose name lookup reports an error are skipped rather than added
                    // without a name.
                    if (string.IsNullOrEmpty(strTemp))
                    {
                        AddGoodsToList(goodsKey, strGoodsName, string.Empty);
                    }

                }
                SetCurrentIndexAction?.Invoke(GoodsItems.Count - 1);
            }
        }

        /// <summary>
        /// Shows the contract tree modally. Checked codes are added only when the dialog returns OK
        /// and at least one code is checked.
        /// </summary>
        private void AddByTree_Executed(object obj)
        {
            ContractTree ucTree = new ContractTree(false);
            FormOptions options = new FormOptions("商品选择")
                                    {
                                        ShowMaximizeBox = false,
                                        ShowMinimizeBox = false,
                                        ShowInTaskbar = false,
                                        NoResize = true,
                                        ShowDialog = true,
                                        PressEscKeyToClose = false,
                                        FormSize = new System.Drawing.Size((int)(400 * Win32Helper.ScaleX), (int)(480 * Win32Helper.ScaleY)),
                                        StartPosition = FormStartPosition.CenterScreen,
                                        Owner = BriviVik.Modules.Common.ClientHelper.GetOwnerForm(obj)
        };

            if (ServiceLocator.Current.GetInstance<IModuleService>().DialogUserControl(ucTree, options) == DialogResult.OK)
            {
                if (ucTree.CheckedCodeIDList != null 
                    && ucTree.CheckedCodeIDList.Count > 0)
                {
                    
                    string strTemp = string.Empty;
                    string strGoodsName = string.Empty;
                    foreach (torsafen.NativeCodeID codeID in ucTree.CheckedCodeIDList)
                    {
                        
                        GoodsKey goodsKey = new GoodsKey(codeID);
                        strGoodsName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref strTemp);
                        if (string.IsNullOrEmpty(strTemp))
                        {
                            AddGoodsToList(goodsKey, strGoodsName, string.Empty);
                        }

                    }
                    SetCurrentIndexAction?.Invoke(GoodsItems.Count - 1);
                }
            }
        }


        /// <summary>
        /// Builds a default model for the goods, sets its name, sequence and display flag, and
        /// applies an optional term description. It then places the model before the first Formular
        /// item, or at the end if there is none.
        /// </summary>
        private void AddGoodsToList(GoodsKey goods, string strName,string termDesc, bool isDisplay = true)
        {
            GoodsSettingModel model = m_GoodsSettingService.GetGoodsSettingModelFromDefault(goods, false);
            
            model.GoodsName = strName;
            model.GoodsSeq = string.Format("Data{0}", GoodsItems.Count);
            model.IsDisplay = isDisplay;

			// Term descriptions of one character or less leave the default term untouched.
			if (!string.IsNullOrEmpty(termDesc)
				&& termDesc.Length > 1)
			{
				var dataRange = model.DataRangeSetting.DataRange;
				//tick
				if (0 == string.Compare("Tick", termDesc))
				{
					dataRange.Term = ETerm.Tick;
				}
				else
				{
					// Everything but the last character is the count and the last character is the
					// unit. For example, "5分" gives NValue 5 and Term Minitus, and "1天" gives
					// NValue 1 and Term Day.
					string termStr = termDesc.Substring(0, termDesc.Length - 1);
					string timeUnitStr = termDesc.Substring(termDesc.Length - 1);
					int numberValue = 1;
					// If the count does not parse, TryParse sets numberValue to 0, so NValue
					// becomes 0 before CheckResetNValue runs.
					int.TryParse(termStr, out numberValue);
					dataRange.NValue = numberValue;
					switch (timeUnitStr)
					{
						case "秒":
							dataRange.Term = ETerm.Seconds;
							break;
						case "分":
							dataRange.Term = ETerm.Minitus;
							break;
						case "时":
							dataRange.Term = ETerm.Hour;
							break;
						case "天":
							dataRange.Term = ETerm.Day;
							break;
						case "周":
							dataRange.Term = ETerm.Week;
							break;
						case "月":
							dataRange.Term = ETerm.Month;
							break;
						// An unknown unit keeps the default Term, but NValue is still set from the
						// parsed count.
						default:
							break;
					}
				}
				dataRange.CheckResetNValue();
			}
			// Keeping Formular items at the end means new goods go in ahead of them. With [A, B,
			// F1, F2], the new model lands at index 2.
			int index = GoodsItems.FindIndex(c => c.Source == eTradeGoodsSource.Formular);
            if (index >= 0)
            {
                GoodsItems.Insert(index, model);
            }
            else
            {
                GoodsItems.Add(model);
            }


			GoodsChanged = true;
        }


        /// <summary>
        /// Renumbers every item's GoodsSeq by its current position, so after a delete or move the
        /// labels run Data0, Data1, … with no gaps.
        /// </summary>
        private void RefreshAllSeqs()
        {
            int i = 0;
            foreach (GoodsSettingModel model in GoodsItems)
            {
                model.GoodsSeq = string.Format("Data{0}", i++);
            }
        }


        private bool Delete_CanExecuted()
        {
            return (EnableDelete = true);
        }

        /// <summary>
        /// Removes the selected rows, or only CurrentGoods when no selection hook is set, then
        /// renumbers the rest and refreshes the header.
        /// </summary>
        private void Delete_Executed()
        {
            if (!Delete_CanExecuted())
            {
                return;
            }

            List<GoodsSettingModel> lsDel;
            if (GetSelectGoodsFunc == null)
            {
                lsDel = new List<GoodsSettingModel>();
                lsDel.Add(CurrentGoods);
            }
            else
            {
                // The hook's list is used as returned; an empty list ends the command without
                // changes.
                lsDel = GetSelectGoodsFunc.Invoke();
            }
            if (lsDel.Count < 1)
            {
                return;
            }

            // Captured before removal so the same position can be reselected afterwards.
            int index = CurrentIndex;
            foreach (GoodsSettingModel model in lsDel)
            {
                GoodsItems.Remove(model);
            }

            RefreshAllSeqs();

            Checked_Executed();

            GoodsChanged = true;

            // Reselects the old position, or clamps to the last row. With 5 rows, current index 4
            // and one row deleted, Count is 4, so index 3 is chosen; deleting every row passes -1.
            SetCurrentIndexAction?.Invoke(index < GoodsItems.Count ? index : GoodsItems.Count - 1);
        }



        /// <summary>
        /// Swaps the current row with the one above it, then selects the row at its new place,
        /// renumbers, refreshes the header and marks the list changed.
        /// </summary>
        private void MoveUp_Executed()
        {
            if (CurrentIndex < 1
                || CurrentIndex >= GoodsItems.Count)
            {
                return;
            }
            int updateIndex = CurrentIndex - 1;
            GoodsItems.Move(CurrentIndex, updateIndex);
            SetCurrentIndexAction?.Invoke(updateIndex);

            RefreshAllSeqs();

            Checked_Executed();

            GoodsChanged = true;
		}

        /// <summary>
        /// Sets EnableMoveUp and returns it. Moving up is off on the first row, out of range, or
        /// when the current row or the row above is Formular, so Formular rows cannot trade places
        /// with ordinary goods.
        /// </summary>
        private bool MoveUp_CanExecuted()
        {

            if(CurrentIndex < 1
                || CurrentIndex >= GoodsItems.Count)
            {
                return EnableMoveUp = false;
            }

            if(GoodsItems[CurrentIndex].Source == eTradeGoodsSource.Formular)
            {
                return EnableMoveUp = false;
            }
            if(GoodsItems[CurrentIndex-1].Source == eTradeGoodsSource.Formular)
            {
                return EnableMoveUp = false;
            }

            return (EnableMoveUp = true);
        }


        /// <summary>
        /// Mirror of MoveUp_Executed. The guard excludes the last row because there is nothing
        /// below it to swap with.
        /// </summary>
        private void MoveDown_Executed()
        {
            if (CurrentIndex < 0
               || CurrentIndex >= GoodsItems.Count-1)
            {
                return;
            }
            int updateIndex = CurrentIndex + 1;
            GoodsItems.Move(CurrentIndex, updateIndex);
            SetCurrentIndexAction?.Invoke(updateIndex);

            RefreshAllSeqs();

            Checked_Executed();

            GoodsChanged = true;
        }

        /// <summary>
        /// With [A, B, F], moving down is off at index 1 because the row below is Formular, and off
        /// at index 2 because it is the last row.
        /// </summary>
        private bool MoveDown_CanExecuted()
        {

            if (CurrentIndex < 0
                || CurrentIndex >= GoodsItems.Count - 1)
            {
                return (EnableMoveDown = false);
            }

			if (GoodsItems[CurrentIndex].Source == eTradeGoodsSource.Formular)
			{
				return (EnableMoveDown = false);
			}
			if (GoodsItems[CurrentIndex+1].Source == eTradeGoodsSource.Formular)
			{
				return (EnableMoveDown = false);
			}

			return (EnableMoveDown = true);
        }

        /// <summary>
        /// Called from the CurrentIndex setter, so the enable flags always reflect the current
        /// selection.
        /// </summary>
        private void RefreshMoveCanExecuted()
        {
            MoveUp_CanExecuted();
            MoveDown_CanExecuted();
            Delete_CanExecuted();
        }


        /// <summary>
        /// Lets the user pick one CSV file and remembers its folder for the next dialog. After the
        /// import it selects the last row if any rows were added, and shows any message the import
        /// returned.
        /// </summary>
        private void Import_Executed()
        {
            OpenFileDialog ofd = new OpenFileDialog { Multiselect = false };
            ofd.Title = "导入商品";
            ofd.Filter = "csv file|*.csv";
            ofd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(ofd.FileName);

            // Compared with the count after import to tell whether at least one row was added.
            int nOldCount = GoodsItems.Count;
            
            //导入
            string strRes = ImportGoodsItems(ofd.FileName);

            if (nOldCount< GoodsItems.Count)
            {
                SetCurrentIndexAction?.Invoke(GoodsItems.Count-1);
            }
				
			if (!string.IsNullOrEmpty(strRes))
            {
                MessageBoxService.ShowMessage(strRes, "提示", MessageButton.OK, MessageIcon.Information);
            }
        }

        /// <summary>
        /// Refuses to export an empty list, remembers the chosen folder, and turns any exception
        /// from ExportGoodsItems into a failure message.
        /// </summary>
        private void Export_Executed()
        {
            if (GoodsItems.Count < 1)
            {
                MessageBoxService.ShowMessage("商品列表为空！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }


            SaveFileDialog ofd = new SaveFileDialog();
            ofd.DefaultExt = "*.csv";
            ofd.FileName = "导出商品";
            ofd.Filter = "CSV(*.csv)|*.csv";
            ofd.InitialDirectory = DefineHelper.Instance.LastWorkSpaceDirPath;
            ofd.Title = "导出商品";

            if (ofd.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DefineHelper.Instance.LastWorkSpaceDirPath = Path.GetDirectoryName(ofd.FileName);

            try
            {
                ExportGoodsItems(ofd.FileName);
            }
            catch
            {
                MessageBoxService.ShowMessage("导出过程中遇到问题，导出失败!", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            
            MessageBoxService.ShowMessage("导出成功！", "提示", MessageButton.OK, MessageIcon.Information);
        }


        /// <summary>
        /// Reads a CSV in the layout ExportGoodsItems writes and adds one item per valid row. It
        /// returns an empty string on success or a message describing the failure.
        /// </summary>
        private string ImportGoodsItems(string strFilePath)
        {
			string strRes = string.Empty;
			if (strFilePath.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
            {

                try
                {


                    FileStream csvFs = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
                    // Encoding.Default is the same encoding ExportGoodsItems writes with, so
                    // Chinese headers and names read back as they were written.
                    StreamReader csvSr = new StreamReader(csvFs, Encoding.Default);

                    string strbBuffer = csvSr.ReadLine();
                    ServiceLocator.Current.GetInstance<ITacticManagerService>();
                    // The first line must begin with the exact header the export writes; any other
                    // header rejects the whole file.
                    if (strbBuffer.StartsWith("商品,名称,交易所,分类,周期,显示"))
                    {
                        string strCode = string.Empty;
                        string strName = string.Empty;
                        torsafen.NativeCategory category = torsafen.NativeCategory.CategoryStocks;
                        torsafen.NativeExchange exchange = torsafen.NativeExchange.SSE;
                        string strTermDesc = string.Empty;
                        while (!csvSr.EndOfStream)
                        {
                           // Columns are code, name, exchange, category, term and display. Fields
                           // are split on every comma with no quoting, and rows with fewer than
                           // six fields are skipped.
                           string[] values = csvSr.ReadLine().Split(',');
							if (values.Length < 6)
							{
								continue;
							}
                            if (string.IsNullOrWhiteSpace(strCode = values[0]))
                            {
                                continue;
                            }
                            // Exchange and category are parsed as enum names, which matches the
                            // ToString output the export writes.
                            if (!Enum.TryParse(values[2], out exchange))
                            {
                                continue;
                            }
                            if (!Enum.TryParse(values[3], out category))
                            {
                                continue;
                            }
                            GoodsKey goodsKey = new GoodsKey(category, exchange, strCode);
                            strName = values[1];

                            if (string.IsNullOrWhiteSpace(strName))
                            {
                                // An empty name is looked up from the key. strTermDesc receives
                                // the lookup's error text here, and a non-empty value skips the
                                // row.
                                strName = GoodsPropertyService.Instance.GetCodeNameByCodeID(goodsKey, ref strTermDesc);
                                if (!string.IsNullOrEmpty(strTermDesc))
                                {
                                    continue;
                                }

                            }
                        
							// The display column counts as displayed unless it is exactly "否", so
							// blank or other values show the row.
							AddGoodsToList(goodsKey, strName, values[4], 0 != string.Compare(values[5], "否"));

                        }

                    }
                    else
                    {
                        strRes = ".csv文件内容不符合规范，导入失败!";
                    }


                    // Recomputes the select-all header after the rows have been added.
                    Checked_Executed();

					csvSr.Close();
                    csvFs.Close();
                }
                catch
                {
                    // A failure partway through keeps the rows already added and replaces the
                    // result with a general failure message.
                    strRes = "导入过程中遇到问题，导入失败!";
                }
            }
            else
            {
				strRes = "暂不支持.csv格式以外的文件，导入失败!";
            }
			return strRes;
        }

       
        /// <summary>
        /// Writes a header line and then one comma-separated row per item, in the order the import
        /// expects, ending each line with "\n".
        /// </summary>
        private void ExportGoodsItems(string strFilePath)
        {
            FileCommon.FileIsExits(strFilePath);
            try
            {
                StringBuilder lineBuilder = new StringBuilder();

                // FileMode.Truncate opens an existing file and empties it. It throws if the file
                // does not exist, and Export_Executed reports that as a failed export.
                FileStream csvFs = new FileStream(strFilePath, FileMode.Truncate, FileAccess.Write, FileShare.Read);
                csvFs.SetLength(0);
                StreamWriter csvSw = new StreamWriter(csvFs, Encoding.Default);
                
                lineBuilder.Remove(0, lineBuilder.Length);
                lineBuilder.Append("商品");
                lineBuilder.Append(",");
                lineBuilder.Append("名称");
                lineBuilder.Append(",");
                lineBuilder.Append("交易所");
                lineBuilder.Append(",");
                lineBuilder.Append("分类");
                lineBuilder.Append(",");
                lineBuilder.Append("周期");
                lineBuilder.Append(",");
                lineBuilder.Append("显示");
                csvSw.Write(lineBuilder);
                csvSw.Write("\n");

                foreach (GoodsSettingModel item in GoodsItems)
                {
                    lineBuilder.Remove(0, lineBuilder.Length);

                    lineBuilder.Append(item.GoodsCode);
                    lineBuilder.Append(",");
                    lineBuilder.Append(item.GoodsName);
                    lineBuilder.Append(",");
                    lineBuilder.Append(item.DataRangeSetting.DataRange.GoodsKey.Exchange.ToString());
                    lineBuilder.Append(",");
                    lineBuilder.Append(item.DataRangeSetting.DataRange.GoodsKey.Category.ToString());
                    lineBuilder.Append(",");
                    lineBuilder.Append(item.TermDesc);
                    lineBuilder.Append(",");
                    // Display is written as "是" or "否", and the import treats only "否" as hidden.
                    lineBuilder.Append(item.IsDisplay  ? "是" : "否");

                    csvSw.Write(lineBuilder);
                    csvSw.Write("\n");
                }

                csvSw.Close();
                csvFs.Close();
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// 添加商品
        /// </summary>
        private void AddGoods()
        {
			BriviVik.Modules.Common.ClientHelper.ShowInsertGoodsTactic(
				ESearchType.Goods | ESearchType.Goods, 
				insertGoodsService_Inserted, true, true, true);
        }

        /// <summary>
        /// 处理插入商品响应件
        /// </summary>
        /// <param name="sender">发送者</param>
        /// <param name="e">事件参数</param>
        void insertGoodsService_Inserted(object sender, InsertedEventArgs e)
        {

            // 确认是否有数据
            if (e.InsertGoodsItems != null && e.InsertGoodsItems.Count > 0)
            {
                foreach (GoodsItem item in e.InsertGoodsItems)
                {
                    AddGoodsToList(item.CodeID, item.Name, string.Empty);
                }
                SetCurrentIndexAction?.Invoke(GoodsItems.Count - 1);
            }
        }
        #endregion


        #region 列表项可见性改变
        
		/// <summary>
		/// When set, supplies the rows the select-all header covers, such as the rows the view
		/// currently shows; otherwise the whole list is used.
		/// </summary>
		public Func<List<GoodsSettingModel>> GetVisibleItemsFunc { get; set; }
		
		/// <summary>
		/// 全选
		/// </summary>
		public bool AllSelect
		{
			get { return GetProperty(() => AllSelect); }
			// A user change pushes the new state to every covered item's IsDisplay. While
			// SetAllSelectState is running, isSetting makes the push a no-op.
			set
			{
				SetProperty(() => AllSelect, value);
                SetItemsSelectState(value);
            }
		}

		#endregion


		#region Command

		public DelegateCommand UnCheckedCommand { get; set; }
        public DelegateCommand CheckedCommand { get; set; }




        public void InitCheckCommands()
        {
            CheckedCommand = new DelegateCommand(Checked_Executed);
            UnCheckedCommand = new DelegateCommand(UnChecked_Executed);
        }



        /// <summary>
        /// Checks the header only when the covered list is non-empty and every item in it is
        /// displayed. With three rows and one hidden, or with no rows, the header is cleared.
        /// </summary>
        private void Checked_Executed()
        {
            if(isSetting)
            {
                return;
            }

            List < GoodsSettingModel > lsItems = GetVisibleItemsFunc == null ? GoodsItems.ToList() : GetVisibleItemsFunc.Invoke();
			bool bIsSelect = true;
            if(lsItems.Count <1
                || lsItems.FindIndex(c=>!c.IsDisplay) >= 0)
            {
                bIsSelect = false;
            }
            SetAllSelectState(bIsSelect);
        }

        /// <summary>
        /// Any item being unchecked clears the header without scanning the list.
        /// </summary>
        private void UnChecked_Executed()
        {
            if (isSetting)
            {
                return;
            }
			
			SetAllSelectState(false);
        }

        /// <summary>
        /// Raises isSetting around the AllSelect assignment so its setter does not push the value
        /// back to the items, then asks the view to refresh the header.
        /// </summary>
        private void SetAllSelectState(bool isSelect)
        {
            isSetting = true;
            
            AllSelect = isSelect;
            RefreshGoodsSelectAllAction?.Invoke();

            isSetting = false;
        }

        /// <summary>
        /// Sets IsDisplay on each covered item with isSetting raised, so item check handlers
        /// triggered by these changes do nothing. It then recomputes the header once at the end.
        /// </summary>
        private void SetItemsSelectState(bool isSelect)
        {
            if (isSetting)
            {
                return;
            }

            
            List<GoodsSettingModel> lsItems = GetVisibleItemsFunc == null ? GoodsItems.ToList() : GetVisibleItemsFunc.Invoke();


            isSetting = true;
            
            foreach (GoodsSettingModel item in lsItems)
            {
                // Only items whose state differs are written, which avoids needless property
                // changes.
                if (item.IsDisplay != isSelect)
                {
                    item.IsDisplay = isSelect;
                }
            }
            
            
            isSetting = false;

            if (lsItems.Count > 0)
            {
                Checked_Executed();
            }

        }

        #endregion


    }
}
