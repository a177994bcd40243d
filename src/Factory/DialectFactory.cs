/*
 * Base class for the SQL dialects. It wraps one entity: either a reflected object whose
 * TableAttribute names the table and key, or a DataTableBaseEntity that carries its own table
 * name, key and row. It exposes the metadata and value helpers the dialects use to build statement
 * text, and its static instance methods pick a dialect from the DataType appSetting. Save, Update,
 * Delete and BacthSave take text from the abstract builders, apply fixed rewrites where they do,
 * and run it through DbSql. They report success when at least one row was affected and wrap any
 * failure in an exception carrying the SQL.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using BRARORIA.Common;
using BRARORIA.DAL.DBExtend;
using System.Collections;
using BRARORIA.SPL.Factory.Dialect;
using BRARORIA.DBModule;
using System.Reflection;

namespace BRARORIA.SPL.Factory
{
    public abstract class DialectFactory
    {
        /// <summary>
        /// The entity every builder and helper reads from; the constructor sets it, but it is
        /// public and can be replaced between calls.
        /// </summary>
        public object Entitys;

        public DialectFactory(object entitys)
        {
            this.Entitys = entitys;
        }

        /// <summary>
        /// 根据配置文件中的DatabaseType属性，创建不同的实例
        ///  Entitys = Array
        /// </summary>
        /// <returns></returns>
        public static DialectFactory instance(object entitys)
        {
            // An empty or missing DataType falls back to Access. Matching is exact and
            // case-sensitive, Oracle is chosen by the value Ocrale, and a value matching none of
            // the four names leaves the result null.
            string DataType = ConfigurationSettings.AppSettings["DataType"];

            if (DataType == null || DataType == string.Empty)
            {
                DataType = "Access";

            }

            DialectFactory dialect = null;
            if (DataType == "SqlServer")
            {
                dialect = new MsSqlServer(entitys);
            }

            if (DataType == "Access")
            {
                dialect = new Access(entitys);
            }

            if (DataType == "Sqlite")
            {
                dialect = new Sqlite(entitys);
            }

            if (DataType == "Ocrale")
            {
                dialect = new Oracle(entitys);
            }
            return dialect;

        }
        public static DialectFactory instance<T>()
        {
            string DataType = ConfigurationSettings.AppSettings["DataType"];
            // Creates a T with its public parameterless constructor before any dialect is chosen,
            // so a T without one fails here even if no dialect matches.
            T t = Activator.CreateInstance<T>();

            if (DataType == null || DataType == string.Empty)
            {
                DataType = "Access";

            }

            DialectFactory dialect = null;
            if (DataType == "SqlServer")
            {
                dialect = new MsSqlServer(t);
            }

            if (DataType == "Access")
            {
                dialect = new Access(t);
            }

            if (DataType == "Sqlite")
            {
                dialect = new Sqlite(t);
            }

            if (DataType == "Ocrale")
            {
                dialect = new Oracle(t);
            }
            return dialect;
        }

        /// <summary>
        /// 获得一个存储过程
        /// </summary>
        /// <returns></returns>
        public virtual string GetSqlCommand()
        {
            // Builds an upsert batch: if a row with the entity's key exists, the update from
            // BuildUpdateCom runs; otherwise the insert from BuildInsertCom runs.
            string GuidKey = GetGuid();
            object keyValue = GetPropertyValue(GuidKey);
            // The key literal is escaped the same way the dialects escape values.
            string keyLiteral = keyValue == null ? string.Empty : keyValue.ToString().Replace("'", "''");
            StringBuilder builder = new StringBuilder(" if exists (select * from " + GetTableName() + " where " + GuidKey + " = '" + keyLiteral + "')");
            builder.AppendLine().Append("Begin");
            builder.AppendLine().Append(BuildUpdateCom());
            builder.AppendLine().Append("End");
            builder.AppendLine().Append("Else");
            builder.AppendLine().Append("Begin");
            builder.AppendLine().Append(BuildInsertCom());
            builder.AppendLine().Append("End");
            builder.AppendLine();

            // Replacements run left to right. Both spellings of the year-0001 date become
            // 1900-01-01 first, so '0001-01-01 00:00' turns into '1900-01-01 00:00' and then into
            // null, and a quoted 'null' becomes the bare keyword.
            return builder.ToString().Replace("0001-1-1", "1900-01-01").Replace("0001-01-01", "1900-01-01")
                .Replace("'null'", "null").Replace("'1900-01-01 00:00'", "null");
        }

        /// <summary>
        /// 创建插入命令
        /// </summary>
        /// <returns></returns>
        public abstract string BuildInsertCom();


        /// <summary>
        /// 创建更新命令
        /// </summary>
        /// <returns></returns>
        public abstract string BuildUpdateCom();

        public abstract string BuildUpdateCom(string FieldValue, string condition);

        /// <summary>
        /// 创建删除命令
        /// </summary>
        /// <returns></returns>
        public abstract string BuildDeleteCom();
        public abstract string BuildDeleteCom(string condition);


        /// <summary>
        /// 创建实体字段名数组
        /// </summary>
        /// <returns></returns>
        public string BuildFieldList()
        {
            StringBuilder fields = new StringBuilder();
            // Lists every mapped column in bracketed form, key included, in the map's sorted
            // order; for Age and Id this gives [Age],[Id]. A null map returns null.
            SortedDictionary<string, object> fieldValues = ReaderAutoMapper();
            if (fieldValues == null)
                return null;

            int i = 0;

            IDictionaryEnumerator enu = fieldValues.GetEnumerator();
            try
            {

                while (enu.MoveNext())
                {
                    if (i == 0)
                    {
                        fields.Append("[" + enu.Key.ToString() + "]");
                    }
                    else
                    {
                        fields.Append(",[" + enu.Key.ToString() + "]");
                    }
                    i++;
                }
                return fields.ToString();
            }
            catch (Exception e1)
            {
                throw e1;
            }

        }

        /// <summary>
        /// 查询所有对象
        /// </summary>
        /// <returns></returns>
        public string SelectAllCommand()
        {
            StringBuilder builder = new StringBuilder("");
            // A DataTableBaseEntity selects all columns by its own table name; any other entity
            // selects the bracketed field list from its attribute table name.
            if (Entitys is DataTableBaseEntity)
            {
                builder.Append("Select * from [" + (Entitys as DataTableBaseEntity).TableName + "]");
            }
            else
            {
                builder.Append("Select ");
                builder.Append(BuildFieldList());
                builder.Append(" From [");
                builder.Append(GetTableName() + "]");
            }
            return builder.ToString();
        }

        /// <summary>
        /// 根据SQL命令批量处理实体
        /// </summary>
        /// <param name="SqlComm"></param>
        /// <returns></returns>
        public bool BacthSave(string SqlComm)
        {
            int effectCout = 0;

            try
            {
                // The whole command string goes to ExecuteSqlTran; a count of zero or less returns
                // false rather than throwing.
                effectCout = new DbSql().ExecuteSqlTran(SqlComm);

                if (effectCout <= 0)
                {

                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                // The log entry is written only when the entity's AddUser property yields a value;
                // a new exception with the message and the SQL text is then thrown.
                object addUser = Globals.GetPropertyValue(Entitys, "AddUser");
                if (addUser != null)
                {
                    ResourceManager.WriteLog(e.Message, SqlComm, addUser.ToString());
                }
                throw new Exception("消息:" + e.Message + "\r\nSQL：" + SqlComm);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <returns></returns>
        public bool Save()
        {
            int effectCout = 0;

            // BuildInsertCom must not return null here, since Replace is called on its result.
            // Year-0001 dates become 1900-01-01, a quoted 'null' becomes the keyword null, and the
            // token [J] becomes +.
            string InsertCom = BuildInsertCom().Replace("0001-1-1", "1900-01-01").Replace("0001-01-01", "1900-01-01")
                .Replace("'null'", "null")
                .Replace("[J]","+");
            try
            {
                effectCout = new DbSql().ExecuteSql(InsertCom);

                if (effectCout <= 0)
                {

                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                object addUser = Globals.GetPropertyValue(Entitys, "AddUser");
                if (addUser != null)
                {
                    ResourceManager.WriteLog(e.Message, InsertCom, addUser.ToString());
                }
                throw new Exception("消息:" + e.Message + "\r\nSQL：" + InsertCom);

            }
        }

        /// <summary>
        /// Runs the text as a query and returns the resulting table directly, without the rewrites
        /// or error wrapping used by the save methods.
        /// </summary>
        public DataTable ExecSql(string SqlComm)
        {
            return new DbSql().ExecuteQuery(SqlComm);
        }

        /// <summary>
        /// 带条件的修改
        /// </summary>
        /// <param name="FieldValue"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public bool Update(string FieldValue, string condition)
        {
            int effectCout = 0;

            // Only the date and [J] rewrites apply here; a quoted 'null' is left as is.
            string UpdateCom = BuildUpdateCom(FieldValue,condition).Replace("0001-1-1", "1900-01-01").Replace("0001-01-01", "1900-01-01")
                .Replace("[J]", "+");

            try
            {
                effectCout = new DbSql().ExecuteSql(UpdateCom);

                if (effectCout <= 0)
                {

                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("消息:" + e.Message + "\r\nSQL：" + UpdateCom);

            }
        }
        /// <summary>
        /// 修改
        /// </summary>
        /// <returns></returns>
        public bool Update()
        {
            int effectCout = 0;

            // Applies the same date and [J] rewrites as the conditional overload, with no logging
            // on failure.
            string UpdateCom = BuildUpdateCom().Replace("0001-1-1", "1900-01-01").Replace("0001-01-01", "1900-01-01")
                .Replace("[J]", "+");

            try
            {
                effectCout = new DbSql().ExecuteSql(UpdateCom);

                if (effectCout <= 0)
                {

                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("消息:" + e.Message + "\r\nSQL：" + UpdateCom);

            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool Delete()
        {
            int effectCout = 0;
            // Delete statements are executed as built, with no text rewrites.
            string DeleteCom = BuildDeleteCom();
            try
            {
                effectCout = new DbSql().ExecuteSql(DeleteCom);

                if (effectCout <= 0)
                {

                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("消息:" + e.Message + "\r\nSQL：" + DeleteCom);
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <returns></returns>
        public bool Delete(string condition)
        {
            int effectCout = 0;
            // The condition is passed to the dialect unchanged, and the statement runs as built.
            string DeleteCom = BuildDeleteCom(condition);
            try
            {
                effectCout = new DbSql().ExecuteSql(DeleteCom);

                if (effectCout <= 0)
                {

                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                throw new Exception("消息:" + e.Message + "\r\nSQL：" + DeleteCom);
            }
        }


        /// <summary>
        /// 反射
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, ClassField> ReaderSqliteAutoMapper()
        {
            // Casts the entity to BaseEntity with as, so an entity of any other type reaches the
            // mapper as null.
            return Reflection.ReaderAutoMapper(Entitys as BaseEntity);
        }
        /// <summary>
        /// 反射
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, object> ReaderAutoMapper()
        {
            // Chooses the column/value source: a DataTableBaseEntity supplies its own list, and
            // any other object is read by reflection.
            if (Entitys is DataTableBaseEntity)
            {
                return (Entitys as DataTableBaseEntity).GetFieldValueList();
            }
            else
                return Reflection.ReaderAutoMapper(Entitys);
        }

        /// <summary>
        /// 获得表名
        /// </summary>
        /// <returns></returns>
        public string GetTableName()
        {
            if (Entitys is DataTableBaseEntity)
            {
                return(Entitys as DataTableBaseEntity).TableName;
            }
            // Scans attributes, inherited ones included, and returns the first TableAttribute's
            // TableName; with none, the name is an empty string.
            Type type = Entitys.GetType();
            object[] objAttrs = type.GetCustomAttributes(true);
            for (int i = 0; i < objAttrs.Length; i++)
            {
                TableAttribute tableAttr = objAttrs[i] as TableAttribute;
                if (null != tableAttr)
                {
                    return tableAttr.TableName;
                }
            }
            return "";
        }

        /// <summary>
        /// 获得主键名称
        /// </summary>
        /// <returns></returns>
        public string GetGuid()
        {
            if (Entitys is DataTableBaseEntity)
            {
                return (Entitys as DataTableBaseEntity).TableKey;
            }
            // Same scan as GetTableName, returning the attribute's Guid value as the key column
            // name, or an empty string when no TableAttribute is present.
            Type type = Entitys.GetType();
            object[] objAttrs = type.GetCustomAttributes(true);
            for (int i = 0; i < objAttrs.Length; i++)
            {
                TableAttribute tableAttr = objAttrs[i] as TableAttribute;
                if (null != tableAttr)
                {
                    return tableAttr.Guid;
                }
            }
            return "";
        }

        /// <summary>
        /// 取属性的值
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public object GetPropertyValue(string name)
        {
            try
            {
                if (Entitys is DataTableBaseEntity)
                {
                    // Reads the cell from the entity's current row; a column name missing from the
                    // row's table throws from the DataRow indexer.
                    return (Entitys as DataTableBaseEntity).DRow[name];
                }
                else
                {
                    return Globals.GetPropertyValue(Entitys, name);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 获得属性的类型
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Type GetProgertyType(string name)
        {
            if (Entitys is DataTableBaseEntity)
            {
                // For a DataTableBaseEntity the name is ignored: a key type of uniqueidentifier
                // maps to Guid and every other key type to Int32.
                if ((Entitys as DataTableBaseEntity).KeyType == "uniqueidentifier")
                {
                    return Type.GetType("System.Guid");
                }
                else
                {
                    return Type.GetType("System.Int32");
                }
            }
            return Globals.GetPropertyType(Entitys, name);
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public void SetPropertyValue(string name, object values)
        {
            try
            {
                Globals.SetPropertyValue(Entitys, name, values);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public string GetSQL(string id)
        {
            // Returns the select-by-id statement of the concrete dialect without executing it.
            return SelectCommand(id);
        }

        #region  查询接口
        public abstract string SelectCommand(IList list);
        public abstract string SelectCommand(string id);
        #endregion 
    }
}
