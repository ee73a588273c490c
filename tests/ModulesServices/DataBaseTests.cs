using System;
using System.Data.SQLite;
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

        // 历史消息 counts the messages of a page; afterwards another client on the same message file can still write.
        [Fact]
        public void RecordCount_LeavesTheMessageFileWritableForAnotherConnection()
        {
            DataBaseConnection.InitDataBase();
            ClientMessageDAL.InsertClientMsg(new ClientMsgEntity { UserName = user, MsgType = 2, MsgLevel = 1, MsgTime = DateTime.Now, MsgContent = "one", TerminalType = 1 });
            ClientMessageDAL.InsertClientMsg(new ClientMsgEntity { UserName = user, MsgType = 2, MsgLevel = 1, MsgTime = DateTime.Now, MsgContent = "two", TerminalType = 1 });

            Assert.Equal(2, ClientMessageDAL.GetRecordCount(user, "2", null));

            using (var other = new SQLiteConnection(DataBaseConnection.DBConnection.ConnectionString))
            {
                other.Open();
                using (var cmd = new SQLiteCommand("INSERT INTO ClientMessages (UserName, MsgType, MsgContent) VALUES (@UserName, 2, 'three')", other))
                {
                    cmd.CommandTimeout = 1;
                    cmd.Parameters.AddWithValue("@UserName", user);
                    Assert.Equal(1, cmd.ExecuteNonQuery());
                }
            }
            Assert.Equal(3, ClientMessageDAL.GetRecordCount(user, "2", null));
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
