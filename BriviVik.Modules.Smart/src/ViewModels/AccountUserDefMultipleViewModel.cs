/*
 * Shows the trade accounts chosen by a stock/future mode with a user-defined multiple for each,
 * and saves, imports and exports those multiples. LoadData builds the bound list from the filtered
 * accounts and the trade users. A change event from the data center is forwarded through an
 * action, and OnTradeAccountDataChanged rebuilds the list, reusing the cached users. Saving and
 * importing both write through TradeAccountConfig.SetUserDefineMultiple; importing then reloads
 * the list, and exporting writes the list to a CSV file.
 */
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BriviVik.Common.Interface;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using torsafen;
using CyvaNix.Log;

namespace BriviVik.Modules.Smart.ViewModels
{
    public class AccountUserDefMultipleViewModel : ViewModelCore
    {
        /// <summary>
        /// Raised from the data center's TradeAccountDataChanged event; this class does not reload
        /// by itself, so whoever handles the action has to call OnTradeAccountDataChanged.
        /// </summary>
        public Action TradeAccountDataChanged;

        /// <summary>
        /// Read-only property holding one instance, so bindings to it stay valid; LoadData and
        /// OnTradeAccountDataChanged refill it in place through InitTradeAccDefMultipleData.
        /// </summary>
        public BindingList<TradeAccDefMultipleEntity> TradeAccDefMultipleList { get; } = new BindingList<TradeAccDefMultipleEntity>();

        private List<TradeAccountEntity> tradeAccountList;

        /// <summary>
        /// Loaded only in LoadData, so a data-change refresh reuses the users from the last
        /// LoadData.
        /// </summary>
        private List<TradeUserEntity> tradeUserEntityList;

        /// <summary>
        /// Bit flags: Stock and Future are tested separately, so a mode with both shows every
        /// account.
        /// </summary>
        public EShowTradeAccountMode ShowTradeAccountMode { get; set; }

        #region Cmd
        private DelegateCommand<bool> saveSettingsCmd;

        private DelegateCommand importDataCmd;

        private DelegateCommand exportDataCmd;

        /// <summary>
        /// Each command is created on its first get and the same instance is returned afterwards.
        /// </summary>
        public DelegateCommand<bool> SaveSettingsCmd
        {
            get { return saveSettingsCmd ?? (saveSettingsCmd = new DelegateCommand<bool>(SaveSettingsCmdExecute)); }
        }

        public DelegateCommand ImportDataCmd
        {
            get { return importDataCmd ?? (importDataCmd = new DelegateCommand(ImportDataExecute)); }
        }

        public DelegateCommand ExportDataCmd
        {
            get { return exportDataCmd ?? (exportDataCmd = new DelegateCommand(ExportDataExecute)); }
        }

        #endregion

        public AccountUserDefMultipleViewModel(IUserControl view, EShowTradeAccountMode showTradeAccountMode)
            : base(view)
        {
            ShowTradeAccountMode = showTradeAccountMode;
            // The subscription holds a reference to this view model until Cleanup removes it;
            // without Cleanup the data center keeps it alive and keeps calling it.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            LoadData();
        }

        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= this.TradeAccountData_TradeAccountDataChanged;
        }
        public void LoadData()
        {
            tradeAccountList = LoadTradeAccData();
            tradeUserEntityList = TradeUserData.GetTradeUserEntityList(false);
            // Passes true here and false from OnTradeAccountDataChanged; the two paths differ only
            // in this argument and in whether the users are reloaded.
            TradeAccountData.InitTradeAccDefMultipleData(TradeAccDefMultipleList, tradeAccountList, tradeUserEntityList, true);
        }

