/*
 * Lets a DataRow stand in for an entity: TableName, TableKey and KeyType describe the target
 * table, DRow holds the row, and the methods read column names, types and values from it or write
 * values into it. The row must be set first, e.g. DTable.NewRow() on a structure table, or a
 * loader filling it from a query as the tests do; while _dRow is null, TableGuidKey and the three
 * methods throw.
 */
using System.Collections.Generic;
using System.Data;

namespace BRARORIA.DBModule
{
    /// <summary>
    /// 以数据表的一行作为实体（不是带属性的类）
    /// </summary>
    public class DataTableBaseEntity : BaseEntity
    {
        private string _tableName;
        private string _tableKey;
        private string _keyType;
        /// <summary>
        /// JSON of the row's columns; the tests find "Name":"Ann" in it after loading a Person row.
        /// </summary>
        private string _entityJson;
        private DataTable _dTable;
        private DataRow _dRow;
        private Dictionary<string, object> _fieldValue;

        /// <summary>
        /// 表名
        /// </summary>
        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }

        /// <summary>
        /// 主键列名
        /// </summary>
        public string TableKey
        {
            get
            {
                return _tableKey;
            }
            set
            {
                _tableKey = value;
            }
        }

        /// <summary>
        /// 主键的SQL类型，如 int、uniqueidentifier
        /// </summary>
        public string KeyType
        {
            get
            {
                return _keyType;
            }
            set
            {
                _keyType = value;
            }
        }

        /// <summary>
        /// 行数据的JSON
        /// </summary>
        public string EntityJson
        {
            get
            {
                return _entityJson;
            }
            set
            {
                _entityJson = value;
            }
        }

        /// <summary>
        /// 数据表
        /// </summary>
        public DataTable DTable
        {
            get
            {
                return _dTable;
            }
            set
            {
                _dTable = value;
            }
        }

        /// <summary>
        /// 数据行
        /// </summary>
        public DataRow DRow
        {
            get
            {
                return _dRow;
            }
            set
            {
                _dRow = value;
            }
        }

        /// <summary>
        /// 要保存的字段和值
        /// </summary>
        public Dictionary<string, object> FieldValue
        {
            get
            {
                return _fieldValue;
            }
            set
            {
                _fieldValue = value;
            }
        }

        /// <summary>
        /// 行的主键值
        /// </summary>
        public object TableGuidKey
        {
            get
            {
                // Looks the key column up by name: an unknown TableKey throws ArgumentException,
                // and a key never set returns DBNull.Value rather than null.
                return _dRow[_tableKey];
            }
        }

        /// <summary>
        /// 行的列名和值
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, object> GetFieldValueList()
        {
            SortedDictionary<string, object> values = new SortedDictionary<string, object>();
            // Columns come from the row's own table, so this works for a NewRow row even when
            // DTable is not assigned.
            foreach (DataColumn column in _dRow.Table.Columns)
            {
                // Empty cells stay DBNull.Value here, unlike Globals.DataRowToJSON, which turns
                // them into null.
                values.Add(column.ColumnName, _dRow[column]);
            }
            return values;
        }

        /// <summary>
        /// 列名和列的数据类型
        /// </summary>
        /// <returns></returns>
        public SortedDictionary<string, object> GetFiledList()
        {
            SortedDictionary<string, object> fields = new SortedDictionary<string, object>();
            foreach (DataColumn column in _dRow.Table.Columns)
            {
                // Values are CLR types, e.g. Int64 for integer columns read from SQLite, as the
                // tests' 2L Guid shows.
                fields.Add(column.ColumnName, column.DataType);
            }
            return fields;
        }

        /// <summary>
        /// 设置列的值
        /// </summary>
        /// <param name="column"></param>
        /// <param name="value"></param>
        public void SetValue(string column, object value)
        {
            // The row converts the value to the column's DataType or throws if it cannot; the
            // tests store an int 22 in Age and read back 22L.
            _dRow[column] = value;
        }
    }
}
