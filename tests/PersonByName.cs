/*
 * Second view of the Person table that uses Name as its key.
 */
using BRARORIA.Common;
using BRARORIA.DBModule;

namespace BRARORIA.SPL.Tests
{
    /// <summary>
    /// 测试用实体：表 Person，主键 Name（字符串），Age 可为空
    /// </summary>
    [Table(TableName = "Person", Guid = "Name")]
    public class PersonByName : BaseEntity
    {
        public string Name { get; set; }
        /// <summary>
        /// Nullable; maps the INTEGER Age column.
        /// </summary>
        public long? Age { get; set; }
    }
}
