/*
 * Runs raw SQL text against a database chosen from the DataType and ConnectionString app settings,
 * opening and disposing a fresh connection on each call so nothing outlives a method. Results are
 * buffered into a DataTable or DataSet before the connection closes, and ExecuteSqlTran wraps a
 * whole script in one transaction.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Data.SqlClient;
using Microsoft.Data.Sqlite;

namespace BRARORIA.DAL.DBExtend
{
    /// <summary>
    /// 在配置的数据库上执行SQL（DataType：SqlServer、Access，其他为Sqlite）
    /// </summary>
    public class DbSql
    {
        /// <summary>
        /// 根据配置文件中的DataType和ConnectionString创建连接
        /// </summary>
        /// <returns></returns>
        private DbConnection CreateConnection()
        {
            // Settings are read on every call; matching is exact and case-sensitive, so any other
            // DataType value, or none at all, selects SQLite.
            string DataType = ConfigurationSettings.AppSettings["DataType"];
            string ConnectionString = ConfigurationSettings.AppSettings["ConnectionString"];
            if (DataType == "SqlServer")
            {
                return new SqlConnection(ConnectionString);
            }
            if (DataType == "Access")
            {
                return new OleDbConnection(ConnectionString);
            }
            return new SqliteConnection(ConnectionString);
        }

        /// <summary>
        /// 执行查询，返回结果集
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataTable ExecuteQuery(string sql)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                DataTable table = new DataTable();
                // Load reads every row before the reader and connection are disposed, so the
                // returned table stays usable after the method returns.
                using (DbDataReader reader = command.ExecuteReader())
                {
                    table.Load(reader);
                }
                return table;
            }
        }

        /// <summary>
        /// 执行SQL，返回影响的行数
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteSql(string sql)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                // The text may hold several statements; Program sends a drop and a create in one
                // call.
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// 在一个事务中执行多条SQL，出错时回滚并抛出异常
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteSqlTran(string sql)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                DbTransaction transaction = connection.BeginTransaction();
                DbCommand command = connection.CreateCommand();
                // The command must be enlisted in the transaction explicitly; SqlClient refuses to
                // run a command without it while the connection has a pending transaction.
                command.Transaction = transaction;
                command.CommandText = sql;
                try
                {
                    // Commit happens only after the whole script succeeds, e.g. a two-insert
                    // script whose second insert fails leaves no rows.
                    int rows = command.ExecuteNonQuery();
                    transaction.Commit();
                    return rows;
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    // throw; rethrows the original exception with its stack trace after the
                    // rollback.
                    throw;
                }
            }
        }

        /// <summary>
        /// 返回第一行第一列的值，没有时返回null
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public object GetSingle(string sql)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                object value = command.ExecuteScalar();
                // An empty result and a SQL NULL both come back as null, so callers cannot tell
                // them apart.
                if (value == null || value == DBNull.Value)
                {
                    return null;
                }
                return value;
            }
        }

        /// <summary>
        /// 返回表的所有行
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DataTable GetDTByTable(string table)
        {
            return ExecuteQuery("select * from [" + table + "]");
        }

        /// <summary>
        /// 返回表中满足条件的行
        /// </summary>
        /// <param name="table"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public DataTable GetDTByTable(string table, string condition)
        {
            // The condition is appended verbatim; an empty one leaves a statement ending in "where
            // " that the database rejects.
            return ExecuteQuery("select * from [" + table + "] where " + condition);
        }

        /// <summary>
        /// 返回表的结构（没有行）
        /// </summary>
        /// <param name="table"></param>
        /// <returns></returns>
        public DataTable GetDTStrucByTable(string table)
        {
            // The always-false condition returns the column schema with zero rows, e.g. six
            // columns and no rows for Person in the tests.
            return ExecuteQuery("select * from [" + table + "] where 1=0");
        }

        /// <summary>
        /// 把查询结果写成XML文件
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="fileName"></param>
        public void WriteToXml(string sql, string fileName)
        {
            DataTable table = ExecuteQuery(sql);
            // DataTable.WriteXml throws for a table with no name, and a freshly loaded table has
            // none.
            table.TableName = "Table";
            table.WriteXml(fileName);
        }

        /// <summary>
        /// 执行存储过程，返回结果集
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <param name="clearParameters">执行后清除命令的参数，参数可再用于其他命令</param>
        /// <returns></returns>
        public DataSet RunProcedure(string storedProcName, IDataParameter[] parameters, bool clearParameters)
        {
            using (DbConnection connection = CreateConnection())
            {
                connection.Open();
                DbCommand command = connection.CreateCommand();
                command.CommandText = storedProcName;
                command.CommandType = CommandType.StoredProcedure;
                // Each parameter must suit the provider chosen in CreateConnection, e.g.
                // SqlParameter for SQL Server; a null array throws here.
                foreach (IDataParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
                DataSet dataSet = new DataSet();
                using (DbDataReader reader = command.ExecuteReader())
                {
                    dataSet.Load(reader, LoadOption.OverwriteChanges, "Table");
                }
                // A SQL Server parameter can belong to only one command's collection at a time;
                // clearing detaches them so the same objects can be added to another command.
                if (clearParameters)
                {
                    command.Parameters.Clear();
                }
                return dataSet;
            }
        }
    }
}
