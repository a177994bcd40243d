/*
 * Declares an abstract query and non-query executor whose static Instance method returns null in
 * every case.
 */
using System.Data;
using System.Data.OleDb;


namespace BRARORIA.SPL.Factory
{
    /// <summary>
    ///  Data Access 简单工厂模式。
    /// </summary>
    internal abstract class ProviderFactory
    {
        public abstract int ExecuteNonQuery(string SqlComm);

        public abstract DataTable ExecuteQuery(string SqlComm);

        internal static ProviderFactory Instance()
        {
            return null;
        }

    }
}
