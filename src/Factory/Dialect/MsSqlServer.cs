/*
 * Builds SQL Server statement text by splicing entity values into quoted literals and wrapping
 * most table names in square brackets. Two kinds of entity are handled. A DataTableBaseEntity
 * supplies its own field values, key and loaded row, while any other object is read through the
 * inherited ReaderAutoMapper. Insert and update both leave out RecID, URL-decode string values,
 * rewrite two marker tokens and cut dates to minute precision. The key column is dropped from
 * inserts when its value is empty, and it is the where condition for update, delete and single-row
 * select.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using BRARORIA.Common;

namespace BRARORIA.SPL.Factory.Dialect
{
    /// <summary>
    /// MsSqlServer类 拼接方式
    /// </summary>
    public class MsSqlServer : DialectFactory
    {
        public MsSqlServer(object entitys) : base(entitys)
        {

        }
        /// <summary>
        /// 构建SQL拼接字符串(Insert)针对MsSqlServer数据库
        /// </summary>
        /// <returns></returns>
        public override string BuildInsertCom()
        {
            //拼接头insert into [ZX_MemberInfo] 
            StringBuilder tables = new StringBuilder("insert into [" + GetTableName() + "]");
            //属性
            StringBuilder names = new StringBuilder();
            //参数
            StringBuilder parameter = new StringBuilder();
            //结果
            StringBuilder result = new StringBuilder();
            SortedDictionary<string, object> sortedDictionaryInsert;
            // This flag picks the value source for the rest of the method: the entity's own field
            // list, or reflection over its properties.
            bool isDataTableEntry = Entitys is BRARORIA.DBModule.DataTableBaseEntity;//数据表类的子类
            SortedDictionary<string, object> fieldTypes = new SortedDictionary<string, object>();
            #region 实例属性和值的键值对
            if (isDataTableEntry)
            {
                sortedDictionaryInsert = ((BRARORIA.DBModule.DataTableBaseEntity)Entitys).GetFieldValueList();
                fieldTypes = ((BRARORIA.DBModule.DataTableBaseEntity)Entitys).GetFiledList();
                if (fieldTypes.ContainsKey("RecID")) { fieldTypes.Remove("RecID"); }
            }
            else
            {
                sortedDictionaryInsert = ReaderAutoMapper();
            }
            if (sortedDictionaryInsert == null)
                return null;
            // RecID is never part of the column list, whichever way the values were read.
            if (sortedDictionaryInsert.ContainsKey("RecID")) { sortedDictionaryInsert.Remove("RecID"); }
            if (isDataTableEntry)
            {
                //拼凑主键
                BRARORIA.DBModule.DataTableBaseEntity dataEntity = (BRARORIA.DBModule.DataTableBaseEntity)Entitys;
                var tableKey = dataEntity.TableKey;
                // When the entity has no FieldValue dictionary yet, one is filled from
                // GetFieldValueList so the key lookup below has entries.
                if (dataEntity.FieldValue == null)
                {
                    dataEntity.FieldValue = new Dictionary<string, object>();
                    //默认拿读出的数据库的值(批量)作为添加的值
                    foreach (var item in dataEntity.GetFieldValueList())
                    {
                        dataEntity.FieldValue.Add(item.Key, item.Value);
                    }
                }
                // For uniqueidentifier keys whose stored value prints as empty, a new Guid is made
                // and written both through SetValue and into FieldValue. The indexer throws if the
                // key name is missing from FieldValue.
                if (dataEntity.KeyType == "uniqueidentifier")//如果是UUID类型
                {
                    if (string.Empty == dataEntity.FieldValue[tableKey].ToString())
                    {
                        //必须主动赋值 修改
                        Guid guid = Guid.NewGuid();
                        dataEntity.SetValue(tableKey, guid);
                        dataEntity.FieldValue[tableKey] = guid;
                    }
                }
            }
            string guidKey = GetGuid();
            // When the key property is typed Guid, an empty or null value removes the key column
            // so no value is sent for it.
            if (GetProgertyType(guidKey) == typeof(Guid))//如果实例的字段是UUID类型
            {
                Guid? guId = (Guid?)GetPropertyValue(guidKey);
                if (guId == Guid.Empty || guId == null)
                {
                    //如果UIId为空则移除该字段，让SQL自动生成
                    sortedDictionaryInsert.Remove(guidKey);
                }
            }
            else
            {
                if (guidKey != null)
                {

                    // Both casts yield null for any key that is not a boxed int. So a zero, null,
                    // long or string key is removed, while an int such as 5 is kept.
                    if ((GetPropertyValue(guidKey) as int?) == 0 || (GetPropertyValue(guidKey) as int?) == null)//主键非UUID，如果主键自增，保留ID为0 不保留0不赋值无效
                    {
                        sortedDictionaryInsert.Remove(guidKey);

                    }
                }
            }
            //生成拼接
            int i = 0;
            IDictionaryEnumerator enumerator = sortedDictionaryInsert.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    // Plus signs are swapped for [J] before URL decoding, because decoding reads +
                    // as a space, and they are turned back later. For example, a+b%20c decodes to
                    // a[J]b c and ends as a+b c.
                    object obj = enumerator.Value is string ? Globals.UrlDecode(enumerator.Value.ToString().Replace("+", "[J]")) : enumerator.Value;

                    if (obj != null)
                    {
                        // For a boxed value, "is DateTime?" matches exactly when "is DateTime"
                        // does. Dates are reformatted to minute precision, so seconds are dropped.
                        if (obj is DateTime || obj is DateTime?)//日期格式yyyy-mm-dd h:m
                        {
                            obj = ((DateTime)obj).ToString("yyyy-MM-dd HH:mm");
                        }
                    }
                    if (i == 0)
                    {
                        names.Append("[" + enumerator.Key.ToString() + "]");
                        if (obj is string)
                        {
                            // Strings have single quotes doubled and [B] turned into two quotes,
                            // which is an escaped quote inside the literal, so it[B]s becomes
                            // 'it''s'. Here the [J] replacement is applied to the whole parameter
                            // builder; the final return replaces any [J] left over.
                            parameter.Append("'" + (((string)obj).Replace("'", "''")).Replace("[B]", "''") + "'").Replace("[J]", "+");
                        }
                        else
                        {
                            // Null and DBNull become bare null. Every other non-string value is
                            // quoted from its ToString form, so 5 becomes '5' and true becomes
                            // 'True'.
                            parameter.Append(obj == null || obj is DBNull ? "null" : "'" + obj + "'");
                        }
                    }
                    else
                    {
                        names.Append(",[" + enumerator.Key.ToString() + "]");
                        if (obj is string)
                        {
                            parameter.Append(",'" + (((string)obj).Replace("'", "''")).Replace("[B]", "''").Replace("[J]", "+") + "'");
                        }
                        else
                        {
                            parameter.Append(obj == null || obj is DBNull ? ",null" : ",'" + obj + "'");
                        }
                    }
                    i++;
                }
                //拼接尾 (Name,ID,Address) values (Will,201,黑龙江)
                result.AppendFormat("{0}  ({1})  values  ({2}) ", tables, names, parameter);
                //最终拼接
                return result.ToString().Replace("'0001-01-01 00:00'", "null").Replace("'1900-01-01 00:00'", "null").Replace("[J]", "+");
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
        }
        /// <summary>
        /// 构建SQL拼接字段符串(Update)
        /// </summary>
        /// <returns></returns>
        public override string BuildUpdateCom()
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder condition = new StringBuilder();
            StringBuilder valuesUp = new StringBuilder();
            SortedDictionary<string, object> sortedDictionary;
            bool isDataTableEntry = Entitys is BRARORIA.DBModule.DataTableBaseEntity;//数据表类的子类
            SortedDictionary<string, object> fieldTypes = new SortedDictionary<string, object>();
            #region 实例属性和值的键值对
            if (isDataTableEntry)
            {
                // For a data-table entity the set list comes from its field values; other objects
                // are read by reflection.
                sortedDictionary = ((BRARORIA.DBModule.DataTableBaseEntity)Entitys).GetFieldValueList();
                fieldTypes = ((BRARORIA.DBModule.DataTableBaseEntity)Entitys).GetFiledList();
                //移除记录编号（自增，系统）
                if (fieldTypes.ContainsKey("RecID")) { fieldTypes.Remove("RecID"); }
            }
            else
            {
                sortedDictionary = base.ReaderAutoMapper();
            }
            if (sortedDictionary == null)
                return null;
            // RecID and the key column are both kept out of the set list.
            if (sortedDictionary.ContainsKey("RecID")) { sortedDictionary.Remove("RecID"); }
            //排除主键
            sortedDictionary.Remove(GetGuid());
            //生成拼接
            int i = 0;
            #endregion
            if (isDataTableEntry)
            {
                // A data-table entity is matched on the key value in its loaded row, DRow, not on
                // the current field value. The key is always quoted, with its quotes doubled.
                condition.Append(GetGuid() + "='" + EscapeLiteral(((BRARORIA.DBModule.DataTableBaseEntity)Entitys).DRow[GetGuid()]) + "'");//主键条件的值
            }
            else
            {
                condition.Append(GetGuid() + "='" + EscapeLiteral(Globals.GetPropertyValue(Entitys, GetGuid())) + "'");//主键条件的值
            }
            IDictionaryEnumerator enumerator = sortedDictionary.GetEnumerator();//要修饰的键值对的字段和值
            try
            {
                while (enumerator.MoveNext())
                {
                    // Uses the same plus-sign protection and date formatting as the insert.
                    object obj = enumerator.Value is string ? Globals.UrlDecode(enumerator.Value.ToString().Replace("+", "[J]")) : enumerator.Value;
                    if (obj != null)
                    {
                        if (obj is DateTime || obj is DateTime?)//日期格式yyyy-mm-dd h:m
                        {
                            obj = ((DateTime)obj).ToString("yyyy-MM-dd HH:mm");
                        }
                    }
                    if (i == 0)
                    {
                        // Column names in the set list are not bracketed here, unlike the insert's
                        // column list.
                        valuesUp.Append(enumerator.Key.ToString());
                        if (obj is string)
                        {
                            valuesUp.Append(" = '" + (((string)obj).Replace("'", "''")).Replace("[B]", "''").Replace("[J]", "+") + "'");
                        }
                        else
                        {
                            valuesUp.Append(obj == null || obj is DBNull ? " = null" : " = '" + obj + "'");
                        }

                    }
                    else
                    {
                        valuesUp.Append("," + enumerator.Key.ToString());

                        if (obj is string)
                        {
                            valuesUp.Append(" = '" + (((string)obj).Replace("'", "''")).Replace("[B]", "''").Replace("[J]", "+") + "'");
                        }
                        else
                        {
                            valuesUp.Append(obj == null || obj is DBNull ? " = null" : " = '" + obj + "'");
                        }
                    }
                    i++;
                }
                // A typical result is: update [T] Set A = 'x',B = null where ID='5'.
                sb.AppendFormat("update [{0}] Set {1} where {2}", GetTableName(), valuesUp, condition);
                return sb.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 构建SQL拼接字符串(update)自己拼接的修改语句
        /// </summary>
        /// <param name="FieldValue"></param>
        /// <param name="condition"></param>
        /// <returns></returns>
        public override string BuildUpdateCom(string FieldValue, string condition)
        {
            StringBuilder update = new StringBuilder();
            try
            {
                // FieldValue and condition are inserted verbatim, so the caller is responsible for
                // their syntax and escaping.
                update.AppendFormat("update [{0}] Set {1} where {2}", GetTableName(), FieldValue, condition);
                return update.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 构建SQL拼接字符串(Delete)针对MsSqlServer数据库
        /// </summary>
        /// <returns></returns>
        public override string BuildDeleteCom()
        {
            StringBuilder deletes = new StringBuilder();
            //拼接
            deletes.Append("delete from ");
            deletes.Append("[" + GetTableName() + "]");
            deletes.Append(" where ");
            deletes.Append(GetGuid());
            deletes.Append(" = '");
            // A data-table entity supplies its key through TableGuidKey; any other object is read
            // by reflection. Either way the value is quoted.
            if (Entitys is BRARORIA.DBModule.DataTableBaseEntity)
            {
                deletes.Append(EscapeLiteral(((BRARORIA.DBModule.DataTableBaseEntity)Entitys).TableGuidKey.ToString()));
            }
            else
            {
                deletes.Append(EscapeLiteral(Globals.GetPropertyValue(Entitys, GetGuid())));
            }

            deletes.Append("'");
            return deletes.ToString();
        }
        /// <summary>
        /// 构造SQL拼接字符串(Delete)针对MsSqlServer数据库
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public override string BuildDeleteCom(string condition)
        {
            // A null or empty condition throws before any text is built, so an unbounded delete is
            // never produced.
            if (string.IsNullOrEmpty(condition))
            {
                throw new Exception("条件不能为空");
            }
            StringBuilder deletes = new StringBuilder();
            //拼接
            deletes.Append("delete from ");
            deletes.Append(GetTableName());
            deletes.Append(" where ");
            deletes.Append(condition);
            return deletes.ToString();
        }
        /// <summary>
        /// 构建查询SQl语句(select)针对MsSqlServer数据库
        /// </summary>
        /// <returns></returns>
        public override string SelectCommand(IList list)
        {
            // The returned text is the same as SelectAllCommand() whether list is null or not.
            StringBuilder selectField = new StringBuilder(SelectAllCommand());
            //生成拼接
            if (list == null)
                return selectField.ToString();
            IEnumerator enumerator = list.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.ToString();
                }
                return selectField.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        public override string SelectCommand(string id)
        {
            StringBuilder select = new StringBuilder("");
            select.Append(SelectAllCommand() + " ");
            select.Append(" where ");
            select.Append(GetGuid());
            select.Append("=");
            // The id is always quoted, even when numeric, with its single quotes doubled.
            select.Append("'" + EscapeLiteral(id) + "'");
            return select.ToString();
        }
        /// <summary>
        /// Converts the value to text with Convert.ToString and doubles each single quote so it can
        /// sit inside a '...' literal.
        /// </summary>
        private static string EscapeLiteral(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}
