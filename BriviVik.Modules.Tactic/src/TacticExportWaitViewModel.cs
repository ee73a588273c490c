/*
 * Lists the export service's waiting tactics in a live grid and moves chosen ones over to the
 * added list. The constructor takes WaitTactics from the service, clears it, seeds one blank
 * CFuncModel and wraps it in a RealTimeSource. Because the part is NonShared, each import gets a
 * new instance, and each one clears that list again. SelectedChanged_Executed rebuilds
 * WaitSelectedTactics from the selected proxies and sets ExportModel.EnableMoveToRight.
 * Move_Executed moves one row's tactic from WaitTactics to AddedTactics and asks the service to
 * refresh its export model.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 待导出数据模型
    /// </summary>
    [Export(typeof(TacticExportWaitViewModel)),PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticExportWaitViewModel : TBViewModel, IDisposable
    {
        /// <summary>
        /// Makes Dispose(bool) release the RealTimeSource only once.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// 创建新的实例
        /// </summary>
        [ImportingConstructor]
        public TacticExportWaitViewModel(IExportTacticService service)
        {
            MoveCommand = new DelegateCommand<object>(Move_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);

            //从服务初始化
            TacticExportService = service;
            // Tactics is the object WaitTactics returned, so a removal through the service in
            // Move_Executed also updates this grid's source.
            Tactics = TacticExportService.WaitTactics;

            Tactics.Clear();

            Tactics.Add(new CFuncModel());

            //数据源绑定
            Datas = new RealTimeSource()
            {
                DataSource = Tactics
            };
        }

        /// <summary>
        /// 待选的函数/公式
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CFuncModel> Tactics { get; set; }

        /// <summary>
        /// 实时数据
        /// </summary>
        public RealTimeSource Datas { get; set; }

        /// <summary>
        /// 策略导出服务
        /// </summary>
        public IExportTacticService TacticExportService { get; set; }

        /// <summary>
        /// 移动命令
        /// </summary>
        public DelegateCommand<object> MoveCommand { get; set; }

        /// <summary>
        /// 选中改变命令
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        private void Move_Executed(object obj)
        {
            RealTimeProxyForObject _Model = obj as RealTimeProxyForObject;

            // Matches the row back to a tactic in Tactics, returning null when the row's Code or
            // TypeDescEx2 is empty or has no match.
            var vm = GetTacticBySelected(_Model);

            if(vm == null)
            {
                return;
            }

            // The tactic is removed from the waiting list before it is added to the added list,
            // and RefreshExportModel runs only after both changes.
            TacticExportService.WaitTactics.Remove(vm);
            TacticExportService.AddedTactics.Add(vm);

            TacticExportService.RefreshExportModel();
        }

        private void SelectedChanged_Executed(object obj)
        {
            try
            {
                // The selection must arrive as an IList<object>. Any other shape returns early,
                // but the finally block still recomputes the flag from the existing selection.
                var rows = obj as IList<object>;

                if(rows == null)
                {
                    return;
                }

                // Cleared and refilled so that it matches the current selection exactly. Rows that
                // cannot be matched are skipped.
                TacticExportService.WaitSelectedTactics.Clear();

                foreach(var row in rows)
                {
                    RealTimeProxyForObject _Model = row as RealTimeProxyForObject;

                    var vm = GetTacticBySelected(_Model);

                    if(vm == null)
                    {
                        continue;
                    }

                    TacticExportService.WaitSelectedTactics.Add(vm);
                }
            }
            catch
            {
                // Any exception stops the rebuild and keeps whatever was added so far. The finally
                // block still runs.
                return;
            }
            finally
            {
                // For example, three selected rows where one has empty Code leave 2 entries, so
                // the flag becomes true.
                TacticExportService.ExportModel.EnableMoveToRight = TacticExportService.WaitSelectedTactics.Count > 0;
            }
        }

        private CFuncModel GetTacticBySelected(RealTimeProxyForObject _Model)
        {
            if(_Model == null || _Model.Content == null)
            {
                return null;
            }

            // Only the Code and TypeDescEx2 columns identify a row. A missing column leaves Value
            // null.
            var codeType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "Code").FirstOrDefault();
            var typeType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "TypeDescEx2").FirstOrDefault();

            string code = codeType.Value as string;
            string strType = typeType.Value as string;

            // Both keys must be non-empty, so the blank seed row never matches.
            if(string.IsNullOrEmpty(code) || string.IsNullOrEmpty(strType))
            {
                return null;
            }

            // string.Compare is case-sensitive and culture-aware. With duplicate keys the first
            // tactic in Tactics wins, and with no match the result is null.
            return Tactics.FirstOrDefault(c => string.Compare(c.Code, code) == 0 && string.Compare(c.TypeDescEx2, strType) == 0);
        }

        /// <summary>
        /// Only Dispose(true) releases the RealTimeSource. The flag makes repeat calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if(Datas != null)
                    {
                        Datas.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        #region IDisposable Support
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
