/*
 * Keeps authorization-code records in a SQLite table keyed by user name, with password, id, code
 * and email on each row. Writers pass parallel arrays of column names and values to InsertCore or
 * UpdateCore. These build the statement text from the names, bind each value as an @-named
 * SQLiteParameter, and run it on the shared DataBaseConnection.DBConnection through SQLiteHelper.
 * Reads map rows through ReadFromDbReader, and schema setup either creates the table or adds
 * missing columns. Every public method except GetAllAuthCodes is marked obsolete as an error, so
 * calling one fails to compile unless the caller is itself obsolete.
 */
using System;
using CyvaNix.Log;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data.Common;
using System.Data;
using BriviVik.Modules.Entities;
using CyvaNix;
using CyvaNix.Common;
using torsafen;

namespace BriviVik.Modules.Services
{
     /// <summary>
     /// 授权码管理数据管理
     /// </summary>
     public static class AuthCodeManagerDAL
     {
          /// <summary>
          /// 表名
          /// </summary>
          private const string TableName = "AuthCodeInfo";
          /// <summary>
          /// Each name serves as an SQL identifier, as a parameter name after an @ prefix, and as a
          /// data reader key, so it must match the column defined in CreateTableSql exactly.
          /// </summary>
          private const string UserNameColumn = "UserName";
          private const string PasswordColumn = "Password";
          private const string AuthIdColumn = "AuthId";
          private const string AuthCodeColumn = "AuthCode";
          private const string EmailColumn = "Email";

          /// <summary>
          /// Yields a row only when the table exists; CreateTableAuthCodeInfo reads an empty result
          /// as a missing table.
          /// </summary>
          private static readonly string GetTableSql = "select * from sqlite_master where type='table' and name='AuthCodeInfo'";
          /// <summary>
          /// Runs only after GetTableSql found no table, so the drop has nothing to remove there;
          /// the UserName primary key allows one row per user.
          /// </summary>
          private static readonly string CreateTableSql = @"DROP TABLE IF EXISTS [AuthCodeInfo]; CREATE TABLE [AuthCodeInfo] ([UserName]  VARCHAR(20) PRIMARY KEY NOT NULL,[Password] VARCHAR(200) NOT NULL,[AuthId] VARCHAR(200) NULL,[AuthCode] VARCHAR(200) NOT NULL,[Email] VARCHAR(100) NULL);";

          /// <summary>
          /// EnsureFields runs this statement and the next one only when the table lacks that
          /// column.
          /// </summary>
          private static readonly string AddEmailSql = "ALTER TABLE AuthCodeInfo ADD COLUMN Email VARCHAR(100) NULL";
          private static readonly string AddAuthIdSql = "ALTER TABLE AuthCodeInfo ADD COLUMN AuthId VARCHAR(200) NULL";


          /// <summary>
          /// Yields at most one row, since UserName is the primary key.
          /// </summary>
          private static readonly string SelectSql = "SELECT * FROM AuthCodeInfo WHERE UserName = @UserName";
          private static readonly string SelectAllSql = "SELECT * FROM AuthCodeInfo WHERE 1=1";

