/*
 * Exercises the MsSqlServer dialect on Person: a full save, update and delete cycle with quotes
 * and plus signs in names, how null and unset values are written, refusal of an unconditional
 * delete, and the exact update-or-insert script GetSqlCommand builds.
 */
using System;
using System.Data;
using BRARORIA.SPL.Factory.Dialect;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class MsSqlServerTests
    {
        [Fact]
        public void SavesUpdatesAndDeletesAPlainEntity()
        {
            TestDb.Reset();
            // The apostrophe and the + must both reach the table unchanged.
            Person person = TestDb.NewPerson("O'Brien+1", 30);
            Assert.True(new MsSqlServer(person).Save());
            DataTable rows = TestDb.Rows();
            Assert.Single(rows.Rows);
            Assert.Equal("O'Brien+1", rows.Rows[0]["Name"]);
            // Dates are stored as text in yyyy-MM-dd HH:mm form.
            Assert.Equal("1990-05-01 08:30", rows.Rows[0]["Birthday"]);

            person.Guid = Convert.ToInt32(rows.Rows[0]["Guid"]);
            person.Name = "D'Arcy+2";
            person.Age = 31;
            Assert.True(new MsSqlServer(person).Update());
            rows = TestDb.Rows();
            Assert.Equal("D'Arcy+2", rows.Rows[0]["Name"]);
            Assert.Equal(31L, Convert.ToInt64(rows.Rows[0]["Age"]));

            Assert.True(new MsSqlServer(person).Delete());
            Assert.Empty(TestDb.Rows().Rows);

            // blank has only Name set; after it is saved and then updated through PersonByName,
            // Birthday, AddUser and Age are all expected to be NULL.
            Person blank = new Person();
            blank.Name = "Cy";
            Assert.True(new MsSqlServer(blank).Save());
            PersonByName cy = new PersonByName();
            cy.Name = "Cy";
            Assert.True(new MsSqlServer(cy).Update());
            rows = TestDb.Rows();
            Assert.Equal(DBNull.Value, rows.Rows[0]["Birthday"]);
            Assert.Equal(DBNull.Value, rows.Rows[0]["AddUser"]);
            Assert.Equal(DBNull.Value, rows.Rows[0]["Age"]);
        }

        [Fact]
        public void DeleteRefusesAnEmptyCondition()
        {
            TestDb.Reset();
            new MsSqlServer(TestDb.NewPerson("Ann", 30)).Save();
            MsSqlServer dialect = new MsSqlServer(new Person());
            // An empty condition throws and deletes nothing; a real condition deletes the matching
            // row.
            Assert.Throws<Exception>(() => dialect.Delete(""));
            Assert.Single(TestDb.Rows().Rows);
            Assert.True(dialect.Delete("Name = 'Ann'"));
            Assert.Empty(TestDb.Rows().Rows);
        }

        [Fact]
        public void GetSqlCommandUpdatesWhenTheKeyExistsElseInserts()
        {
            // No Reset is needed: GetSqlCommand only builds text.
            Person person = TestDb.NewPerson("O'Brien", 30);
            person.Guid = 7;
            string script = new MsSqlServer(person).GetSqlCommand();
            // Dropping \r lets the split work whatever line ending the script uses.
            string[] lines = script.Replace("\r", "").Split('\n');
            Assert.Equal(" if exists (select * from Person where Guid = '7')", lines[0]);
            Assert.Equal("Begin", lines[1]);
            // Columns appear in alphabetical order, the key Guid is left out of the Set list,
            // every value is quoted as text and O'Brien's apostrophe is doubled.
            Assert.Equal("update [Person] Set AddUser = 'admin',Age = '30',Birthday = '1990-05-01 08:30',Name = 'O''Brien',Salary = '1234.5' where Guid='7'", lines[2]);
            Assert.Equal("End", lines[3]);
            Assert.Equal("Else", lines[4]);
            Assert.Equal("Begin", lines[5]);
            // The insert branch does include Guid 7 among the columns.
            Assert.Equal("insert into [Person]  ([AddUser],[Age],[Birthday],[Guid],[Name],[Salary])  values  ('admin','30','1990-05-01 08:30','7','O''Brien','1234.5') ", lines[6]);
            Assert.Equal("End", lines[7]);
        }
    }
}
