/*
 * Attribute holding a table name and, in its Guid property, a key column name, as Book uses with
 * TableName "Book" and Guid "Id"; with no AttributeUsage it may be placed on any target, once, and
 * is inherited.
 */
using System;

namespace BRARORIA.Common
{
    /// <summary>
    /// 实体类对应的表名和主键列名
    /// </summary>
    public class TableAttribute : Attribute
    {
        private string _tableName;
        private string _guid;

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
    }
}
