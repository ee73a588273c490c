/*
 * Edits a user-defined multiple for each trade account as a bound list of rows, and offers save,
 * CSV import and CSV export. The rows come from a TradeMultiManager built with the given display
 * mode. The constructor subscribes to the shared trade-account change event and Cleanup removes
 * that subscription; the handler only forwards to the TradeAccountDataChanged delegate, so the
 * owner decides when to call OnTradeAccountDataChanged. Saving writes every row's multiple to the
 * account config and can then request the dialog to close. Import applies file lines to the config
 * inside one update scope and then reloads the rows, while export writes one comma-separated line
 * per row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;
using DevExpress.Mvvm;
using torsafen;
using BriviVik.Common.Interface;
using BriviVik.Modules.Services.Futures;
using BriviVik.Modules.Common;
using BriviVik.Modules.Common.ViewModels;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Model;
using BriviVik.Modules.Services;
using BriviVik.Modules.Services.Common;
using DalnoTia.Modules.Trader.Model;
using DalnoTia.Modules.Trader.Services;
using CyvaNix.Common;
using CyvaNix.Log;
using ClientMessage = CyvaNix.Common.ClientMessage;

namespace DalnoTia.Modules.Trader.ViewModel.Setting
{
    public class AccountUserDefMultipleViewModel: ViewModelCore
    {
        private readonly TradeMultiManager manager;
        private BindingList<TradeAccDefMultipleEntity> tradeAccDefMultipleList = new BindingList<TradeAccDefMultipleEntity>();

        /// <summary>
        /// This public delegate field may be null; it is invoked whenever the shared trade-account
        /// data changes.
        /// </summary>
        public Action TradeAccountDataChanged;

        private DelegateCommand<bool> saveSettingsCmd;
        public DelegateCommand<bool> SaveSettingsCmd
        {
            // The command is created lazily on first access, and its bool parameter is the isExit
            // flag of SaveSettingsCmdExecute.
            get { return saveSettingsCmd ?? (saveSettingsCmd = new DelegateCommand<bool>(SaveSettingsCmdExecute)); }
        }

        private DelegateCommand importDataCmd;
        public DelegateCommand ImportDataCmd
        {
            get { return importDataCmd ?? (importDataCmd = new DelegateCommand(ImportDataExecute)); }
        }

        private DelegateCommand exportDataCmd;
        public DelegateCommand ExportDataCmd
        {
            get { return exportDataCmd ?? (exportDataCmd = new DelegateCommand(ExportDataExecute)); }
        }

        public BindingList<TradeAccDefMultipleEntity> TradeAccDefMultipleList
        {
            get { return tradeAccDefMultipleList; }
        }
        public AccountUserDefMultipleViewModel(IUserControl view,EShowTradeAccountMode showTradeAccountMode)
            : base(view)
        {
            // The event source is a process-wide singleton, so Cleanup has to run to detach this
            // handler; otherwise the singleton keeps this view model reachable.
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged += TradeAccountData_TradeAccountDataChanged;
            manager = new TradeMultiManager(showTradeAccountMode);
            LoadData();
        }


        public override void Cleanup()
        {
            base.Cleanup();
            DataManager.Instance.DataCenter.TradeAccountData.TradeAccountDataChanged -= TradeAccountData_TradeAccountDataChanged;
        }

        /// <summary>
        ///  加载数据
        /// </summary>
        public void LoadData()
        {
            // Rows are added inside a BatchUpdate scope that ends when the using block disposes
            // it, and they come from GetDatasAfterReload.
            using (tradeAccDefMultipleList.BatchUpdate(true))
            {
                manager.GetDatasAfterReload().ForEach(x =>
                {
                    tradeAccDefMultipleList.Add(x);
                });
            }
        }

        /// <summary>
        ///  交易账户数据发生改变
        /// </summary>
        private void TradeAccountData_TradeAccountDataChanged(object sender, TradeAccountArgs e)
        {
            // No handler may be attached, so the delegate is checked for null before it is called.
            if (TradeAccountDataChanged != null)
            {
                TradeAccountDataChanged();
            }
        }

        /// <summary>
        ///  默认账户额参数发生改变
        /// </summary>
        public void OnTradeAccountDataChanged()
        {
            using (tradeAccDefMultipleList.BatchUpdate(true))
            {
                // Unlike LoadData, this path takes rows from GetDatas rather than
                // GetDatasAfterReload.
                manager.GetDatas().ForEach(x =>
                {
                    tradeAccDefMultipleList.Add(x);
                });
            }
          

        }

        /// <summary>
        ///  保存数据
        /// </summary>
        /// <param name="isExit">是否关闭窗口 true:是</param>
        private void SaveSettingsCmdExecute(bool isExit)
        {
            // Every row is written back, whether or not its value was edited.
            foreach (var dataItem in TradeAccDefMultipleList)
            {
                DataManager.Instance.TradeAccountConfig.SetUserDefineMultiple(
                    dataItem.TradeAccountEntity.GetTradeAccount(), dataItem.MultipleValue);
            }
            if (isExit)
            {
                // The close request is raised only after all rows have been written.
                OnClosingRequest(new DialogEventArgs(true));
            }
        }

        /// <summary>
        ///  导入数据
        /// </summary>
        private void ImportDataExecute()
        {
            DataAction(ExportType.Import);
        }

        /// <summary>
        ///  导出数据
        /// </summary>
        private void ExportDataExecute()
        {
            DataAction(ExportType.Export);
        }

        /// <summary>
        ///  导入导出数据
        /// </summary>
        /// <param name="exportType"></param>
        private void DataAction(ExportType exportType)
        {
            var fileNames = new List<string>();
            FileDialog objDialog = null;
            // The dialog type follows the direction: an open dialog for import and a save dialog
            // for export.
            switch (exportType)
            {
                case ExportType.Import:
                    objDialog = new OpenFileDialog();
                    break;
                case ExportType.Export:
                    objDialog = new SaveFileDialog();
                    break;
            }

            objDialog.Filter = @"*.csv|*.csv|所有(*.*)|*.*";
            objDialog.DefaultExt = "csv";
            objDialog.FileName = "dgUserDefMultiple";
            // If the user cancels, fileNames stays empty and nothing further happens.
            if (objDialog.ShowDialog() == DialogResult.OK)
            {
                fileNames.Add(objDialog.FileName);
            }

            if (fileNames != null && fileNames.Count > 0)
            {
                try
                {
                    switch (exportType)
                    {
                        case ExportType.Import:
                            ImportFromFile(fileNames[0]);
                            // ImportFromFile catches its own exceptions, so the rows are reloaded
                            // even when an import fails partway.
                            LoadData();
                            break;
                        case ExportType.Export:
                            ExportToFile(fileNames[0]);
                            break;
                    }

                }
                catch (Exception exp)
                {
                    Logger.Error(exp.Message);
                }
            }
        }

        /// <summary>
        ///  从文件导入数据
        /// </summary>
        /// <param name="fileName"></param>
        private void ImportFromFile(string fileName)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }
                // Encoding.Default matches the encoding ExportToFile writes, so an exported file
                // can be read back unchanged.
                using (var sr = new StreamReader(fileName, Encoding.Default))
                {
                    // Every SetMulti call goes through one update scope, which is disposed only
                    // after the last line has been read.
                    using (var updateScope = DataManager.Instance.TradeAccountConfig.CreateUpdateScope())
                    {
                        string reader = string.Empty;
                        while ((reader = sr.ReadLine()) != null)
                        {
                            var split = reader.Split(',');
                            // Lines with fewer than three comma-separated fields are skipped.
                            if (split.Length >= 3)
                            {
                                // Only the first column is matched, against the account's
                                // userId.id; the second column, which export fills with TradeId,
                                // is ignored here, and unknown ids are skipped.
                                var item = TradeAccDefMultipleList.Where(it => it.TradeAccountEntity.GetTradeAccount().userId.id == split[0]).FirstOrDefault();
                                if (item != null)
                                {
                                    // For the line "A1,T1,3" the volume is 3, and "A1,T1," gives
                                    // 0; a non-numeric third field throws, which ends the whole
                                    // import in the catch below.
                                    var volume = string.IsNullOrEmpty(split[2]) ? 0 : int.Parse(split[2]);
                                    updateScope.Execute(() => DataManager.Instance.TradeAccountConfig.SetMulti(item.TradeAccountEntity.GetTradeAccount(), volume));
                                }
                            }

                        }
                    }
                }

            }
            catch (Exception exp)
            {
                ClientMessage.ShowError("数据导入失败！");
                Logger.Error(exp.Message);
            }

        }

        /// <summary>
        ///  导出数据到文件
        /// </summary>
        /// <param name="fileName"></param>
        private void ExportToFile(string fileName)
        {
            try
            {
                // Passing false for append overwrites any existing file instead of appending to
                // it.
                var sw = new StreamWriter(fileName, false, Encoding.Default);
                foreach (var dataItem in TradeAccDefMultipleList)
                {
                    // Each row becomes "userId,TradeId,multiple", the three-column layout that
                    // ImportFromFile reads.
                    sw.WriteLine(string.Format("{0},{1},{2}", dataItem.TradeAccountEntity.GetTradeAccount().userId.id, dataItem.TradeAccountEntity.TradeId, dataItem.MultipleValue));
                }
                sw.Flush();
                sw.Close();
            }
            catch (Exception exp)
            {
                // The error is shown and logged but not rethrown, so the catch in DataAction never
                // receives it.
                ClientMessage.ShowError("数据导出失败！");
                Logger.Error(exp.Message);
            }
        }
    }
}
