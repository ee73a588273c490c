/*
 * Stores, queries and prunes client message records in the ClientMessages table, using the shared
 * SQLite connection from DataBaseConnection. InitClientDB is meant to run first: it creates the
 * table when it is missing and, through CheckField, adds the MsgLevel and TerminalType columns
 * when they are absent. Query methods build SQL text with named parameters, and BuildMsgTypeParams
 * adds its own parameters to the caller's list; QueryMsgEntities then maps the rows to entities.
 * Inserts and deletes report through CallResult with errCode 0 or -1 instead of throwing, and
 * reads log failures and return what they have.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using torsafen;
using BriviVik.Modules.Entities;
using CyvaNix.Common;
using CyvaNix.Log;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 操作ClientMessage表
    /// </summary>
    public class ClientMessageDAL
    {
        #region 字段、属性
        /// <summary>
        /// Table name passed to IsFieldExist and to the ALTER TABLE in CheckField; the SQL strings
        /// elsewhere spell the name out themselves.
        /// </summary>
        private const string TableName = "ClientMessages";
        
        private const string IDField = "ID";
        private const string UserNameField = "UserName";
        private const string MsgTypeField = "MsgType";
        private const string MsgLevelField = "MsgLevel";
        private const string MsgTimeField = "MsgTime";
        private const string MsgContentField = "MsgContent";
        private const string TerminalTypeField = "TerminalType";        
        private static readonly string SelectFromSql = "SELECT * FROM ClientMessages";
        private static readonly string DeleteFromSql = "DELETE FROM ClientMessages";
        #endregion


        #region 建表
        /// <summary>
        /// Rebuilds the table from scratch, so any existing ClientMessages rows are lost. Failures
        /// are only logged, so callers cannot tell whether the table now exists.
        /// </summary>
        private static void CreateTableClientMessages()
        {
            // The DROP comes first so that the batch also works when a table by this name is
            // present. The AUTOINCREMENT key is what causes SQLite to keep a sqlite_sequence row,
            // which InitClientDB probes and ResetSeqTable updates.
            string strSql = "DROP TABLE IF EXISTS [ClientMessages];" + "CREATE TABLE [ClientMessages] ([ID] INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL," +
                              "[UserName] VARCHAR(20) NOT NULL,[MsgType] INT,[MsgLevel] INT,[MsgTime] DATETIME,[MsgContent] VARCHAR(500),[TerminalType] INT);" + 
                              "CREATE UNIQUE INDEX [PrimaryGuiD] ON [ClientMessages] ([ID]);";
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


        #region 查询数据
        /// <summary>      
        /// 不区分终端，获取分页查询记录
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="msgType"></param>
        /// <param name="msgContent"></param>
        /// <param name="pageMsgCount"></param>
        /// <param name="pageIndex"></param>
        /// <returns></returns>
        public static List<ClientMsgEntity> GetClientMsgList(string userName, string msgType, string msgContent, long pageMsgCount, long pageIndex = -1)
        {
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();

            // userName is wrapped in % wildcards, so it matches any user name that contains it; an
            // empty userName matches every user.
            strSql.Append(SelectFromSql + " WHERE UserName Like @UserName");
            sqlParamList.Add(new SQLiteParameter("@UserName", "%" + userName + "%"));

            // BuildMsgTypeParams adds one parameter per comma-separated type to sqlParamList and
            // returns their names for the IN list.
            strSql.Append(" AND MsgType IN (" + BuildMsgTypeParams(msgType, sqlParamList) + ")");

            if (!string.IsNullOrEmpty(msgContent))
            {
                strSql.Append(" AND MsgContent Like @MsgContent");
                sqlParamList.Add(new SQLiteParameter("@MsgContent", "%" + msgContent + "%"));
            }

            strSql.Append(" ORDER BY ID DESC");

            if (pageIndex != -1)
            {
                // pageIndex is 1-based. For example, pageMsgCount 20 and pageIndex 3 give LIMIT 20
                // OFFSET 20*2, which skips 40 rows and returns rows 41 to 60 in descending ID
                // order. The default of -1 returns every matching row.
                strSql.Append(string.Format(" LIMIT {0} OFFSET {1}*{2}", pageMsgCount, pageMsgCount, pageIndex - 1));
            }
            
            return QueryMsgEntities(strSql.ToString(), sqlParamList);            
        }

        /// <summary>
        /// 根据参数查询消息记录，但不支持分页查询
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="msgType"></param>
        /// <param name="terminalType"></param>
        /// <param name="beginTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static List<ClientMsgEntity> GetClientMsgList(string userName, int? msgType, int terminalType, DateTime beginTime, DateTime endTime)
        {
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();

            strSql.Append(SelectFromSql + " WHERE UserName Like @UserName");
            sqlParamList.Add(new SQLiteParameter("@UserName", "%" + userName + "%"));

            if (msgType != null)
            {
                strSql.Append(" AND MsgType = @MsgType");
                sqlParamList.Add(new SQLiteParameter("@MsgType", msgType));
            }

            // A negative terminalType turns the terminal filter off.
            if (terminalType >= 0)
            {
                // Bit-mask test: the row passes only if every bit of terminalType is set in its
                // TerminalType. terminalType 4 matches a stored 6 (4|2) but not a stored 2.
                // terminalType 0 matches every non-null value, because x & 0 is 0.
                strSql.Append(" AND TerminalType & @TerminalType = @TerminalType");
                sqlParamList.Add(new SQLiteParameter("@TerminalType", terminalType));
            }

            // Arguments given in reverse order are swapped, so a begin later than the end still
            // produces a valid inclusive window rather than an empty result.
            var begin = beginTime < endTime ? beginTime : endTime;
            var end = beginTime < endTime? endTime : beginTime;
            strSql.Append(" AND MsgTime >= @BeginTime");
            strSql.Append(" AND MsgTime <= @EndTime");            
            sqlParamList.Add(new SQLiteParameter("@BeginTime", begin));
            sqlParamList.Add(new SQLiteParameter("@EndTime", end));

            strSql.Append(" ORDER BY ID DESC");
            return QueryMsgEntities(strSql.ToString(), sqlParamList);
        }

        /// <summary>
        /// 将以逗号分隔的消息类型转换为参数列表
        /// </summary>
        /// <param name="msgType"></param>
        /// <param name="sqlParamList"></param>
        /// <returns></returns>
        private static string BuildMsgTypeParams(string msgType, List<SQLiteParameter> sqlParamList)
        {
            if (string.IsNullOrEmpty(msgType))
            {
                return string.Empty;
            }

            string[] types = msgType.Split(',');
            StringBuilder paraNames = new StringBuilder();
            for (int i = 0; i < types.Length; i++)
            {
                // Names are indexed by position, so each parameter name in one query is unique;
                // the prefix differs from the other parameters the callers add.
                string paraName = string.Format("@{0}{1}", MsgTypeField, i);
                string typeStr = types[i].Trim();
                long typeValue;
                // Numeric entries are bound as long so they compare as integers against the INT
                // column; anything else is bound as text.
                object value = long.TryParse(typeStr, out typeValue) ? (object)typeValue : typeStr;

                if (i > 0)
                {
                    paraNames.Append(",");
                }
                paraNames.Append(paraName);
                sqlParamList.Add(new SQLiteParameter(paraName, value));
            }

            return paraNames.ToString();
        }

        /// <summary>
        /// Runs strSql with the parameters and turns each row into a ClientMsgEntity. If an
        /// exception occurs, it is logged and the entities read before the failure are still
        /// returned, so an empty list can mean no matches or an early error.
        /// </summary>
        private static List<ClientMsgEntity> QueryMsgEntities(string strSql, List<SQLiteParameter> sqlParamList)
        {
            List<ClientMsgEntity> list = new List<ClientMsgEntity>();
            try
            {
                using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, strSql, CommandType.Text, sqlParamList.ToArray()))
                {
                if (reader == null)
                {
                    return list;
                }

                while (reader.Read())
                {
                    var msgEntity = new ClientMsgEntity();
                    // NULL columns become 0, an empty string or a null int?; the casts expect the
                    // provider to return Int64 for the INTEGER key and Int32 for the INT columns.
                    msgEntity.ID = reader[IDField] != DBNull.Value ? (long)reader[IDField] : 0;
                    msgEntity.UserName = reader[UserNameField] != DBNull.Value ? reader[UserNameField] as string : string.Empty;
                    msgEntity.MsgType = reader[MsgTypeField] == DBNull.Value? (int?)null : (int?)reader[MsgTypeField];
                    msgEntity.MsgLevel = reader[MsgLevelField] == DBNull.Value ? (int?)null : (int?)reader[MsgLevelField];
                    // MsgTime is assigned only when the column is non-null, so a NULL time leaves
                    // the entity's default value in place.
                    if (reader[MsgTimeField] != DBNull.Value)
                    {
                        msgEntity.MsgTime = Convert.ToDateTime(reader[MsgTimeField]);
                    }
                    
                    msgEntity.TerminalType = reader[TerminalTypeField] != DBNull.Value ? Convert.ToInt32(reader[TerminalTypeField])
                        : 0;                    
                    msgEntity.MsgContent = reader[MsgContentField] as string;

                    list.Add(msgEntity);
                }
                }
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
            }
            return list;
        }
        #endregion
       

        #region 添加数据
        /// <summary>
        /// 批量插入数据
        /// </summary>
        /// <param name="msgList"></param>
        /// <returns></returns>
        public static CallResult InsertClientMsgList(List<ClientMsgEntity> msgList)            
        {
            CallResult result = new CallResult();
            using (SQLiteTransaction tranx = DataBaseConnection.DBConnection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted))
            {
                try
                {
                    // This check runs after the transaction has begun; returning early disposes
                    // the transaction uncommitted and hands back a CallResult whose fields were
                    // never set here.
                    if (msgList == null || msgList.Count <= 0)
                    {
                        return result;
                    }

                    string strSql = GetInsertSql();
                    foreach (var msg in msgList)
                    {
                        SQLiteParameter[] parm = GetInsertSqlParams(msg);

                        // A new command is created for each entity, but each one is enlisted in
                        // the same transaction.
                        using (SQLiteCommand command = new SQLiteCommand(strSql, DataBaseConnection.DBConnection, tranx))
                        {
                            command.Parameters.AddRange(parm);
                            command.ExecuteNonQuery();
                        }
                    }
                    tranx.Commit();
                    result.errCode = 0;
                }
                catch (Exception exp)
                {
                    tranx.Rollback();
                    Logger.Error(exp.Message);
                    result.errCode = -1;
                    result.errMsg = exp.Message;
                }
            }
            
            return result;
        }

        /// <summary>
        /// 插入记录
        /// </summary>
        /// <param name="clientMsgEntity"></param>
        /// <returns></returns>
        public static CallResult InsertClientMsg(ClientMsgEntity clientMsgEntity)            
        {
            CallResult result = new CallResult();
            if (clientMsgEntity == null)            
            {
                return result;
            }

            string strSql = GetInsertSql();    
            SQLiteParameter[] parm = GetInsertSqlParams(clientMsgEntity);            
            try
            {
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, strSql, CommandType.Text, parm);
                result.errCode = 0;
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
                result.errCode = -1;
                result.errMsg = exp.Message;
            }      
            return result;
        }

        private static string GetInsertSql()
        {
            // ID is left out so that SQLite's AUTOINCREMENT assigns it; a caller-set ID on the
            // entity is ignored.
            string strSql = "INSERT INTO ClientMessages(UserName,MsgType,MsgLevel,MsgTime,MsgContent,TerminalType)" +
                                            "VALUES(@UserName,@MsgType,@MsgLevel,@MsgTime,@MsgContent,@TerminalType)";

            return strSql;
        }

        /// <summary>
        /// Parameter names must match those in GetInsertSql; null entity properties are bound as
        /// given.
        /// </summary>
        private static SQLiteParameter[] GetInsertSqlParams(ClientMsgEntity clientMsg)
        {
            SQLiteParameter[] parm = new SQLiteParameter[]
            {
                new SQLiteParameter("@UserName" ,clientMsg.UserName),
                new SQLiteParameter("@MsgType" ,clientMsg.MsgType),
                new SQLiteParameter("@MsgLevel" ,clientMsg.MsgLevel),
                new SQLiteParameter("@MsgTime" ,clientMsg.MsgTime),
                new SQLiteParameter("@MsgContent" ,clientMsg.MsgContent),
                new SQLiteParameter("@TerminalType", clientMsg.TerminalType),
            };

            return parm;
        }
        #endregion



        #region 删除记录
        /// <summary>
        /// 根据消息列表删除指定的消息
        /// </summary>
        /// <param name="msgList"></param>
        /// <param name="userName"></param>
        /// <returns></returns>
        public static CallResult DeleteMsg(IList<ClientMsgEntity> msgList, string userName)
        {
            CallResult result = new CallResult();
            
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();
            strSql.Append(DeleteFromSql);

            bool isHasParam = false;
            if (msgList != null && msgList.Count > 0)
            {
                string idListStr = string.Empty;
                string idParaStr = string.Empty;
                                
                for (int i = 0; i < msgList.Count; i++)
                {
                    idParaStr = string.Format("@{0}{1}", IDField, i);
                    // Each name is followed by a comma, and the trailing one is trimmed
                    // afterwards. IDs 7 and 9 give "WHERE ID IN(@ID0,@ID1) AND UserName =
                    // @UserName".
                    idListStr = idListStr + idParaStr + ",";
                    sqlParamList.Add(new SQLiteParameter(idParaStr, msgList[i].ID));
                }

                idListStr = idListStr.Trim(',');
                strSql.Append(" WHERE ID IN(" + idListStr + ")");
                isHasParam = true;
            }
            
            // No ID list means the user-name condition has to start the WHERE clause; otherwise it
            // is joined to the ID condition with AND.
            if(!isHasParam)
            {
                strSql.Append(" WHERE UserName = @UserName");
                sqlParamList.Add(new SQLiteParameter("@UserName", userName));
                isHasParam = true;
            }
            else
            {
                strSql.Append(" AND UserName = @UserName");
                sqlParamList.Add(new SQLiteParameter("@UserName", userName));
            }

            try
            {
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, strSql.ToString(), CommandType.Text, sqlParamList.ToArray());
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
        /// 删除至今几天前的消息记录
        /// </summary>
        /// <param name="days"></param>
        /// <returns></returns>
        public static CallResult DeleteMsgByDays(int days)
        {
            CallResult result = new CallResult();
            
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();

            var nowTime = DateTime.Now.AddDays(days * -1);
            // Dropping the time of day makes the cutoff the same for every call made during one
            // day.
            var compareTime = new DateTime(nowTime.Year, nowTime.Month, nowTime.Day);

            strSql.Append(DeleteFromSql + " WHERE MsgTime < @MsgTime");
            sqlParamList.Add(new SQLiteParameter("@MsgTime", compareTime));

            try
            {
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, strSql.ToString(), CommandType.Text, sqlParamList.ToArray());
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
        /// 删除超出规定数量以外的记录
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static CallResult DeleteMsgByNumber(int number)
        {
            CallResult result = new CallResult();

            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();

            strSql.Append(DeleteFromSql + " WHERE ID NOT IN( SELECT ID FROM ClientMessages ORDER BY MsgTime DESC LIMIT @Number)");
            sqlParamList.Add(new SQLiteParameter("@Number", number));

            try
            {
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, strSql.ToString(), CommandType.Text, sqlParamList.ToArray());
                result.errCode = 0;
            }
            catch (Exception exp)
            {
                result.errCode = -1;
                result.errMsg = exp.Message;
            }
            return result;
        }
        #endregion
        
        #region 初始化数据库
        /// <summary>
        /// 初始化数据库，如果没有文件文件则创建新数据库文件;
        /// 如果没有记录消息中心数据的表，就重新建表;
        /// </summary>
        public static void InitClientDB()
        {
            // Reads the file name of the shared connection; evaluating DBConnection also creates
            // and opens the connection if that has not happened yet.
            var curPath = DataBaseConnection.DBConnection.FileName;
            try
            {
                // Looks for the table in sqlite_master; a null reader or an empty result both lead
                // to creating the table.
                DbDataReader objReader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, "select * from sqlite_master where type='table' and name='ClientMessages'", CommandType.Text);
                if (objReader == null)
                {
                    CreateTableClientMessages();
                }
                else
                {
                    int tableMissing = objReader.HasRows ? 0 : 1;
                    objReader.Close();
                    if (tableMissing == 1)
                    {
                        CreateTableClientMessages();
                    }
                }

                // Runs only when the table check above did not throw, and adds any columns the
                // existing table lacks.
                CheckField();
            }
            catch
            {
                //防止dbfile 不存在
            }

            try
            {
                // If the sqlite_sequence query throws, the table is rebuilt. The reader returned
                // here is closed at once.
                SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, "select * from sqlite_sequence where name='ClientMessages'", CommandType.Text).Close();
            }
            catch
            {
                // Recreating the table drops its current rows.
                CreateTableClientMessages();
            }
        }

        //后续升级时，如果有字段更新，在初始化数据库的时候检查，并自动添加字段
        private static void CheckField()
        {
            Action<string, string> AddColumn = (tableName, fieldName) =>
            {
                string fieldType = " INT NULL";
                SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, "ALTER TABLE " + tableName + " ADD COLUMN " + fieldName + " " + fieldType, CommandType.Text);
            };

            try
            {
                if (!DataBaseConnection.IsFieldExist(TableName, MsgLevelField))
                {
                    AddColumn(TableName, MsgLevelField);
                }

                if (!DataBaseConnection.IsFieldExist(TableName, TerminalTypeField))
                {
                    AddColumn(TableName, TerminalTypeField);
                }                
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
            }
        }
        #endregion

        #region 消息中心，获取guid
        //消息中心，获取guid
        public static string GetGuidStr(Guid guid)
        {
            return BitConverter.ToString(guid.ToByteArray()).Replace("-", string.Empty);
        }
        #endregion

        #region 记录总数
        /// <summary>
        /// 不区分终端
        /// </summary>
        /// <param name="userName"></param>
        /// <param name="msgType"></param>
        /// <param name="msgContent"></param>
        /// <returns></returns>
        public static long GetRecordCount(string userName, string msgType, string msgContent)
        {
            long retNum = 0;
            StringBuilder strSql = new StringBuilder();
            List<SQLiteParameter> sqlParamList = new List<SQLiteParameter>();

            strSql.Append("SELECT COUNT(ID) FROM ClientMessages");
            strSql.Append(" WHERE UserName Like @UserName");
            sqlParamList.Add(new SQLiteParameter("@UserName", "%" + userName + "%"));

            strSql.Append(" AND MsgType IN (" + BuildMsgTypeParams(msgType, sqlParamList) + ")");

            if (!string.IsNullOrEmpty(msgContent))
            {
                strSql.Append(" AND MsgContent Like @MsgContent");
                sqlParamList.Add(new SQLiteParameter("@MsgContent", "%" + msgContent + "%"));
            }

            try
            {
                using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, strSql.ToString(), CommandType.Text, sqlParamList.ToArray()))
                {
                if (reader == null)
                {
                    return retNum;
                }

                if (reader.Read())
                {
                    retNum = reader.GetInt64(0);
                }
                }
            }
            catch (Exception exp)
            {
                Logger.Error(exp.Message);
            }
            return retNum;
        }
        #endregion
    }
}
