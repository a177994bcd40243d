namespace BRARORIA.SPL.Tests
{
    /// <summary>
    /// 测试用实体：属性都继承自 Person
    /// </summary>
    public class Employee : Person
    {
    }
}
