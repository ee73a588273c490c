/*
 * Shows the error list from the tactic manager service in a live grid and opens the tactic behind
 * a row at its error line. The constructor takes the collection returned by ErrorInfos, empties it
 * under a lock and seeds it with one blank row. It then wraps the collection in a RealTimeSource,
 * so the grid commands receive RealTimeProxyForObject rows rather than the models. OpenCommand
 * passes a proxy to GetTacticBySelected, which reads the row's columns and asks the service for
 * the matching CFuncModel. Open_Executed then rejects empty or encrypted source and calls
 * OpenAction with a select-line request.
 */
using DevExpress.Data;
using DevExpress.Mvvm;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using LanroVik;
using torsafen;
using ZenleTec.Modules.Entities.Tactic;
using ZenleTec.Modules.Interfaces.Tactic;

namespace ZenleTec.Modules.Tactic.Views
{
    /// <summary>
    /// 错误信息视图模型
    /// </summary>
    [Export(typeof(ErrorInfoViewModel)), PartCreationPolicy(CreationPolicy.Shared)]
    public class ErrorInfoViewModel : TBViewModel, IDisposable
    {
        /// <summary>
        /// Guards Dispose(bool) so the RealTimeSource is disposed at most once, however often
        /// Dispose is called.
        /// </summary>
        private bool disposedValue;
        /// <summary>
        /// 创建新的实例
        /// </summary>
        [ImportingConstructor]
        public ErrorInfoViewModel(ITacticManagerService service)
        {
            OpenCommand = new DelegateCommand<object>(Open_Executed);
            SelectedChangedCommand = new DelegateCommand<object>(SelectedChanged_Executed);

            //从服务初始化
            ManagerService = service;
            GridIndicatorModel = ManagerService.ErrorGridIndicatorModel;
            // Infos refers to the very object ErrorInfos returned, so the Clear below empties that
            // object too, and whatever later fills it appears in this grid.
            Infos = ManagerService.ErrorInfos;

            // Locks on the collection instance itself, which only excludes other code that locks
            // the same instance.
            lock (Infos)
            {
                Infos.Clear();

                // The grid starts with one blank ErrorInfoModel instead of an empty list.
                Infos.Add(new ErrorInfoModel());
            }

            //数据源绑定
            Datas = new RealTimeSource()
            {
                DataSource = Infos
            };
        }

        /// <summary>
        /// 打开动作
        /// </summary>
        public Action<CFuncModel, GotoLineModel> OpenAction { get; set; }

        /// <summary>
        /// 信息集合
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<ErrorInfoModel> Infos { get; set; }

        /// <summary>
        /// 实时数据
        /// </summary>
        public RealTimeSource Datas { get; set; }

        /// <summary>
        /// 网格视图指示模型
        /// </summary>
        public GridIndicatorModel GridIndicatorModel { get; set; }

        /// <summary>
        /// 管理服务
        /// </summary>
        public ITacticManagerService ManagerService { get; set; }


        /// <summary>
        /// 打开命令
        /// </summary>
        public DelegateCommand<object> OpenCommand { get; set; }

        /// <summary>
        /// 选中改变命令
        /// </summary>
        public DelegateCommand<object> SelectedChangedCommand { get; set; }

        private void Open_Executed(object obj)
        {
            // Anything that is not a RealTimeProxyForObject becomes null, GetTacticBySelected
            // returns null, and the command does nothing.
            RealTimeProxyForObject _Model = obj as RealTimeProxyForObject;

            // Stays 0 unless GetTacticBySelected gets as far as reading LineNum.
            int nLine = 0;
            CFuncModel model = GetTacticBySelected(_Model, ref nLine);
            if(model == null)
            {
                return;
            }

            if (model.IsSrcCodeEmpty)
            {
                // The noun in the message depends on TacticsCategory: Func gives the function
                // wording, and every other category gives the formula wording.
                MessageBoxService.ShowMessage($"不能打开无源码{(model.TacticsCategory == ETacticsCategory.Func ? "函数" : "公式")}！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }
            if (model.IsSrcCodeInvisible)
            {
                MessageBoxService.ShowMessage($"不能打开密文源码{(model.TacticsCategory == ETacticsCategory.Func ? "函数" : "公式")}！", "提示", MessageButton.OK, MessageIcon.Information);
                return;
            }

            // If no OpenAction is assigned, the tactic is still looked up but nothing is opened.
            if(OpenAction != null)
            {
                OpenAction(model,new GotoLineModel()
                {
                    Type = EGotoLineType.SelectLine,
                    Line = nLine
                });
            }
        }

        private void SelectedChanged_Executed(object obj)
        {
        }

        private CFuncModel GetTacticBySelected(RealTimeProxyForObject _Model, ref int nLine)
        {
            if (_Model == null || _Model.Content == null)
            {
                return null;
            }

            // Each column is found by its descriptor Name. A missing column yields a default pair
            // whose Value is null. The Author value is later passed as the third argument of
            // GetStrategy.
            KeyValuePair<RealTimePropertyDescriptor, object> returnType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "Author").FirstOrDefault();
            KeyValuePair<RealTimePropertyDescriptor, object> codeType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "Code").FirstOrDefault();

            KeyValuePair<RealTimePropertyDescriptor, object> nTacticType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "TacticType").FirstOrDefault();
            KeyValuePair<RealTimePropertyDescriptor, object> nLineType = ((Dictionary<RealTimePropertyDescriptor, object>)_Model.Content).Where(n => n.Key.Name == "LineNum").FirstOrDefault();

            string strCode = codeType.Value as string;
            // TacticType is unboxed before the Code check, so every row that reaches this line
            // must carry a NativeStrategyType value.
            NativeStrategyType strategyType = (NativeStrategyType)nTacticType.Value;
            if (string.IsNullOrEmpty(strCode))
            {
                return null;
            }

            string strDefine = returnType.Value as string;
            if(strDefine == null)
            {
                strDefine = string.Empty;
            }

            // LineNum must hold a boxed int for rows that have non-empty Code.
            nLine = (int)nLineType.Value;

            // The flag is true only for EStrategyType_UserFunction or EStrategyType_UserFormula.
            // Any other strategy type passes false.
            return ManagerService.GetStrategy(strCode, strategyType == NativeStrategyType.EStrategyType_UserFunction || strategyType == NativeStrategyType.EStrategyType_UserFormula,
                strDefine);
        }

        /// <summary>
        /// With disposing false only the flag is set. The RealTimeSource is released only on the
        /// Dispose(true) path.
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
