/*
 * Provides the single SQLite connection that the data-access classes share. The connection is
 * created from the dbConnectionString app setting and opened the first time it is requested.
 * InitDataBase sets up the message and module-usage tables at startup. ResetSeqTable and
 * IsFieldExist are schema helpers that go through the same connection; CheckField in
 * ClientMessageDAL uses IsFieldExist.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Text;
using torsafen;
using CyvaNix.Common;

namespace BriviVik.Modules.Services
{
    public class DataBaseConnection
    {
        /// <summary>
        /// Read once, when the type is initialized, from the application configuration.
        /// </summary>
        private static string connectionStr = ConfigurationManager.AppSettings["dbConnectionString"];

        /// <summary>
        /// volatile so that the unlocked null check in the getter sees a fully constructed
        /// connection published by another thread.
        /// </summary>
        private static volatile SQLiteConnection dbConnection;
        private static readonly object lockHelper = new object();
        public static SQLiteConnection DBConnection
        {
            get
            {
                if (dbConnection == null)
                {
                    //取本地应用程序目录所在路径
                    string configPath = ConfigurationManager.AppSettings["ConfigPath"];
                    // Makes sure the ConfigPath directory exists before the connection is opened.
                    if (!Directory.Exists(configPath))
                    {
                        Directory.CreateDirectory(configPath);
                    }

                    // Double-checked: the lock lets only one thread create the connection. Open is
                    // called only on a path where the field was null on entry, so a connection
                    // that has since closed is returned without being reopened.
                    lock (lockHelper)
                    {
                        if (dbConnection == null)
                            dbConnection = new SQLiteConnection(connectionStr);

                        if (dbConnection.State != ConnectionState.Open)
                        {
                            dbConnection.Open();
                        }
                    }
                }
                return dbConnection;
            }
        }
        
        /// <summary>
        /// 程序启动时调用:初始化消息记录表、模块使用情况表
        /// </summary>
        public static void InitDataBase()
        {
            ClientMessageDAL.InitClientDB();
            ModuleUsageDAL.CreateTableModuleUsage();
        }
        
        /// <summary>
        /// 重置表的sequence
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public static CallResult ResetSeqTable(string tableName)
        {
            CallResult result = new CallResult();
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();

            strSql.Append("UPDATE sqlite_sequence Set seq=@seq");
            strSql.Append(" WHERE name = @name");
            SQLiteParameter spSeq = new SQLiteParameter("@seq", DbType.Int64);
            spSeq.Value = 0;
            sqlParamList.Add(spSeq);
            sqlParamList.Add(new SQLiteParameter("@name", tableName));
            try
            {
                SQLiteHelper.ExecuteNonQuery(DBConnection, strSql.ToString(), CommandType.Text, sqlParamList.ToArray());
                result.errCode = 0;
            }
            catch (Exception exp)
            {
                result.errCode = -1;
                result.errMsg = exp.Message;
            }
            return result;
        }

        /// <summary>
        /// 判断该表指定字段是否存在
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public static bool IsFieldExist(string tableName, string fieldName)
        {
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();
            strSql.Append("SELECT sql FROM sqlite_master");
            strSql.Append(" WHERE name = @TableName");
            sqlParamList.Add(new SQLiteParameter("@TableName", tableName));

            DbDataReader reader = null;
            string sql = string.Empty;
            try
            {
                reader = SQLiteHelper.ExecuteReader(DBConnection, strSql.ToString(), CommandType.Text, sqlParamList.ToArray());
                if (reader == null)
                {
                    return false;
                }

                // If several rows match, only the last one's sql text is kept.
                while (reader.Read())
                {
                    sql = reader["sql"] != DBNull.Value ? reader["sql"] as string : string.Empty;
                }
            }
            finally
            {
                reader.Close();
            }

            if (!string.IsNullOrEmpty(sql) && sql.Contains(fieldName))
            {
                return true;
            }

            return false;
        }
    }
}
