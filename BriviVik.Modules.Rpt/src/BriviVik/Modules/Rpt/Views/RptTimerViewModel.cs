/*
 * A view model that gets a report-timer service from the service locator and sits between it and a
 * view. It forwards the service's progress events to its own ProgressChanged subscribers, with
 * itself as sender. It fills a checkbox grid with one item per account the service reads. New
 * options are saved to an XML settings file and handed to the service. Run checks the options in
 * turn and starts a manual run only if every check passes.
 */
using System;
using System.Collections.Generic;
using BriviVik.Modules.Common.View.Common;
using BriviVik.Modules.Interfaces.Rpt;
using ZenleTec.Modules.Entities.TradeUnit;
using CyvaNix.Common;

namespace BriviVik.Modules.Rpt.Views
{
    public class RptTimerViewModel : LanroVik.TBViewModel
    {
        /// <summary>
        /// Set in the constructor and set to null by Close; every other member uses it without a
        /// null check, so they must not be called after Close.
        /// </summary>
        private IRptTimerService RptTimerService;

        public event EventHandler<RptTimerProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Read from the service on each access, so it reflects whatever option SetOption last
        /// passed to it.
        /// </summary>
        public BriviVik.Modules.Entities.Rpt.RptTimerOptionModel OptionModel
        {
            get { return RptTimerService.Option; }
        }
        public CheckBoxGridViewModel<RptAccountCheckItem> RptAccountCheckModel { get; private set; } = new CheckBoxGridViewModel<RptAccountCheckItem>();

        public RptTimerViewModel()
        {
            RptTimerService = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<IRptTimerService>();
            // Close removes this handler, so the service's event no longer holds a delegate to
            // this instance.
            RptTimerService.ProgressChanged += RptTimerService_ProgressChanged;
            BindAccountList();
        }

        private void RptTimerService_ProgressChanged(object sender, RptTimerProgressEventArgs e)
        {
            RaiseProgressChanged(e);
        }

        public void Close()
        {
            if (RptTimerService!=null)
            {
                RptTimerService.ProgressChanged -= RptTimerService_ProgressChanged;
                RptTimerService = null;
            }
        }
        private void BindAccountList()
        {
            var datas = new List<RptAccountCheckItem>();
            foreach (var model in RptTimerService.ReadAccountList())
            {
                datas.Add(new RptAccountCheckItem() { Caption = model.UserId });
            }
            // Culture-sensitive compare on Caption, e.g. user ids "b2","a1" end up as "a1","b2".
            datas.Sort((a, b) => { return string.Compare(a.Caption,b.Caption); });
            RptAccountCheckModel.SetDatas(datas, false);
        }

        public void SetOption(BriviVik.Modules.Entities.Rpt.RptTimerOptionModel optionModel)
        {
            // The file is written before the service receives the option; the account list is then
            // rebuilt from the service.
            BriviVik.Common.Serializer.XmlSerializerToFile(optionModel,BriviVik.Common.SystemConfig.RptTimerSettingsFile);
            RptTimerService.SetOption(optionModel);
            BindAccountList();
        }

        public void Run()
        {
            // Checks run in order and stop at the first failure, so only one warning is shown per
            // call.
            if (string.IsNullOrEmpty(OptionModel.XLSPath))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "XLS路径不可为空");
                return;
            }
            if (string.IsNullOrEmpty(OptionModel.SavePath))
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "保存路径不可为空");
                return;
            }
            // Only the date part is compared, so any time on today still passes.
            if (OptionModel.RangeStart.Date>DateTime.Today)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "起始日期不能大于今天");
                return;
            }
            if (RptAccountCheckModel.CheckItems.Count==0)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Warning, "请先添加产生报告的账户");
                return;
            }
            // Stops a second run from starting while one is in progress.
            if (RptTimerService.IsRunning)
            {
                ClientMessage.ShowMessage("提示", torsafen.ENotifyMsgType.G_MSG_MESSAGE_BOX, torsafen.ENotifyMsgLevel.Prompt, "报告正在生成中，请稍候.....");
                return;
            }
            RptTimerService.ManualRun();
        }

        private void RaiseProgressChanged(RptTimerProgressEventArgs eventArgs)
        {
            // Safe with no subscribers; the sender is this view model, not the service.
            ProgressChanged?.Invoke(this, eventArgs);
        }
    }

    /// <summary>
    /// BindAccountList sets only Caption, leaving Index and Memo at their defaults.
    /// </summary>
    public class RptAccountCheckItem : NormalCheckItem
    {
        public long Index { get; set; }
        public string Memo { get; set; }
    }
}
