using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace BriviVik.Modules.Services
{
    /// <summary>
    /// 在共享的SQLite连接上执行命令
    /// </summary>
    public static class SQLiteHelper
    {
        private static SQLiteCommand CreateCommand(SQLiteConnection connection, string commandText, CommandType commandType, SQLiteParameter[] parameters)
        {
            SQLiteCommand cmd = connection.CreateCommand();
            cmd.CommandText = commandText;
            cmd.CommandType = commandType;
            if (parameters != null)
            {
                cmd.Parameters.AddRange(parameters);
            }
            return cmd;
        }

        /// <summary>
        /// 执行命令，返回受影响的行数
        /// </summary>
        public static int ExecuteNonQuery(SQLiteConnection connection, string commandText, CommandType commandType, params SQLiteParameter[] parameters)
        {
            using (SQLiteCommand cmd = CreateCommand(connection, commandText, commandType, parameters))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 执行查询，返回的读取器由调用方关闭，连接保持打开
        /// </summary>
        public static DbDataReader ExecuteReader(SQLiteConnection connection, string commandText, CommandType commandType, params SQLiteParameter[] parameters)
        {
            SQLiteCommand cmd = CreateCommand(connection, commandText, commandType, parameters);
            return cmd.ExecuteReader();
        }
    }
}
