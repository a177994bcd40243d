/*
 * Turns query results into entity objects by matching DataTable column names to public property
 * names and assigning each cell's text through Globals.SetPropertyValue. One path builds a new
 * instance of the template object's type for each row; the other fills the template object itself.
 * The SQL comes from the SqlComm property unless a table is passed in. Further helpers run
 * queries, stored procedures or XML export through DbSql.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BRARORIA.DAL.DBExtend;
using System.Collections;
using System.Configuration;
using System.Reflection;
using BRARORIA.DBModule;
using BRARORIA.Common;

namespace BRARORIA.SPL.ORM
{
    /// <summary>
    /// 根据类的属性，直接映射表的列
    /// </summary>
    public class ObjectMapper
    {

        private object _obj;
        /// <summary>
        /// Query text used by the parameterless mapping methods and by BuildXmlFile; the
        /// single-argument constructor leaves it null, so set SqlComm before those calls.
        /// </summary>
        private string _sqlcomm;

        public ObjectMapper(object obj, string sqlcomm)
        {
            this._obj = obj;
            this._sqlcomm = sqlcomm;
        }

        public ObjectMapper(object obj)
        {
            this._obj = obj;
        }

        /// <summary>
        /// 由datatable构成对象
        /// </summary>
        /// <returns></returns>
        public IList<BaseEntity> DatatableToObject()
        {
            return DatatableToObject(GetDataBySqlComm());
        }

        /// <summary>
        /// 由datatable构成对象
        /// </summary>
        /// <returns></returns>
        public IList<BaseEntity> DatatableToObject(DataTable dt)
        {
            // An empty table yields null rather than an empty list.
            if (dt.Rows.Count == 0)
                return null;

            Type type = Obj.GetType();
            PropertyInfo[] properties = type.GetProperties();

            IList<BaseEntity> list = new List<BaseEntity>();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each row gets a new instance created by full type name from the template's
                // assembly, which needs a public parameterless constructor; the template itself is
                // not filled.
                BaseEntity obj = (Assembly.GetAssembly(type).CreateInstance(type.ToString())) as BaseEntity;
                foreach (PropertyInfo p in properties)
                {
                    // Properties whose names start with calsaVio_ are never assigned.
                    if (p.Name.IndexOf("calsaVio_") == 0)
                        continue;
                    try
                    {
                        // dt.Columns returns null for a property with no matching column, and that
                        // failure, like any failure in SetPropertyValue, is swallowed, leaving the
                        // property unchanged. Cells are passed as text, so DBNull becomes an empty
                        // string.
                        Globals.SetPropertyValue(obj, p.Name, dt.Rows[i].ItemArray[dt.Columns[p.Name].Ordinal].ToString());
                    }
                    catch (Exception)
                    {

                    }

                }

                list.Add(obj);
            }
            return list;
        }
        /// <summary>
        /// 由DataTable构成对象
        /// </summary>
        /// <returns></returns>
        public object DataTableToObject()
        {
            return DataTableToObject(GetDataBySqlComm());
        }
        /// <summary>
        /// 由结果集返回对象
        /// </summary>
        /// <returns></returns>
        public object DataTableToObject(DataTable dt)
        {
            // A DataTableBaseEntity also keeps the table, its first row and a JSON form of that
            // row, and this happens before the empty-table check.
            if (Obj is DataTableBaseEntity && dt.Rows.Count > 0)
            {
                (Obj as DataTableBaseEntity).DTable = dt;
                (Obj as DataTableBaseEntity).DRow = dt.Rows[0];
                (Obj as DataTableBaseEntity).EntityJson = Globals.DataRowToJSON((Obj as DataTableBaseEntity).DRow);
            }
            if (dt.Rows.Count == 0)
                return null;
            Type type = Obj.GetType();
            PropertyInfo[] properties = type.GetProperties();

            // Every row is written onto the same object, so with rows Name=A then Name=B the
            // result has Name B.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                foreach (PropertyInfo p in properties)
                {
                    // RowNumber and SubList are never filled from columns.
                    if (p.Name == "RowNumber" || p.Name=="SubList")
                        continue;

                    try
                    {
                        Globals.SetPropertyValue(Obj, p.Name, dt.Rows[i].ItemArray[dt.Columns[p.Name].Ordinal].ToString());
                    }
                    catch (Exception)
                    {

                    }

                }

            }
            return Obj;


        }

        #region 属性
        public object Obj
        {
            get
            {
                return _obj;
            }
            set
            {
                _obj = value;
            }
        }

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

        #endregion

        public DataTable GetDataBySqlComm()
        {
            return new DbSql().ExecuteQuery(SqlComm);
        }
        public DataTable GetDataBySqlComm(string sql)
        {
            return new DbSql().ExecuteQuery(sql);
        }

        public DataTable GetDataTableByTableName(string tableName)
        {
            return new DbSql().GetDTByTable(tableName);
        }

        public DataTable GetDataTableByTableName(string tableName,string condition)
        {
            return new DbSql().GetDTByTable(tableName,condition);
        }

        public DataTable GetDTStrucByTableName(string tableName)
        {
            return new DbSql().GetDTStrucByTable(tableName);
        }

        public string BuildXmlFile()
        {
            // The file gets a new GUID name under webroot + QueryCenter\QueryXML\; webroot is
            // concatenated directly, so it needs its trailing separator. The full path is
            // returned.
            string FileName = Guid.NewGuid().ToString() + ".Xml";
            FileName = ConfigurationSettings.AppSettings["webroot"] + "QueryCenter\\QueryXML\\" + FileName;
            new DbSql().WriteToXml(SqlComm, FileName);
            return FileName;
        }


        /// <summary>
        /// 运行指定的存储过程
        /// </summary>
        /// <param name="storedProcName"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public DataSet RunProcedure(string storedProcName, IDataParameter[] parameters)
        {
            return new DbSql().RunProcedure(storedProcName, parameters, true);
        }




    }
}
