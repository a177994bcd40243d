/*
 * Shared database helpers, all through DbSql. Reset rebuilds the Person table. NewPerson returns
 * an entity with fixed birthday, salary and user. Rows reads the table back in key order. Tests
 * share this one database, so parallel test runs are switched off.
 */
using System.Data;
using BRARORIA.DAL.DBExtend;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BRARORIA.SPL.Tests
{
    /// <summary>
    /// 测试数据库：每个测试先重建 Person 表，再读回数据库中的行
    /// </summary>
    public static class TestDb
    {
        public static void Reset()
        {
            // Column types set what reads return: Age as long, Birthday as text, Salary as double.
            new DbSql().ExecuteSql("drop table if exists Person; create table Person ([Guid] INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT, Age INTEGER, Birthday TEXT, Salary REAL, AddUser TEXT)");
        }

        public static Person NewPerson(string name, int age)
        {
            Person person = new Person();
            person.Name = name;
            person.Age = age;
            // Tests expect only "1990-05-01" in the Birthday column.
            person.Birthday = new System.DateTime(1990, 5, 1, 8, 30, 0);
            person.Salary = 1234.5m;
            person.AddUser = "admin";
            return person;
        }

        public static DataTable Rows()
        {
            // Ordering by Guid makes row indexes follow insert order.
            return new DbSql().ExecuteQuery("select * from Person order by Guid");
        }
    }
}
