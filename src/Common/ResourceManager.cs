using System;
using System.IO;

namespace BRARORIA.Common
{
    /// <summary>
    /// 日志
    /// </summary>
    public static class ResourceManager
    {
        /// <summary>
        /// 在程序目录下的 SqlError.log 追加一行：时间、用户、消息和SQL
        /// </summary>
        /// <param name="message"></param>
        /// <param name="sql"></param>
        /// <param name="user"></param>
        public static void WriteLog(string message, string sql, string user)
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlError.log");
            File.AppendAllText(path, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + user + "\t" + message + "\t" + sql + Environment.NewLine);
        }
    }
}
