/*
 * Lists six database kinds as an enumeration, each numbered explicitly from 1 to 6.
 */
namespace BRARORIA.SPL.Enums
{
    /// <summary>
    /// 数据库类型
    /// </summary>
    public enum DataBaseType
    {
        SqlServer = 1,
        MSAccess = 2,
        Oracle = 3,
        DB2 = 4,
        MySql = 5,
        Sybase=6,
    }
}
