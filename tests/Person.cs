/*
 * Person entity for the Person table, keyed on the integer Guid column, which SQLite fills by
 * autoincrement; its properties match the columns TestDb.Reset creates.
 */
using System;
using BRARORIA.Common;
using BRARORIA.DBModule;

namespace BRARORIA.SPL.Tests
{
    /// <summary>
    /// 测试用实体：表 Person，主键 Guid（自增）
    /// </summary>
    [Table(TableName = "Person", Guid = "Guid")]
    public class Person : BaseEntity
    {
        /// <summary>
        /// Starts at 0, so tests copy the stored value in before updating or deleting.
        /// </summary>
        public int Guid { get; set; }
        public string Name { get; set; }
        public int Age { get; set; }
        public DateTime Birthday { get; set; }
        public decimal Salary { get; set; }
        public string AddUser { get; set; }
    }
}
