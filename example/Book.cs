/*
 * Book entity whose TableAttribute names the Book table and its Id column; Program saves, updates
 * and deletes it.
 */
using BRARORIA.Common;
using BRARORIA.DBModule;

namespace BRARORIA.SPL.Example
{
    /// <summary>
    /// 示例实体：表 Book，主键 Id（自增）
    /// </summary>
    [Table(TableName = "Book", Guid = "Id")]
    public class Book : BaseEntity
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public decimal Price { get; set; }
    }
}
