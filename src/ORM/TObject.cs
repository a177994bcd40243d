/*
 * Runs a stored SQL query through DbSql.ExecuteQuery and copies result rows into new objects by
 * matching column names to property names. Each cell is passed to Globals.SetPropertyValue as its
 * ToString text, and a failure to set one property is ignored. The list form makes one object per
 * row and skips a few fixed property names. The single form writes every row into one object, so
 * the values of the last row win.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Data;
using BRARORIA.Common;
using BRARORIA.DAL.DBExtend;

namespace BRARORIA.SPL.ORM
{
    public class TObject<T>
    {
        private string _sqlcomm;
        /// <summary>
        /// Created for each TObject, so T needs a public parameterless constructor or the
        /// constructor call fails at run time.
        /// </summary>
        private T entity = Activator.CreateInstance<T>();
        public TObject(string sqlcomm)
        {
            this._sqlcomm = sqlcomm;
        }
        /// <summary>
        /// 将DataTable转换成对象
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IList<T0> DatatableToObject<T0>()
        {
            return DatatableToObject<T0>(GetDataBySqlComm());
        }
        /// <summary>
        /// 将DataTable转换成对象
        /// </summary>
        /// <typeparam name="T">要转换的类型</typeparam>
        /// <param name="dt">数据来源</param>
        /// <returns>存储T类型对象的集合</returns>
        public IList<T0> DatatableToObject<T0>(DataTable dt)
        {
            // An empty result gives null rather than an empty list, so callers must check for
            // null.
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            else
            {
                Type type = typeof(T0);
                PropertyInfo[] propertys = type.GetProperties();
                IList<T0> objlist = new List<T0>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    T0 t = Activator.CreateInstance<T0>();//创建对象
                    //遍历每一个属性
                    foreach (PropertyInfo property in propertys)
                    {
                        // Properties whose names start with calsaVio_, and the BaseEntityState and
                        // IsGuid properties, are never filled from the table.
                        if (property.Name.IndexOf("calsaVio_") == 0)
                            continue;
                        if (property.Name == "BaseEntityState" || property.Name == "IsGuid")
                            continue;
                        //有。 name不为空，先判断有无该列名
                        if (dt.Columns[property.Name] == null)
                        {
                            continue;//跳过
                        }
                        try
                        {
                            // A DBNull cell becomes an empty string through ToString, and if the
                            // set then fails, the failure is swallowed with the rest.
                            Globals.SetPropertyValue(t, property.Name, dt.Rows[i].ItemArray[dt.Columns[property.Name].Ordinal].ToString());
                        }
                        catch (Exception)
                        {
                            //在转换过程中失败
                        }
                    }
                    objlist.Add(t);
                }
                return objlist;
            }
        }
        /// <summary>
        /// DataTable转换成对象
        /// </summary>
        /// <returns>交易结果表API接口使用</returns>
        public T DataTableToObject()
        {
            return DataTableToObject<T>(GetDataBySqlComm());
        }
        /// <summary>
        /// DataTable转换成对象
        /// </summary>
        /// <param name="dt"></param>
        /// <returns></returns>
        public T0 DataTableToObject<T0>(DataTable dt)
        {
            if (dt.Rows.Count == 0)
            {
                // No rows gives default(T0), which is null for reference types.
                return default(T0);
            }
            Type type = typeof(T0);
            PropertyInfo[] propertys = type.GetProperties();
            T0 t = Activator.CreateInstance<T0>();//创建对象
            //遍历每一个属性
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                foreach (PropertyInfo property in propertys)
                {
                    if (dt.Columns[property.Name] == null)
                    {
                        continue;//跳过
                    }
                    try
                    {
                        Globals.SetPropertyValue(t, property.Name, dt.Rows[i].ItemArray[dt.Columns[property.Name].Ordinal].ToString());
                    }
                    catch (Exception)
                    {
                        //在转换过程中失败
                    }
                }
            }
            return t;
        }
        private DataTable GetDataBySqlComm()
        {
            // Every call runs the current SqlComm again; no result is cached.
            return new DbSql().ExecuteQuery(SqlComm);
        }
        /// <summary>
        /// Changing this after construction changes the query run by the next load call.
        /// </summary>
        public string SqlComm
        {
            get
            {
                return _sqlcomm;
            }
            set
            {
                _sqlcomm = value;
            }
        }
    }
}
