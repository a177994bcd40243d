namespace BRARORIA.DBModule
{
    /// <summary>
    /// 实体类的基类
    /// </summary>
    public class BaseEntity
    {
    }
}
