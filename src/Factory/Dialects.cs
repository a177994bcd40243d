/*
 * Chooses a dialect for an entity from the DataType appSetting, mirroring DialectFactory.instance.
 * The difference is that the non-generic method falls back to Sqlite when the setting is empty,
 * while the generic one still falls back to Access.
 */
using System;
using System.Configuration;
using BRARORIA.SPL.Factory.Dialect;

namespace BRARORIA.SPL.Factory
{
    public class Dialects
    {
        public static DialectFactory GetDialect(object entitys)
        {
            // Comparisons below are exact and case-sensitive.
            string DataType = ConfigurationSettings.AppSettings["DataType"];
            if (DataType == null || DataType == string.Empty)
            {
                DataType = "Sqlite";

            }
            DialectFactory dialect = null;
            if (DataType == "SqlServer")
            {
                dialect = new MsSqlServer(entitys);
            }
            if (DataType == "Access")
            {
                dialect = new Access(entitys);
            }
            if (DataType == "Sqlite")
            {
                dialect = new Sqlite(entitys);
            }
            if (DataType == "Ocrale")
            {
                dialect = new Oracle(entitys);
            }
            // Null when DataType is set but matches none of SqlServer, Access, Sqlite or Ocrale.
            return dialect;
        }

        public static DialectFactory GetDialect<T>()
        {
            string DataType = ConfigurationSettings.AppSettings["DataType"];
            // T needs a public parameterless constructor; the new instance becomes the dialect's
            // entity.
            T t = Activator.CreateInstance<T>();
            if (DataType == null || DataType == string.Empty)
            {
                DataType = "Access";
            }
            DialectFactory dialect = null;
            if (DataType == "SqlServer")
            {
                dialect = new MsSqlServer(t);
            }
            if (DataType == "Access")
            {
                dialect = new Access(t);
            }
            if (DataType == "Sqlite")
            {
                dialect = new Sqlite(t);
            }
            if (DataType == "Ocrale")
            {
                dialect = new Oracle(t);
            }
            return dialect;
        }
    }


}
