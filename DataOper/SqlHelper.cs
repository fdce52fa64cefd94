/*
 * Runs SQL Server commands in a fixed order. Each call that takes a connection string opens its
 * own SqlConnection, attaches the caller's parameters and runs one delegate (non-query, scalar or
 * adapter fill). It then clears the parameters and disposes the command and the connection. The
 * transaction overload goes through the same Run step but leaves the connection open. Every data
 * class passes the static conn string read from configuration.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace DataOper
{
    /// <summary>
    /// 数据库访问：连接字符串取自配置文件的 connectionStrings["StudentGrowth"]
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// This is read once, when the type is first used. If the "StudentGrowth" entry is missing,
        /// the indexer yields null and the initializer throws, so every later call to SqlHelper
        /// fails.
        /// </summary>
        public static string conn = ConfigurationManager.ConnectionStrings["StudentGrowth"].ConnectionString;

        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return Execute(connectionString, cmdType, cmdText, cmdParms, cmd => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// 在事务中执行，连接由事务的所有者负责关闭
        /// </summary>
        public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            // Uses the transaction's own connection and never opens or closes it; the command
            // still has to be enlisted in trans for SQL Server to accept it.
            return Run(new SqlCommand(cmdText, trans.Connection, trans), cmdType, cmdParms, cmd => cmd.ExecuteNonQuery());
        }

        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return Execute(connectionString, cmdType, cmdText, cmdParms, cmd => cmd.ExecuteScalar());
        }

        public static DataTable DataTable(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms)
        {
            return Execute(connectionString, cmdType, cmdText, cmdParms, cmd =>
            {
                DataTable dt = new DataTable();
                // The connection is already open, so Fill leaves it open; the using block in
                // Execute is what closes it.
                new SqlDataAdapter(cmd).Fill(dt);
                return dt;
            });
        }

        private static T Execute<T>(string connectionString, CommandType cmdType, string cmdText, SqlParameter[] cmdParms, Func<SqlCommand, T> action)
        {
            // The connection lives only for this one command and is disposed even when the command
            // throws.
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                return Run(new SqlCommand(cmdText, connection), cmdType, cmdParms, action);
            }
        }

        // 执行后清空参数集合，调用方可以在下一条命令中再用同一个参数对象
        private static T Run<T>(SqlCommand cmd, CommandType cmdType, SqlParameter[] cmdParms, Func<SqlCommand, T> action)
        {
            using (cmd)
            {
                cmd.CommandType = cmdType;
                cmd.Parameters.AddRange(cmdParms);
                try
                {
                    return action(cmd);
                }
                finally
                {
                    // A SqlParameter can belong to only one command's collection at a time, and
                    // clearing it in finally frees it for reuse even after a failed command.
                    cmd.Parameters.Clear();
                }
            }
        }
    }
}
