using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using BriviVik.Modules.Entities;
using BriviVik.Modules.Services.Futures;
using CyvaNix.Common;
using CyvaNix.Log;
using torsafen;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 操作ModuleUsage表:记录模块的打开、关闭、激活
    /// </summary>
    public class ModuleUsageDAL
    {
        #region 建表
        public static void CreateTableModuleUsage()
        {
            string strSql = "CREATE TABLE IF NOT EXISTS [ModuleUsage] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                            "[UserName] VARCHAR(20) NOT NULL,[ModuleInfo] VARCHAR(100),[OperateType] INT,[OperateTime] DATETIME);";
            try
            {
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, strSql, CommandType.Text);
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
            }
        }
        #endregion

        #region 增删查
        public static CallResult InsertModuleUsage(ModuleUsageInfo moduleUsage)
        {
            CallResult result = new CallResult();
            string strSql = "INSERT INTO ModuleUsage (UserName,ModuleInfo,OperateType,OperateTime) VALUES (@UserName,@ModuleInfo,@OperateType,@OperateTime)";
            SQLiteParameter[] parm = new SQLiteParameter[]
            {
                new SQLiteParameter("@UserName", moduleUsage.UserName),
                new SQLiteParameter("@ModuleInfo", moduleUsage.ModuleInfo),
                new SQLiteParameter("@OperateType", (int)moduleUsage.OperateType),
                new SQLiteParameter("@OperateTime", moduleUsage.OperateTime),
            };
            try
            {
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, strSql, CommandType.Text, parm);
                result.errCode = 0;
            }
            catch (Exception exp)
            {
                result.errCode = -1;
                result.errMsg = exp.Message;
                Logger.Error(exp.Message);
            }
            return result;
        }

        /// <summary>
        /// 某用户某天各模块的打开次数(访问量)
        /// </summary>
        public static ModuleUsageData GetModuleUsageCounts(string userName, DateTime date)
        {
            ModuleUsageData data = new ModuleUsageData() { Date = date, UserName = userName };
            string strSql = "SELECT ModuleInfo, COUNT(*) AS UsageCount FROM ModuleUsage WHERE UserName = @UserName AND OperateType = @OperateType" +
                            " AND OperateTime >= @BeginTime AND OperateTime < @EndTime GROUP BY ModuleInfo";
            SQLiteParameter[] parm = new SQLiteParameter[]
            {
                new SQLiteParameter("@UserName", userName),
                new SQLiteParameter("@OperateType", DbType.Int32) { Value = (int)OperateType.Open },
                new SQLiteParameter("@BeginTime", date.Date),
                new SQLiteParameter("@EndTime", date.Date.AddDays(1)),
            };
            try
            {
                using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, strSql, CommandType.Text, parm))
                {
                    while (reader.Read())
                    {
                        data.UsageCount.Add(new ModuleUsageCount() { ModuleInfo = reader["ModuleInfo"] as string, UsageCount = Convert.ToInt32(reader["UsageCount"]) });
                    }
                }
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
            }
            return data;
        }

        /// <summary>
        /// 上传该用户记录的模块操作，成功后删除已上传的记录
        /// </summary>
        public static void UploadModuleOperationData(string userName)
        {
            List<NativeModuleOperation> operations = new List<NativeModuleOperation>();
            long maxId = 0;
            try
            {
                SQLiteParameter[] parm = new SQLiteParameter[] { new SQLiteParameter("@UserName", userName) };
                using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, "SELECT * FROM ModuleUsage WHERE UserName = @UserName ORDER BY ID", CommandType.Text, parm))
                {
                    while (reader.Read())
                    {
                        maxId = Convert.ToInt64(reader["ID"]);
                        operations.Add(new NativeModuleOperation()
                        {
                            utcTime = NormalCommon.DateTimeToTimett(Convert.ToDateTime(reader["OperateTime"])),
                            name = reader["ModuleInfo"] as string,
                            operation = ((OperateType)Convert.ToInt32(reader["OperateType"])).GetDescription(),
                        });
                    }
                }
                if (operations.Count == 0)
                {
                    return;
                }
                NativeError error = DataManager.Instance.AuthenService.UploadModuleOperationStat(operations);
                if (!error.Succcess)
                {
                    Logger.Warn("UploadModuleOperationData " + error.note);
                    return;
                }
                SQLiteParameter[] delParm = new SQLiteParameter[] { new SQLiteParameter("@UserName", userName), new SQLiteParameter("@ID", maxId) };
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, "DELETE FROM ModuleUsage WHERE UserName = @UserName AND ID <= @ID", CommandType.Text, delParm);
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
            }
        }
        #endregion
    }
}
