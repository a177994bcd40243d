/*
 * Snapshots an entity's public properties, including inherited ones, into dictionaries sorted by
 * property name; the BaseEntity overload wraps each value in a ClassField whose cType marks
 * DateTime and DateTime? properties as "DT".
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BRARORIA.DBModule;

namespace BRARORIA.Common
{
    /// <summary>
    /// 反射：实体的属性名和值
    /// </summary>
    public static class Reflection
    {
        /// <summary>
        /// 实体的公共属性和值，按属性名排序
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static SortedDictionary<string, object> ReaderAutoMapper(object entity)
        {
            // Null input yields null, not an empty dictionary. C# picks the overload by static
            // type: an argument typed as BaseEntity or a subclass goes to the ClassField overload
            // below, one typed as object comes here.
            if (entity == null)
            {
                return null;
            }
            SortedDictionary<string, object> values = new SortedDictionary<string, object>();
            foreach (PropertyInfo property in entity.GetType().GetProperties())
            {
                values.Add(property.Name, property.GetValue(entity, null));
            }
            return values;
        }

        /// <summary>
        /// 实体的公共属性和值，日期属性的类型标记为 "DT"
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        public static SortedDictionary<string, ClassField> ReaderAutoMapper(BaseEntity entity)
        {
            if (entity == null)
            {
                return null;
            }
            SortedDictionary<string, ClassField> values = new SortedDictionary<string, ClassField>();
            foreach (PropertyInfo property in entity.GetType().GetProperties())
            {
                ClassField field = new ClassField();
                // Only the exact DateTime and DateTime? types get "DT"; DateTimeOffset and strings
                // holding dates get the empty marker.
                if (property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(DateTime?))
                {
                    field.cType = "DT";
                }
                else
                {
                    field.cType = string.Empty;
                }
                field.Field = property.GetValue(entity, null);
                values.Add(property.Name, field);
            }
            return values;
        }
    }
}
