/*
 * Checks BacthSave: a script of several statements lands as a whole in one transaction, and a
 * failing script leaves no rows, throws an Exception naming the SQL and appends a line to
 * SqlError.log.
 */
using System;
using System.IO;
using BRARORIA.SPL.Factory;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class BatchTests
    {
        [Fact]
        public void BatchLandsInOneTransaction()
        {
            TestDb.Reset();
            DialectFactory dialect = DialectFactory.instance(new Person());
            Assert.True(dialect.BacthSave("insert into Person (Name, Age) values ('Ann', 30); insert into Person (Name, Age) values ('Bob', 40);"));
            Assert.Equal(2, TestDb.Rows().Rows.Count);
        }

        [Fact]
        public void FailingStatementRollsBackThrowsAndLogs()
        {
            TestDb.Reset();
            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SqlError.log");
            // Deleting the log first means the assertions see only this run's line.
            File.Delete(log);
            Person person = TestDb.NewPerson("Ann", 30);
            person.AddUser = "operator7";
            // The second insert targets a table that does not exist, so the first insert must be
            // rolled back.
            string sql = "insert into Person (Name, Age) values ('Ann', 30); insert into Missing (Name) values ('Bob');";

            Exception e = Assert.Throws<Exception>(() => DialectFactory.instance(person).BacthSave(sql));
            Assert.Contains(sql, e.Message);
            Assert.Empty(TestDb.Rows().Rows);
            string line = File.ReadAllText(log);
            // The logged user is the entity's AddUser.
            Assert.Contains("operator7", line);
            Assert.Contains(sql, line);
        }
    }
}
