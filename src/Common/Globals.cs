/*
 * Reflection helpers read, write and type entity properties by name, with SetPropertyValue
 * converting incoming values to the property's type; the rest wrap URL decoding and turn a DataRow
 * into a JSON object keyed by column name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Reflection;
using System.Text.Json;

namespace BRARORIA.Common
{
    /// <summary>
    /// 公共方法：属性的读写、URL解码、行转JSON
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// 取对象属性的值，没有该属性时返回null
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static object GetPropertyValue(object obj, string name)
        {
            PropertyInfo property = obj.GetType().GetProperty(name);
            // A property that does not exist and a property holding null both come back as null.
            if (property == null)
            {
                return null;
            }
            return property.GetValue(obj, null);
        }

        /// <summary>
        /// 设置对象属性的值，值的类型不同时转换成属性的类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <param name="value"></param>
        public static void SetPropertyValue(object obj, string name, object value)
        {
            PropertyInfo property = obj.GetType().GetProperty(name);
            // Unlike GetPropertyValue, an unknown name is not tolerated: property is null here and
            // reading PropertyType throws.
            Type type = property.PropertyType;
            // Null and values already of the property's type are assigned as they are; only
            // mismatches are converted.
            if (value != null && !type.IsInstanceOfType(value))
            {
                Type underlying = Nullable.GetUnderlyingType(type);
                // Convert.ChangeType cannot target Nullable<T>, so conversion aims at T, e.g. int
                // for an int? property.
                if (underlying != null)
                {
                    type = underlying;
                }
                // For a nullable property an empty text means no value: "" assigned to an int?
                // property becomes null.
                if (underlying != null && value.ToString() == string.Empty)
                {
                    value = null;
                }
                else if (type == typeof(Guid))
                {
                    // Guid does not implement IConvertible, so it is parsed from the value's text
                    // instead.
                    value = new Guid(value.ToString());
                }
                else
                {
                    // E.g. a long 40 assigned to an int property becomes 40; a value that cannot
                    // be converted throws.
                    value = Convert.ChangeType(value, type);
                }
            }
            property.SetValue(obj, value, null);
        }

        /// <summary>
        /// 获得对象属性的类型
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public static Type GetPropertyType(object obj, string name)
        {
            return obj.GetType().GetProperty(name).PropertyType;
        }

        /// <summary>
        /// URL解码
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string UrlDecode(string text)
        {
            return WebUtility.UrlDecode(text);
        }

        /// <summary>
        /// 把一行数据转成JSON对象（列名:值）
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public static string DataRowToJSON(DataRow row)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (DataColumn column in row.Table.Columns)
            {
                // DBNull is mapped to null so the serializer writes JSON null for empty cells.
                values.Add(column.ColumnName, row[column] == DBNull.Value ? null : row[column]);
            }
            return JsonSerializer.Serialize(values);
        }
    }
}
