/*
 * Backs a grid of tactics already added for export, with commands to move one back to the waiting
 * list and to track the current selection. The constructor shares the service's AddedTactics
 * collection, clears it, adds one new CFuncModel and wraps it in a RealTimeSource for the grid.
 * Both command handlers turn the grid's row proxies back into CFuncModel items by matching the
 * Code and TypeDescEx2 column values. The selected models go into the service's
 * AddedSelectedTactics, which also drives EnableMoveToLeft. Dispose releases the RealTimeSource
 * once.
 */
using DevExpress.Mvvm;
using DevExpress.Data;
using System.Collections.ObjectModel;
using ZenleTec.Modules.Interfaces.Tactic;
using System.ComponentModel.Composition;
using System.Collections.Generic;
using System.Linq;
using ZenleTec.Modules.Entities.Tactic;
using LanroVik;
using System;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// add tactic view model
    /// </summary>
    [Export(typeof(TacticExportAddedViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class TacticExportAddedViewModel : TBViewModel, IDisposable
    {
        /// <summary>
        /// Makes Dispose idempotent, so the data source is released at most once.
        /// </summary>
        private bool disposedValue = false;

        [ImportingConstructor]
        public TacticExportAddedViewModel(IExportTacticService service)
        {
            MoveCommand = new DelegateCommand<object>(Move_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);

            TacticExportService = service;
            // Tactics is the service's own collection, so clearing it here also empties what the
            // service sees.
            Tactics = TacticExportService.AddedTactics;
            Tactics.Clear();

            Tactics.Add(new CFuncModel());

            // The grid receives rows as RealTimeProxyForObject wrappers, which is why the handlers
            // map proxies back to models.
            Datas = new RealTimeSource()
            {
                DataSource = Tactics,
            };
        }

        /// <summary>
        /// My tactics
        /// </summary>
        public ObservableCollection<CFuncModel> Tactics { get; set; }

        /// <summary>
        /// 数据源
        /// </summary>
        public RealTimeSource Datas { get; set; }

        /// <summary>
        /// 导出服务
        /// </summary>
        public IExportTacticService TacticExportService { get; set; }

        /// <summary>
        /// 移动到左边命令
        /// </summary>
        public DelegateCommand<object> MoveCommand { get; set; }

        /// <summary>
        /// 选择变化命令
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        /// <summary>
        /// 移动到左边命令响应
        /// </summary>
        /// <param name="obj"></param>
        private void Move_Executed(object obj)
        {
            var data = obj as RealTimeProxyForObject;

            // A null or non-proxy argument becomes a null data, which yields a null model, so the
            // command does nothing.
            var tacticModel = GetTacticBySelected(data);
            if (tacticModel == null)
            {
                return;
            }

            // The export model is refreshed after the move so it reflects the changed lists.
            TacticExportService.MoveToWait(tacticModel);
            TacticExportService.RefreshExportModel();
        }

        /// <summary>
        /// 选择变化命令的处理函数
        /// </summary>
        /// <param name="obj"></param>
        private void SelectedChanged_Executed(object obj)
        {
            try
            {
                var rows = obj as IList<object>;
                if (rows == null)
                {
                    return;
                }

                // The selection is rebuilt from scratch on each change, and rows that do not
                // resolve to a tactic are skipped.
                TacticExportService.AddedSelectedTactics.Clear();
                foreach (object row in rows)
                {
                    var data = row as RealTimeProxyForObject;
                    var tacticModel = GetTacticBySelected(data);
                    if (tacticModel == null)
                    {
                        continue;
                    }

                    TacticExportService.AddedSelectedTactics.Add(tacticModel);
                }
            }
            catch { }
            finally
            {
                // This runs even after an early return or a swallowed exception. If rows is null,
                // the old selection is kept and the flag is recomputed from its count.
                TacticExportService.ExportModel.EnableMoveToLeft = TacticExportService.AddedSelectedTactics.Count > 0;
            }
        }

        /// <summary>
        /// 通过选择的函数获得相应的策略函数
        /// </summary>
        /// <param name="_Model"></param>
        /// <returns></returns>
        private CFuncModel GetTacticBySelected(RealTimeProxyForObject _Model)
        {
            if (_Model == null || _Model.Content == null)
            {
                return null;
            }

            // Column values are found by property name, so the grid rows must expose properties
            // named Code and TypeDescEx2.
            var content1 = _Model.Content.Where(n => n.Key.Name == "Code").FirstOrDefault();
            var content2 = _Model.Content.Where(n => n.Key.Name == "TypeDescEx2").FirstOrDefault();

            var code = content1.Value as string;
            var strType = content2.Value as string;
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(strType))
            {
                return null;
            }

            // Both values must compare equal with case-sensitive string.Compare. For example, code
            // "A1" with type "X" returns the first tactic that has both values, or null if none
            // does.
            return Tactics.Where(c => string.Compare(c.Code, code) == 0 && string.Compare(c.TypeDescEx2, strType) == 0).FirstOrDefault();
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (Datas != null)
                    {
                        Datas.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Only the disposing path is used here, since no finalizer calls Dispose(false).
            Dispose(true);
        }
        #endregion IDisposable Support
    }
}
