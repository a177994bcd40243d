/*
 * Counts rows in a named table by running a count over its bracketed [Guid] column through DbSql.
 */
using System;
using BRARORIA.DAL.DBExtend;
using BRARORIA.Common;

namespace BRARORIA.SPL.ORM
{
    public class CommonSqlExecute
    {
        /// <summary>
        /// 指定表名和查询条件，返回指定的记录数
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="where"></param>
        /// <returns></returns>
        public static int GetResultNum(string TableName, string where)
        {
            string strSql = @"select count([Guid]) FROM [{0}] ";

            strSql = string.Format(strSql, TableName);
            // Only an empty string skips the filter; GetResultNum("Users", "Age>3") runs select
            // count([Guid]) FROM [Users] where Age>3.
            if (where != "")
            {
                strSql += "where " + where;
            }

            try
            {
                return Convert.ToInt32(new DbSql().GetSingle(strSql));
            }
            catch (Exception e)
            {
                throw e;
            }
        }

    }
}
