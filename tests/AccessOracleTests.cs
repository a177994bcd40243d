/*
 * Runs the Access and Oracle dialects against the test database: each saves a Person, checks the
 * stored text, then copies the generated key back and updates that row by key.
 */
using System;
using System.Data;
using BRARORIA.SPL.Factory.Dialect;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class AccessOracleTests
    {
        [Fact]
        public void AccessSavesADateAndUpdatesByKey()
        {
            TestDb.Reset();
            Person person = TestDb.NewPerson("O'Brien", 30);
            person.AddUser = null;
            Assert.True(new Access(person).Save());
            DataTable rows = TestDb.Rows();
            // A null property is stored as SQL NULL.
            Assert.Equal(DBNull.Value, rows.Rows[0]["AddUser"]);
            // Access writes the date in ISO form with a T, unlike MsSqlServer's 1990-05-01 08:30.
            Assert.Equal("1990-05-01T08:30:00", rows.Rows[0]["Birthday"]);
            Assert.Equal("O'Brien", rows.Rows[0]["Name"]);

            person.Guid = Convert.ToInt32(rows.Rows[0]["Guid"]);
            person.Age = 31;
            Assert.True(new Access(person).Update());
            // Convert.ToInt64 makes the check independent of the integer type the column loads as.
            Assert.Equal(31L, Convert.ToInt64(TestDb.Rows().Rows[0]["Age"]));
        }

        [Fact]
        public void OracleSavesAndUpdatesByKey()
        {
            TestDb.Reset();
            Person person = TestDb.NewPerson("O'Brien", 30);
            Assert.True(new Oracle(person).Save());
            DataTable rows = TestDb.Rows();
            Assert.Equal("O'Brien", rows.Rows[0]["Name"]);
            Oracle byName = new Oracle(new PersonByName());
            // Exactly one row matches, so the apostrophe in the name is escaped in the select too.
            Assert.Single(byName.ExecSql(byName.SelectCommand("O'Brien")).Rows);

            person.Guid = Convert.ToInt32(rows.Rows[0]["Guid"]);
            person.Name = "Ann";
            Assert.True(new Oracle(person).Update());
            Assert.Equal("Ann", TestDb.Rows().Rows[0]["Name"]);
        }
    }
}
