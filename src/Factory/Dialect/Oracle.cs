/*
 * Generates Oracle-targeted SQL text for the one entity held by the DialectFactory base. Insert
 * and update statements are assembled from the entity's sorted column/value map. Delete and
 * select-by-id statements are built around the key column named by GetGuid, and the condition
 * overloads splice caller text in unchanged. Every value is written as a quoted literal with
 * single quotes doubled, so a null value becomes an empty literal rather than SQL null. The base
 * class's Save, Update and Delete call these builders and execute what they return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRARORIA.DBModule;
using BRARORIA.Common;
using System.Collections;
using BRARORIA.DAL.DBExtend;

namespace BRARORIA.SPL.Factory.Dialect
{
    public class Oracle : DialectFactory
    {

        /// <summary>
        /// Keeps the entity in the base class; every builder below reads its table name, key name
        /// and values from it.
        /// </summary>
        public Oracle(object entitys) : base(entitys) { }

        /// <summary>
        /// Turns a value into the body of a quoted SQL literal: null gives an empty string and each
        /// single quote is doubled, so O'Neil becomes O''Neil.
        /// </summary>
        private static string EscapeLiteral(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Insert 构造器
        /// </summary>
        /// <returns></returns>
        public override string BuildInsertCom()
        {
            StringBuilder builder = new StringBuilder("insert into " + GetTableName());
            StringBuilder fields = new StringBuilder();
            StringBuilder values = new StringBuilder();
            StringBuilder ComSql = new StringBuilder();
            // Columns come back ordered by key, which fixes the column order of the statement; a
            // null map makes the method return null instead of a statement.
            SortedDictionary<string, object> fieldValues = ReaderAutoMapper();
            if (fieldValues == null)
                return null;

            // The key column is dropped so the insert lists only the other columns.
            fieldValues.Remove(GetGuid());
            int i = 0;

            IDictionaryEnumerator enu = fieldValues.GetEnumerator();
            try
            {

                while (enu.MoveNext())
                {
                    // The first pair gets no leading comma; later pairs are prefixed with one.
                    if (i == 0)
                    {
                        fields.Append(enu.Key.ToString());
                        values.Append("'" + EscapeLiteral(enu.Value) + "'");
                    }
                    else
                    {
                        fields.Append("," + enu.Key.ToString());
                        values.Append(",'" + EscapeLiteral(enu.Value) + "'");
                    }
                    i++;
                }
                // For columns Age=5 and Name=O'Neil this yields: insert into T  (Age,Name)  values
                // ('5','O''Neil') .
                ComSql.AppendFormat("{0}  ({1})  values  ({2}) ", builder, fields, values);
                return ComSql.ToString();
            }
            catch (Exception e1)
            {
                throw e1;
            }

        }

        /// <summary>
        /// Update 构造器
        /// </summary>
        /// <returns></returns>
        public override string BuildUpdateCom()
        {
            StringBuilder builder = new StringBuilder();
            StringBuilder condition = new StringBuilder();
            StringBuilder fields = new StringBuilder();
            SortedDictionary<string, object> fieldValues = ReaderAutoMapper();
            if (fieldValues == null)
                return null;
            fieldValues.Remove(GetGuid());
            int i = 0;

            // The WHERE clause compares the key column with the key property read directly from
            // the entity, since the key was removed from the map above and never appears in the
            // SET list.
            condition.Append(GetGuid() + "='" + EscapeLiteral(Globals.GetPropertyValue(Entitys, GetGuid())) + "'");

            IDictionaryEnumerator enu = fieldValues.GetEnumerator();
            try
            {

                while (enu.MoveNext())
                {
                    if (i == 0)
                    {
                        fields.Append(enu.Key.ToString());
                        fields.Append(" = '" + EscapeLiteral(enu.Value) + "'");


                    }
                    else
                    {
                        fields.Append("," + enu.Key.ToString());
                        fields.Append("='" + EscapeLiteral(enu.Value) + "'");
                    }
                    i++;
                }
                // With key Id=7 and Name=Bo this gives: update T Set Name = 'Bo' where Id='7'.
                builder.AppendFormat("update {0} Set {1} where {2}", GetTableName(), fields, condition);
                return builder.ToString();
            }
            catch (Exception e1)
            {
                throw e1;
            }

        }

        /// <summary>
        /// Update 构造器
        /// </summary>
        /// <returns></returns>
        public override string BuildUpdateCom(string FieldValue,string condition)
        {
            StringBuilder builder = new StringBuilder();
            
            try
            {
                // FieldValue and condition are inserted as given, with no quoting or escaping, so
                // callers pass finished SQL fragments.
                builder.AppendFormat("update {0} Set {1} where {2}", GetTableName(), FieldValue, condition);
                return builder.ToString();
            }
            catch (Exception e1)
            {
                throw e1;
            }

        }

        public override string BuildDeleteCom()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ");
            builder.Append(GetTableName());
            builder.Append(" where ");
            builder.Append(GetGuid());
            builder.Append(" = '");
            // Targets the single row whose key column equals the entity's key property, quoted
            // like the other literals.
            builder.Append(EscapeLiteral(Globals.GetPropertyValue(Entitys,GetGuid())));
            builder.Append("'");

            return builder.ToString();

        }

        /// <summary>
        /// 创建删除语句
        /// </summary>
        /// <returns></returns>
        public override string BuildDeleteCom(string condition)
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("delete from ");
            builder.Append(GetTableName());
            builder.Append(" where ");
            builder.Append(condition);
            return builder.ToString();
        }
        #region 查询
        /// <summary>
        /// 查询所有对象
        /// </summary>
        /// <returns></returns>
        public override string SelectCommand(IList list)
        {
            StringBuilder builder = new StringBuilder(SelectAllCommand());
            // A null list returns the plain select built by SelectAllCommand.
            if (list == null)
                return builder.ToString();

            IEnumerator enu = list.GetEnumerator();
            try
            {
                while (enu.MoveNext())
                {
                    enu.Current.ToString();
                }
                return builder.ToString();
            }
            catch (Exception e1)
            {
                throw e1;
            }
        }
        /// <summary>
        /// 根据ID查询对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public override string SelectCommand(string id)
        {
            StringBuilder builder = new StringBuilder("");
            builder.Append(SelectAllCommand() + " ");
            builder.Append(" where ");
            builder.Append(GetGuid());
            builder.Append("=");
            // For id 42 and key Id the result is the select text followed by  where Id='42'; the
            // id is quoted even when numeric.
            builder.Append("'" + EscapeLiteral(id) + "'");
            return builder.ToString();
        }
        #endregion
    }
}
