using System;
using System.Linq;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services;
using Xunit;

namespace Tests.ModulesServices
{
    // DataBaseConnection reads ConfigPath and dbConnectionString from the test assembly's App.config (a folder
    // under the working directory); user names are unique per run, so rows of earlier runs do not count.
    public class DataBaseTests
    {
        private readonly string user = "tester_" + Guid.NewGuid().ToString("N");

        [Fact]
        public void InitDataBase_ThenClientMessageInsertAndQuery()
        {
            DataBaseConnection.InitDataBase();
            var msg = new ClientMsgEntity { UserName = user, MsgType = 2, MsgLevel = 1, MsgTime = DateTime.Now, MsgContent = "it's 'quoted'", TerminalType = 1 };

            Assert.Equal(0, ClientMessageDAL.InsertClientMsg(msg).errCode);

            var list = ClientMessageDAL.GetClientMsgList(user, "2", "quoted", 20);
            Assert.Equal("it's 'quoted'", list.Single().MsgContent);
            Assert.Empty(ClientMessageDAL.GetClientMsgList(user, "3", null, 20));
        }

        [Fact]
        public void ModuleUsage_CountsOnlyOpensOfThatDay()
        {
            DataBaseConnection.InitDataBase();
            DateTime now = DateTime.Now;
            ModuleUsageDAL.InsertModuleUsage(new ModuleUsageInfo { UserName = user, ModuleInfo = "K线", OperateType = OperateType.Open, OperateTime = now });
            ModuleUsageDAL.InsertModuleUsage(new ModuleUsageInfo { UserName = user, ModuleInfo = "K线", OperateType = OperateType.Close, OperateTime = now });
            ModuleUsageDAL.InsertModuleUsage(new ModuleUsageInfo { UserName = user, ModuleInfo = "K线", OperateType = OperateType.Open, OperateTime = now.AddDays(-1) });

            var data = ModuleUsageDAL.GetModuleUsageCounts(user, now.Date);
            Assert.Equal(1, data.UsageCount.Single(c => c.ModuleInfo == "K线").UsageCount);
        }
    }
}
