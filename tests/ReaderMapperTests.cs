/*
 * Runs ReaderMapper against the Person table, with TableName and Guid set by hand. One test
 * inserts, updates and deletes a row, then reuses the mapper with other objects. The other test
 * shows that every call returns -1 when the table does not exist.
 */
using System;
using System.Data;
using BRARORIA.SPL.ORM;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class ReaderMapperTests
    {
        [Fact]
        public void AddsUpdatesAndDeletesARow()
        {
            TestDb.Reset();
            Person person = TestDb.NewPerson("O'Brien", 30);
            ReaderMapper mapper = new ReaderMapper(person);
            mapper.TableName = "Person";
            mapper.Guid = "Guid";
            Assert.Equal(1, mapper.Add());
            DataTable rows = TestDb.Rows();
            Assert.Equal("O'Brien", rows.Rows[0]["Name"]);
            // SQLite hands INTEGER back as long, TEXT as string and REAL as double, hence 30L and
            // 1234.5 rather than decimal.
            Assert.Equal(30L, rows.Rows[0]["Age"]);
            Assert.Equal("1990-05-01", rows.Rows[0]["Birthday"]);
            Assert.Equal(1234.5, rows.Rows[0]["Salary"]);

            // Copies the stored key back into the object so Update and Delete hit this row.
            person.Guid = Convert.ToInt32(rows.Rows[0]["Guid"]);
            person.Age = 31;
            // Checks that a null property is written as NULL on update.
            person.AddUser = null;
            Assert.Equal(1, mapper.Update());
            rows = TestDb.Rows();
            Assert.Equal(31L, rows.Rows[0]["Age"]);
            Assert.Equal(DBNull.Value, rows.Rows[0]["AddUser"]);

            Assert.Equal(1, mapper.Delete());
            Assert.Empty(TestDb.Rows().Rows);

            Employee employee = new Employee();
            employee.Name = "Eve";
            // Swapping Obj keeps TableName "Person" and Guid "Guid", so both objects land in
            // Person.
            mapper.Obj = employee;
            Assert.Equal(1, mapper.Add());
            PersonByName named = new PersonByName();
            named.Name = "Al";
            named.Age = 41;
            mapper.Obj = named;
            Assert.Equal(1, mapper.Add());
            rows = TestDb.Rows();
            Assert.Equal("Eve", rows.Rows[0]["Name"]);
            Assert.Equal(41L, rows.Rows[1]["Age"]);
        }

        [Fact]
        public void FailureReturnsMinusOne()
        {
            TestDb.Reset();
            ReaderMapper mapper = new ReaderMapper(TestDb.NewPerson("Ann", 30));
            // No such table, so each call fails and reports -1 instead of throwing.
            mapper.TableName = "Missing";
            mapper.Guid = "Guid";
            Assert.Equal(-1, mapper.Add());
            Assert.Equal(-1, mapper.Update());
            Assert.Equal(-1, mapper.Delete());
        }
    }
}
