/*
 * Builds Access SQL text for insert, update, delete and select by splicing an entity's property
 * values into the statement as quoted literals instead of passing parameters. It inherits from
 * DialectFactory and uses its Entitys object, its table name, GetGuid (the key column name) and
 * its sorted name-to-value maps. The key column is left out of the insert and set lists. It is
 * used as the where condition for update, delete and single-row select. Single quotes inside
 * values are doubled before quoting so they cannot end the literal early.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Data.OleDb;
using System.Globalization;

namespace BRARORIA.SPL.Factory.Dialect
{
    public class Access:DialectFactory
    {
        public Access(object entitys) : base(entitys)
        {
        }
        /// <summary>
        /// 构建SQL拼接字符串(Insert)针对Access数据库
        /// </summary>
        /// <returns></returns>
        public override string BuildInsertCom()
        {
            //拼接头insert into [ZX_MemberInfo] 
            StringBuilder tables = new StringBuilder("insert into " + GetTableName());
           //属性
            StringBuilder names = new StringBuilder();
            //参数
            StringBuilder parameter = new StringBuilder();
            //结果
            StringBuilder result = new StringBuilder();
            #region 实例属性和值的键值对
            // The map comes back as a SortedDictionary, so columns are emitted in key order, and
            // each value is wrapped in a ClassField that carries a type code.
            SortedDictionary<string, BRARORIA.Common.ClassField> sortedDictionaryInsert = base.ReaderSqliteAutoMapper();//排序字典
            if (sortedDictionaryInsert == null)
                return null;
            // Dropping the key column keeps it out of the column list; removing a name that is
            // absent does nothing.
            sortedDictionaryInsert.Remove(GetGuid());
            //生成拼接
            int i = 0;
            IDictionaryEnumerator enumerator = sortedDictionaryInsert.GetEnumerator();
            BRARORIA.Common.ClassField field;
            try
            {
                while (enumerator.MoveNext())
                {
                    field = enumerator.Value as BRARORIA.Common.ClassField;
                    // Only the first pair is written without a leading comma. For keys Address and
                    // Name with values x and null, the result is ([Address],[Name]) values
                    // ('x',null).
                    if (i == 0)
                    {
                        names.Append("[" + enumerator.Key.ToString() + "]");
                        // A null value is written as the bare keyword null, without quotes.
                        if (field.Field == null)
                        {
                            parameter.Append("null");
                        }
                        else if (field.cType == "DT")
                        {
                            // Values typed DT are cast to DateTime and written with the sortable
                            // "s" pattern (yyyy-MM-ddTHH:mm:ss) inside quotes.
                            parameter.Append("'" + ((DateTime)field.Field).ToString("s") + "'");
                        }
                        else
                        {
                            // Other values go through Convert.ToString with quotes doubled, so
                            // ab'c becomes 'ab''c'.
                            parameter.Append("'" + Convert.ToString(field.Field).Replace("'", "''") + "'");
                        }
                    }
                    else
                    {
                        names.Append(",[" + enumerator.Key.ToString() + "]");
                        if (field.Field == null)
                        {
                            parameter.Append(",null");
                        }
                        else
                        {
                            if (field.cType == "DT")
                            {
                                parameter.Append(",'" + ((DateTime)field.Field).ToString("s") + "'");
                            }
                            else
                            {
                                parameter.Append(",'" + Convert.ToString(field.Field).Replace("'", "''") + "'");
                            }
                        }
                    }
                    i++;
                }
                //拼接尾 (Name,ID,Address) values (Will,201,黑龙江)
                result.AppendFormat("{0}  ({1})  values  ({2}) ", tables, names, parameter);
                //最终拼接
                return result.ToString();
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
            #region 实例属性和值的键值对
            // This map holds raw property values rather than ClassField wrappers, so there is no
            // DT branch here and a DateTime is written in Convert.ToString's current-culture form.
            SortedDictionary<string, object> sortedDictionaryUpdate = base.ReaderAutoMapper();
            if (sortedDictionaryUpdate == null)
                return null;
            //排除主键
            sortedDictionaryUpdate.Remove(GetGuid());
            //生成拼接
            int i = 0;
            #endregion
            // The key value comes from the entity's property and goes through ToKeyLiteral, so a
            // numeric key is written bare and any other key is quoted.
            condition.Append(GetGuid() + "= " + ToKeyLiteral(BRARORIA.Common.Globals.GetPropertyValue(Entitys, GetGuid())) + " ");//主键条件的值
            IDictionaryEnumerator enumerator = sortedDictionaryUpdate.GetEnumerator();//要修饰的键值对的字段和值
            try
            {
                while (enumerator.MoveNext())
                {
                    if (i == 0)
                    {
                        // The first assignment gets no leading comma. For example, A = x and B =
                        // null produce [A] = 'x',[B] = null.
                        valuesUp.Append("[" + enumerator.Key.ToString() + "]");
                    }
                    else
                    {
                        valuesUp.Append(",[" + enumerator.Key.ToString() + "]");
                    }
                    if (enumerator.Value == null)
                    {
                        valuesUp.Append(" = null");
                    }
                    else
                    {
                        valuesUp.Append(" = '" + Convert.ToString(enumerator.Value).Replace("'", "''") + "'");
                    }
                    i++;
                }
                // For a key of 5 the text reads: update T Set [A] = 'x' where ID= 5.
                sb.AppendFormat("update {0} Set {1} where {2}", GetTableName(), valuesUp, condition);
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
                // FieldValue and condition are inserted verbatim, so the caller must supply valid,
                // already-escaped SQL for both.
                update.AppendFormat("update [{0}] Set {1} where {2}", GetTableName(), FieldValue, condition);
                return update.ToString();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 构建SQL拼接字符串(Delete)针对Access数据库
        /// </summary>
        /// <returns></returns>
        public override string BuildDeleteCom()
        {
            StringBuilder deletes = new StringBuilder();
            //拼接
            deletes.Append("delete from ");
            deletes.Append(GetTableName());
            deletes.Append(" where ");
            deletes.Append(GetGuid());
            deletes.Append(" = '");
            // Delete always quotes the key, even when it is numeric, unlike update and select,
            // which go through ToKeyLiteral.
            deletes.Append(Convert.ToString(BRARORIA.Common.Globals.GetPropertyValue(Entitys, GetGuid())).Replace("'", "''"));
            deletes.Append("'");
            return deletes.ToString();
        }
        /// <summary>
        /// 构造SQL拼接字符串(Delete)针对Access数据库
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public override string BuildDeleteCom(string condition)
        {
            StringBuilder deletes = new StringBuilder();
            //拼接
            deletes.Append("delete from ");
            deletes.Append(GetTableName());
            deletes.Append(" where ");
            // The condition is appended as-is, so the caller supplies the whole predicate.
            deletes.Append(condition);
            return deletes.ToString();
        }
        /// <summary>
        /// 构建查询SQl语句(select)针对Acccess数据库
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
        /// <summary>
        /// Selects one row by key. For id 42 it appends where &lt;key&gt;=42, and for id ab it
        /// appends where &lt;key&gt;='ab'.
        /// </summary>
        public override string SelectCommand(string id)
        {
            StringBuilder select = new StringBuilder("");
            select.Append(SelectAllCommand() + " ");
            select.Append(" where ");
            select.Append(GetGuid());
            select.Append("=");
            select.Append(ToKeyLiteral(id));
            return select.ToString();
        }
        /// <summary>
        /// Text that parses as a plain decimal is returned bare, for example 42 or -3.5. Parsing
        /// uses the invariant culture and allows only a leading sign and a decimal point, so 1,000,
        /// 1e3 or a value with spaces around it gets quoted with its quotes doubled.
        /// </summary>
        private static string ToKeyLiteral(object value)
        {
            string text = Convert.ToString(value);
            decimal number;
            if (decimal.TryParse(text, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out number))
                return text;
            return "'" + text.Replace("'", "''") + "'";
        }
    }
}