          /// <summary>
          /// 创建数据库表
          /// </summary>
          [Obsolete("不再需要建表或改表结构，授权码数据都将迁移到dc配置数据库", true)]
          internal static void CreateTableAuthCodeInfo()
          {
               // Failures in the lookup or the schema changes are logged by message only and are
               // not rethrown.
               try
               {
                    using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, GetTableSql, CommandType.Text))
                    {
                         if (reader != null)
                         {
                              if (!reader.HasRows)
                              {
                                   ExecuteNonQuery(CreateTableSql);
                                   // The freshly created table already has all five columns, so
                                   // returning here skips EnsureFields.
                                   return;

                              }
                              // The table exists, so Email and then AuthId are added if missing;
                              // present columns and their data stay as they are.
                              EnsureFields();
                         }
                    }
               }
               catch (Exception ex)
               {
                    Logger.Error(ex.Message);
               }
          }

          /// <summary>
          /// 表创建新字段
          /// </summary>
          private static void EnsureFields()
          {
               // Runs the ALTER only when IsFieldExist reports the column absent, so EnsureFields
               // can run repeatedly without changing a complete table.
               void EnsureField(string columnName, string sql)
               {
                    if (!DataBaseConnection.IsFieldExist(TableName, columnName))
                    {
                         ExecuteNonQuery(sql);
                    }
               }
               EnsureField(EmailColumn, AddEmailSql);
               EnsureField(AuthIdColumn, AddAuthIdSql);
          }

          private static void ExecuteNonQuery(string sql)
          {
               SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, sql, CommandType.Text);
          }

          private static string CreateInsertSql(string[] columnNames)
          {
               StringBuilder builder = new StringBuilder();
               builder.AppendFormat("INSERT INTO {0}(", TableName);
               for (int i = 0; i < columnNames.Length; i++)
               {
                    if (i != 0)
                    {
                         builder.Append(",");
                    }
                    builder.Append(columnNames[i]);
               }
               builder.Append(") VALUES(");
               for (int i = 0; i < columnNames.Length; i++)
               {
                    if (i != 0)
                    {
                         builder.Append(",");
                    }
                    builder.AppendFormat("@{0}", columnNames[i]);
               }
               builder.Append(")");
               return builder.ToString();
          }

          private static string CreateUpdateSql(string userName, string[] otherColumnNames)
          {
               StringBuilder builder = new StringBuilder();
               builder.AppendFormat("UPDATE {0} SET ", TableName);
               for (int i = 0; i < otherColumnNames.Length; i++)
               {
                    if (i != 0)
                    {
                         builder.Append(",");
                    }
                    builder.AppendFormat("{0}=@{0}", otherColumnNames[i]);

               }
               builder.AppendFormat(" WHERE {0}=@{0}", UserNameColumn);
               return builder.ToString();
          }

          /// <summary>
          /// Pairs names and values by index. values needs at least as many entries as columnNames
          /// or the indexing throws, and extra values are ignored.
          /// </summary>
          private static SQLiteParameter[] CreateParameters(string[] columnNames, string[] values)
          {
               return Enumerable.Range(0, columnNames.Length).Select(x => new SQLiteParameter("@" + columnNames[x], values[x])).ToArray();
          }

          /// <summary>
          /// Returns code 0 with an empty message whenever the statement runs without throwing,
          /// however many rows it affected; exceptions pass to the caller.
          /// </summary>
          private static CallResult ExecuteSqlCore(string sql, SQLiteParameter[] parameters)
          {
               SQLiteHelper.ExecuteNonQuery(DataBaseConnection.DBConnection, sql, CommandType.Text, parameters);
               return new CallResult(0, string.Empty);
          }

          /// <summary>
          /// 插入
          /// </summary>
          /// <param name="columnNames"></param>
          /// <param name="values"></param>
          /// <returns></returns>
          private static CallResult InsertCore(string[] columnNames, string[] values)
          {
               // columnNames and values must line up by position, because each value binds to the
               // placeholder named after the column at the same index.
               string sql = CreateInsertSql(columnNames);
               SQLiteParameter[] pars = CreateParameters(columnNames, values);
               return ExecuteSqlCore(sql, pars);
          }

          /// <summary>
          /// 更新
          /// </summary>
          /// <param name="userName"></param>
          /// <param name="otherColumnNames"></param>
          /// <param name="otherValues"></param>
          /// <returns></returns>
          private static CallResult UpdateCore(string userName, string[] otherColumnNames, string[] otherValues)
          {
               string sql = CreateUpdateSql(userName, otherColumnNames);
               // UserName and its value are appended last so that the WHERE clause's @UserName
               // gets bound. For example, {Password} with {pw} yields parameters @Password=pw and
               // @UserName=userName.
               List<string> columnNames = otherColumnNames.ToList();
               columnNames.Add(UserNameColumn);
               List<string> protoypes = otherValues.ToList();
               protoypes.Add(userName);
               SQLiteParameter[] pars = CreateParameters(columnNames.ToArray(), protoypes.ToArray());
               return ExecuteSqlCore(sql, pars);
          }
          /// <summary>
          /// 更新授权码用户密码
          /// </summary>
          /// <param name="userName"></param>
          /// <param name="passWord"></param>
          /// <returns></returns>
          [Obsolete("请使用`IAuthCodePersister`的方法", true)]
          public static CallResult UpdatePassword(string userName, string passWord)
          {
               try
               {
                    return UpdateCore(userName, new[] { PasswordColumn }, new[] { passWord });
               }
               catch (Exception ex)
               {
                    // Failures come back as code -1 with the exception message and are not logged.
                    return new CallResult(-1, ex.Message);
               }
          }
          /// <summary>
          /// 更新授权码信息
          /// </summary>
          /// <param name="userName"></param>
          /// <param name="authCode"></param>
          /// <param name="email"></param>
          /// <returns></returns>
          private static CallResult UpdateAuthCode(string userName, string authCode, string email)
          {
               // Overwrites AuthCode and Email together, leaving Password and AuthId as stored.
               return UpdateCore(userName, new[] { AuthCodeColumn, EmailColumn }, new[] { authCode, email });
          }

          /// <summary>
          /// 查找授权码用户
          /// </summary>
          /// <param name="userName"></param>
          /// <returns></returns>
          [Obsolete("请使用`IAuthCodePersister`的方法", true)]
          public static AuthCodeInfo GetAuthCodeInfo(string userName)
          {
               try
               {
                    string sql = SelectSql;
                    SQLiteParameter[] parameters = CreateParameters(new[] { UserNameColumn }, new[] { userName });
                    using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, sql, CommandType.Text, parameters))
                    {
                         if (reader == null)
                         {
                              return null;
                         }
                         if (reader.Read())
                         {
                              return ReadFromDbReader(reader);
                         }
                         return null;
                    }
               }
               catch (Exception ex)
               {
                    // A null reader, no matching row and an exception all give null; only the
                    // exception is logged, at error level.
                    Logger.Error(ex.Message);
                    return null;
               }

          }

          /// <summary>
          /// 查找授权码用户
          /// </summary>
          /// <returns></returns>
          public static IEnumerable<AuthCodeInfo> GetAllAuthCodes()
          {
               try
               {
                    string sql = SelectAllSql;
                    using (DbDataReader reader = SQLiteHelper.ExecuteReader(DataBaseConnection.DBConnection, sql, CommandType.Text))
                    {
                         if (reader == null)
                         {
                              return Enumerable.Empty<AuthCodeInfo>();
                         }
                         // Rows are copied into a list before the using block disposes the reader,
                         // so the returned sequence stays readable afterwards.
                         List<AuthCodeInfo> list = new List<AuthCodeInfo>();
                         while (reader.Read())
                         {
                              list.Add(ReadFromDbReader(reader));
                         }

                         return list;
                    }
               }
               catch (Exception ex)
               {
                    // Failures are logged as warnings and give an empty sequence, the same result
                    // as an empty table or a null reader.
                    Logger.Warn(ex.Message);
                    return Enumerable.Empty<AuthCodeInfo>();
               }
          }

          /// <summary>
          /// Maps the reader's current row, so it must follow a Read that returned true. A NULL
          /// column becomes an empty string; any other value is cast to string, which throws for a
          /// non-text value.
          /// </summary>
          private static AuthCodeInfo ReadFromDbReader(DbDataReader reader)
          {
               AuthCodeInfo ParseDbReader()
               {
                    string ParseValue(string columnName)
                    {
                         if (reader[columnName] == DBNull.Value)
                         {
                              return string.Empty;
                         }
                         else
                         {
                              return (string)reader[columnName];
                         }
                    }

                    return new AuthCodeInfo()
                    {
                         UserName = ParseValue(UserNameColumn),
                         Password = ParseValue(PasswordColumn),
                         AuthId = ParseValue(AuthIdColumn),
                         AuthCode = ParseValue(AuthCodeColumn),
                         Email = ParseValue(EmailColumn),
                    };
               }
               return ParseDbReader();
          }
          /// <summary>
          /// 表格不存在的时候 插入表格,存在更新表格
          /// </summary>
          /// <param name="userName"></param>
          /// <param name="authId"></param>
          /// <param name="authCode"></param>
          /// <param name="email"></param>
          /// <returns></returns>
          [Obsolete("请使用`IAuthCodePersister`的方法", true)]
          public static CallResult InsertOrUpdateAuthCode(string userName, string authId, string authCode, string email)
          {
               try
               {
                    // Existence is judged by GetAuthCodeInfo, which also returns null after a
                    // logged lookup failure, so such a failure leads to an insert attempt.
                    AuthCodeInfo authCodeInfo = GetAuthCodeInfo(userName);
                    if (authCodeInfo == null)
                    {
                         return InsertCore(new[] { UserNameColumn, AuthIdColumn, AuthCodeColumn, EmailColumn }, new[] { userName, authId, authCode, email });
                    }
                    else
                    {
                         // The update leaves Password as stored and overwrites AuthId, AuthCode
                         // and Email.
                         return UpdateCore(userName, new[] { AuthIdColumn, AuthCodeColumn, EmailColumn }, new[] { authId, authCode, email });
                    }
               }
               catch (Exception ex)
               {
                    Logger.Error(ex.Message);
                    return new CallResult(-1, ex.Message);
               }
          }
          /// <summary>
          /// 确保Info对象不为空, 为空则生成新的Info对象
          /// </summary>
          /// <param name="info"></param>
          /// <param name="userName"></param>
          /// <param name="password"></param>
          /// <returns></returns>
          [Obsolete("请使用`IAuthCodePersister`的方法", true)]
          public static CallResult EnsureAuthInfoCompleted(string userName, string password, ref AuthCodeInfo info)
          {
               // Strips the hyphens from a new GUID's text, leaving 32 hex digits, and returns the
               // first count of them upper-cased, so 6 gives something like 4F0A9C; a count above
               // 32 makes Substring throw.
               string GetRandomWord(int count)
               {
                    string guid = Guid.NewGuid().ToString();
                    string copy = guid.Replace("-", string.Empty);
                    return copy.Substring(0, count).ToUpper();
               }
               // With no record, a new one with fresh six-character AuthId and AuthCode and an
               // empty Email is assigned to the ref argument, so the caller receives it, and is
               // inserted with all five columns.
               if (info == null)
               {
                    info = new AuthCodeInfo()
                    {
                         UserName = userName,
                         Password = password,
                         AuthId = GetRandomWord(6),
                         AuthCode = GetRandomWord(6),
                         Email = string.Empty,
                    };
                    return InsertCore(new[] { UserNameColumn, PasswordColumn, AuthIdColumn, AuthCodeColumn, EmailColumn }, new[] { userName, password, info.AuthId, info.AuthCode, info.Email });
               }
               //authId如果等于空
               if (string.IsNullOrEmpty(info.AuthId))
               {
                    info.AuthId = GetRandomWord(6);
               }
               // AuthCode, like AuthId, is regenerated only when null or empty, and the new value
               // is written back into info.
               if (string.IsNullOrEmpty(info.AuthCode))
               {
                    info.AuthCode = GetRandomWord(6);
               }
               // userName and password come from the arguments, not from info. There is no try
               // block here, so database exceptions reach the caller.
               return UpdateCore(userName, new[] { PasswordColumn, AuthIdColumn, AuthCodeColumn, EmailColumn }, new[] { password, info.AuthId, info.AuthCode, info.Email });
          }
     }
}
