/*
 * Turns a wrapped object into SQL insert, update or delete text by reading its public properties
 * through reflection, then runs the text with DbSql.ExecuteSql. Obj, TableName and Guid (the key
 * property, also used as the column name) must be set before Add, Update or Delete is called. Add
 * and Update collect every property into a Hashtable and format each value with FieldConvert. If
 * building or running their statement throws, they return -1 instead of the affected row count.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections;
using BRARORIA.DAL.DBExtend;
using BRARORIA.Common;

namespace BRARORIA.SPL.ORM
{
    public class ReaderMapper
    {
        string _tablename;
        string _guid;
        /// <summary>
        /// The object whose properties are read and written. Every mapping method dereferences it,
        /// so it must be set first.
        /// </summary>
        object _obj;
        /// <summary>
        /// 初始化ReaderMapper类的新实例
        /// </summary>
        public ReaderMapper() { }
        /// <summary>
        /// 初始化ReaderMapper类的新实例
        /// </summary>
        /// <param name="obj"></param>
        public ReaderMapper(object obj)
        {
            _obj = obj;
        }
        public object Obj
        {
            get
            { return _obj; }
            set
            {
                _obj = value;
            }
        }
        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get
            {
                return _tablename;
            }
            set
            {
                _tablename = value;
            }
        }
        /// <summary>
        /// 表的唯一标示
        /// </summary>
        public string Guid
        {
            get
            {
                return _guid;
            }
            set
            {
                _guid = value;
            }
        }
        /// <summary>
        /// 插入数据方法
        /// </summary>
        /// <returns>影响的行数</returns>
        public int Add()
        {
            try
            {
                // The map includes the key property; BuildInsertComm removes it from this table
                // before building the column list.
                Hashtable ht = ReaderAutoMapper();
                return new DbSql().ExecuteSql(BuildInsertComm(ht));
            }
            catch (Exception)
            {
                //堆栈跟踪抛出异常
                return -1;
            }
        }
        /// <summary>
        /// 更新对象
        /// </summary>
        /// <returns></returns>
        public int Update()
        {
            try
            {
                Hashtable ht = ReaderAutoMapper();
                // The key stays in the map, so it appears in the Set list as well as in the where
                // clause.
                return new DbSql().ExecuteSql(BuildUpdateComm(ht));
            }
            catch (Exception)
            {
                //堆栈跟踪抛出异常
                return -1;
            }
        }
        /// <summary>
        /// 更新对象
        /// </summary>
        /// <param name="isGuid"></param>
        /// <returns></returns>
        public int Update(bool isGuid)
        {
            return Update();
        }
        /// <summary>
        /// 删除数据
        /// </summary> 
        /// <returns></returns>
        public int Delete()
        {
            // The statement is built outside the try, so a failing property read propagates as an
            // exception instead of returning -1.
            string sqlstr = "delete from [" + TableName + "] where " + Guid + " = '" + Convert.ToString(GetPropertyValue(Guid)).Replace("'", "''") + "'";
            try
            {
                return new DbSql().ExecuteSql(sqlstr);
            }
            catch (Exception)
            {
                //堆栈跟踪抛出异常
                return -1;
            }
        }
        /// <summary>
        /// 构建插入语句
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public string BuildInsertComm(Hashtable ht)
        {
            // An empty Guid leaves all properties in the insert. Removing mutates the caller's
            // Hashtable, and a null Guid makes Remove throw.
            if (Guid != "")
            {
                ht.Remove(Guid);
            }
            // Hashtable order is unspecified, but keys and values are read in the same pass, so
            // each column stays paired with its value.
            IDictionaryEnumerator ide = ht.GetEnumerator();
            string keys = string.Empty;
            string values = string.Empty;
            int i = 0;
            try
            {
                while (ide.MoveNext())
                {
                    if (i == 0)
                    {
                        keys += ide.Key.ToString();
                        values += FieldConvert(ide.Value);
                    }
                    else
                    {
                        keys = keys + "," + ide.Key.ToString();
                        values = values + "," + FieldConvert(ide.Value);
                    }
                    i++;
                }
                // The table name is not bracketed. An empty table yields insert into T () values
                // ().
                return ("insert into " + TableName + " (" + keys + ") values (" + values + ")");
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 构建更新语句
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public string BuildUpdateComm(Hashtable ht)
        {
            IDictionaryEnumerator ide = ht.GetEnumerator();
            string pair = string.Empty;
            try
            {

                while (ide.MoveNext())
                {
                    // Every pair is written with a trailing comma, and the comma after the last
                    // pair is cut off below. An empty table leaves nothing to cut, so Remove
                    // throws.
                    pair = pair + ide.Key.ToString() + " = ";
                    pair = pair + FieldConvert(ide.Value) + ",";

                }
                pair = pair.Remove(pair.Length - 1, 1);
                // The key value is read from the object at this moment, converted to text and
                // quoted with its quotes doubled.
                return "Update " + TableName + "  Set " + pair + " where " + Guid + " = '" + Convert.ToString(GetPropertyValue(Guid)).Replace("'", "''") + "'";
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// SqlParameter类中给Value和DBType赋值
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="DataType"></param>
        /// <param name="obj"></param>
        private void FieldConvert(ref string Value, ref string DataType, object obj)
        {
            // Each type test below is independent and a value matches at most one type. Unmatched
            // types such as bool, long or Guid leave Value null with code C.
            Value = null;
            DataType = "C";
            if (obj == null)
            {
                Value = null;
                DataType = "C";
            }
            if (obj is int)
            {
                Value = ((int)obj).ToString();
                DataType = "N";
            }
            if (obj is DateTime)
            {
                // Dates keep only the yyyy-MM-dd part, so any time of day is lost.
                Value = ((DateTime)obj).ToString("yyyy-MM-dd");
                DataType = "D";
            }
            // A boxed DateTime? is a plain boxed DateTime, so this repeats the previous branch
            // with the same result; a null never reaches it, because a null has no type to match.
            if (obj is DateTime?)
            {
                if (obj == null) Value = null;
                else
                {
                    Value = ((DateTime)obj).ToString("yyyy-MM-dd");
                }
                DataType = "D";
            }
            if (obj is string)
            {
                Value = (string)obj;
                DataType = "C";
            }
            if (obj is decimal)
            {
                // Numeric text comes from ToString under the current culture, so the decimal
                // separator follows that culture.
                Value = ((decimal)obj).ToString();
                DataType = "N";
            }
            if (obj is double)
            {
                Value = ((double)obj).ToString();
                DataType = "N";
            }
        }
        /// <summary>
        /// 生成添加或修改时各字段值的语法，方便拼凑
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private string FieldConvert(object obj)
        {
            string Value = string.Empty;
            string DataType = string.Empty;
            FieldConvert(ref Value, ref DataType, obj);
            // Types FieldConvert does not recognise fall back to ToString and are quoted, so true
            // becomes 'True'.
            if (Value == null && obj != null)
                Value = obj.ToString();
            if (Value == null)
                return "null";
            // Code N values are written bare, so 5 stays 5, while a'b becomes 'a''b' and null
            // becomes the keyword null.
            if (DataType == "N")
                return Value;
            return "'" + Value.Replace("'", "''") + "'";
        }
        /// <summary>
        /// 对象属性和值的映射
        /// </summary>
        /// <returns>Hashtable，以属性名为KEY,以对应的属性值为VALUE</returns>
        public Hashtable ReaderAutoMapper()
        {
            Hashtable propertyValues = new Hashtable();
            try
            {

                Type type = _obj.GetType();
                PropertyInfo[] pis = type.GetProperties();
                foreach (PropertyInfo pi in pis)
                {
                    // Each property is read by name through InvokeMember, and its value is stored
                    // under that property name.
                    object value = type.InvokeMember(pi.Name, BindingFlags.GetProperty | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, _obj, null);
                    propertyValues.Add(pi.Name, value);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return propertyValues;
        }
        /// <summary>
        /// 将对象指定的成员设置为给定的值
        /// </summary>
        /// <param name="name"> 要设置的成员的名称 </param>
        /// <param name="objValue"> 要指定的值 </param>
        public void SetPropertyValue(string name, object objValue)
        {
            Object[] Params = new Object[1];
            // GetProperty returns null for an unknown name, which fails on the PropertyType
            // access.
            Type propertyType = _obj.GetType().GetProperty(name).PropertyType;
            // Convert.ChangeType runs before the try and turns text such as "5" into an int. It
            // rejects a Nullable property type and cannot convert null to a value type.
            Params[0] = System.Convert.ChangeType(objValue, propertyType);
            try
            {
                _obj.GetType().InvokeMember(name, BindingFlags.SetProperty, null, _obj, Params);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 返回由字符串指定的对象成员的值
        /// </summary>
        /// <param name="name">要返回的成员名的名称</param>
        /// <returns>指定成员的值</returns>
        public object GetPropertyValue(string name)
        {
            object objReturn = null;

            try
            {
                // Reads the named property by reflection; any failure is rethrown to the caller.
                objReturn = _obj.GetType().InvokeMember(name, BindingFlags.GetProperty, null, _obj, null);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return objReturn;
        }
    }
}