        /// <summary>
        /// Any account whose IsStockAccount is false falls under the Future flag. For example, with
        /// mode Stock only, a future account is skipped and a stock account is kept.
        /// </summary>
        private List<TradeAccountEntity> LoadTradeAccData()
        {
            var tempTradeAccountList = DataManager.Instance.DataCenter.TradeAccountData.GetTradeAccountList();
            var showAccountList = new List<TradeAccountEntity>();
            foreach (var item in tempTradeAccountList)
            {
                if (item.IsStockAccount)
                {
                    if ((ShowTradeAccountMode & EShowTradeAccountMode.Stock) == EShowTradeAccountMode.Stock)
                        showAccountList.Add(item);
                }
                else
                {
                    if ((ShowTradeAccountMode & EShowTradeAccountMode.Future) == EShowTradeAccountMode.Future)
                        showAccountList.Add(item);
                }
            }
            return showAccountList;
        }

        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            TradeAccountDataChanged?.Invoke();
        }

        /// <summary>
        /// Reloads the accounts but not the users.
        /// </summary>
        public void OnTradeAccountDataChanged()
        {
            tradeAccountList = LoadTradeAccData();
            TradeAccountData.InitTradeAccDefMultipleData(TradeAccDefMultipleList, tradeAccountList, tradeUserEntityList, false);
        }

        /// <summary>
        /// Writes every row's current MultipleValue, then, when isExit is true, asks the view to
        /// close with a true dialog result; with false the dialog stays open.
        /// </summary>
        private void SaveSettingsCmdExecute(bool isExit)
        {
            foreach (var item in TradeAccDefMultipleList)
            {
                DataManager.Instance.TradeAccountConfig.SetUserDefineMultiple(item.TradeAccountEntity.GetTradeAccount(), item.MultipleValue);
            }
            if (isExit)
            {
                OnClosingRequest(new DialogEventArgs(true));
            }
        }

        private void ImportDataExecute()
        {
            DataAction(ExportType.Import);
        }

        private void ExportDataExecute()
        {
            DataAction(ExportType.Export);
        }

        /// <summary>
        /// 导入导出数据
        /// </summary>
        /// <param name="exportType"></param>
        private void DataAction(ExportType exportType)
        {
            // Holds at most one path, the file the user picked; if the dialog is cancelled it
            // stays empty and nothing is read or written.
            List<string> propertyList = new List<string>();
            FileDialog fileDialog = null;
            switch (exportType)
            {
                case ExportType.Import:
                    fileDialog = new OpenFileDialog();
                    break;
                case ExportType.Export:
                    fileDialog = new SaveFileDialog();
                    break;
                default:
                    break;
            }
            fileDialog.Filter = "*.csv|*.csv|所有(*.*)|*.*";
            fileDialog.DefaultExt = "csv";
            // Default file name offered in both the open and the save dialog.
            fileDialog.FileName = "dgUserDefMultiple";
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                propertyList.Add(fileDialog.FileName);

            if (propertyList != null && propertyList.Count > 0)
            {
                try
                {
                    switch (exportType)
                    {
                        case ExportType.Import:
                            // ImportFromFile catches its own exceptions, so LoadData still runs
                            // after a failed import and shows whatever rows were applied before
                            // the failure.
                            ImportFromFile(propertyList[0]);
                            LoadData();
                            break;
                        case ExportType.Export:
                            ExportToFile(propertyList[0]);
                            break;
                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Only exceptions thrown outside ImportFromFile and ExportToFile reach here,
                    // since both catch their own.
                    Logger.Error(ex.Message);
                }
            }
        }

        /// <summary>
        /// 导入数据
        /// </summary>
        /// <param name="fileName"></param>
        private void ImportFromFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName)) return;
                // Reads with Encoding.Default, the same encoding ExportToFile writes with, so an
                // exported file reads back with matching text.
                StreamReader streamReader = new StreamReader(fileName, Encoding.Default);
                string strReadLine = string.Empty;
                string[] spilitTxt = null;
                while ((strReadLine = streamReader.ReadLine()) != null)
                {
                    spilitTxt = strReadLine.Split(',');
                    // Lines with fewer than three comma-separated fields are skipped. The second
                    // field, the TradeId written by export, is not used when importing.
                    if (spilitTxt.Count() >= 3)
                    {
                        // Matches on the account's userId.id against the first field; if several
                        // rows share that id, only the first row's account is updated.
                        var query = from it in TradeAccDefMultipleList
                                    where it.TradeAccountEntity.GetTradeAccount().userId.id == spilitTxt[0]
                                    select it;
                        if (query != null && query.Count() > 0)
                        {
                            var tradeAccDefMultipleEntity = query.FirstOrDefault();
                            // An empty third field sets the multiple to 0. A non-numeric value
                            // makes int.Parse throw, which ends the import at that line: earlier
                            // lines stay applied and the error message is shown.
                            var multipleValue = string.IsNullOrEmpty(spilitTxt[2]) ? 0 : int.Parse(spilitTxt[2]);
                            // Writes to the config only, not to the bound list; the LoadData after
                            // the import is what brings the new values into
                            // TradeAccDefMultipleList.
                            DataManager.Instance.TradeAccountConfig.SetUserDefineMultiple(tradeAccDefMultipleEntity.TradeAccountEntity.GetTradeAccount(), multipleValue);
                        }
                    }
                }
                streamReader.Close();
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage("错误",
                    ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Prompt, "数据导入失败！");
                Logger.Error(ex.Message);
            }
        }

        /// <summary>
        /// 导出数据
        /// </summary>
        /// <param name="fileName"></param>
        private void ExportToFile(string fileName)
        {
            try
            {
                // append is false, so an existing file is overwritten rather than extended.
                StreamWriter streamWriter = new StreamWriter(fileName, false, Encoding.Default);
                foreach (var item in TradeAccDefMultipleList)
                {
                    // One line per row as userId id, TradeId, multiple, for example "A01,T1,3",
                    // which is the layout ImportFromFile reads.
                    streamWriter.WriteLine(string.Format("{0},{1},{2}", item.TradeAccountEntity.GetTradeAccount().userId.id,
                        item.TradeAccountEntity.TradeId, item.MultipleValue));
                }
                streamWriter.Flush();
                streamWriter.Close();
            }
            catch (Exception ex)
            {
                ClientMessage.ShowMessage("错误",
                    ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_MESSAGE_BOX | ENotifyMsgType.G_MSG_MESSAGE_BOX,
                    ENotifyMsgLevel.Prompt, "数据导出失败！");
                Logger.Error(ex.Message);
            }
        }
    }
}
