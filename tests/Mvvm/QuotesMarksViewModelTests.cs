using System.Collections.Generic;
using BriviVik.Modules.Common.ViewModel;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using DevExpress.Mvvm;
using torsafen;
using Xunit;

namespace Tests.Mvvm
{
    [Collection("Messenger")]
    public class QuotesMarksViewModelTests
    {
        // With nothing ticked, OK warns through the messenger and keeps the dialog open; the remark
        // radio buttons notify each other's change.
        [Fact]
        public void OkWithoutChoiceWarnsAndRemarkModeNotifies()
        {
            var vm = new QuotesMarksViewModel();
            vm.InitData(new List<TickDeepLevelEntity>());
            var changed = new List<string>();
            vm.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            bool closed = false;
            vm.ClosingRequest += (s, e) => closed = true;
            var recipient = new object();
            var shown = new List<IndicatorInfo>();
            Messenger.Default.Register<IndicatorInfo>(recipient, shown.Add);

            vm.OkCmd.Execute(null);
            vm.IsAppend = true;
            Messenger.Default.Unregister<IndicatorInfo>(recipient);

            Assert.Contains(shown, m => m.MsgLevel == ENotifyMsgLevel.Warning && m.StatusInfo == "请勾选要修改的标记或备注方式");
            Assert.False(closed);
            Assert.Equal(new[] { "IsAppend", "IsCover" }, changed);
            Assert.False(vm.IsCover);
        }
    }
}
