/*
 * Drives DataTableBaseEntity through the MsSqlServer dialect: one test loads an existing row,
 * updates, re-saves and deletes it; the other builds a new row from the table structure and saves
 * it.
 */
using System;
using System.Data;
using BRARORIA.DBModule;
using BRARORIA.SPL.Factory;
using BRARORIA.SPL.Factory.Dialect;
using BRARORIA.SPL.ORM;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class DataTableEntityTests
    {
        private static DataTableBaseEntity NewEntity()
        {
            // Only the table description is set; DRow is filled later by loading or by NewRow.
            DataTableBaseEntity entity = new DataTableBaseEntity();
            entity.TableName = "Person";
            entity.TableKey = "Guid";
            entity.KeyType = "int";
            return entity;
        }

        [Fact]
        public void LoadedRowIsUpdatedSavedAndDeleted()
        {
            TestDb.Reset();
            DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save();
            DataTableBaseEntity entity = NewEntity();
            // DataTableToObject fills the entity from the query's row, including its JSON.
            new ObjectMapper(entity, "select * from Person where Guid = 1").DataTableToObject();
            Assert.Contains("\"Name\":\"Ann\"", entity.EntityJson);
            MsSqlServer dialect = new MsSqlServer(entity);
            Assert.Single(dialect.ExecSql(dialect.SelectAllCommand()).Rows);

            entity.SetValue("Name", "Ann O'Neil");
            Assert.True(new MsSqlServer(entity).Update());
            Assert.Equal("Ann O'Neil", TestDb.Rows().Rows[0]["Name"]);

            // Saving a loaded row inserts a copy: the table then holds two rows, the second with
            // the updated name.
            Assert.True(new MsSqlServer(entity).Save());
            DataTable rows = TestDb.Rows();
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("Ann O'Neil", rows.Rows[1]["Name"]);

            // Delete uses the entity's key, still Guid 1, so only the copy with Guid 2 remains.
            Assert.True(new MsSqlServer(entity).Delete());
            rows = TestDb.Rows();
            Assert.Single(rows.Rows);
            Assert.Equal(2L, rows.Rows[0]["Guid"]);
        }

        [Fact]
        public void NewRowFromTheStructureIsSaved()
        {
            TestDb.Reset();
            DataTableBaseEntity entity = NewEntity();
            entity.DTable = new ObjectMapper(entity).GetDTStrucByTableName("Person");
            // NewRow gives a detached row whose unset columns stay DBNull, so the unset Salary is
            // stored as NULL.
            entity.DRow = entity.DTable.NewRow();
            entity.SetValue("Name", "Cy");
            entity.SetValue("Age", 22);
            Assert.True(new MsSqlServer(entity).Save());
            DataTable rows = TestDb.Rows();
            Assert.Single(rows.Rows);
            Assert.Equal("Cy", rows.Rows[0]["Name"]);
            Assert.Equal(22L, Convert.ToInt64(rows.Rows[0]["Age"]));
            Assert.Equal(DBNull.Value, rows.Rows[0]["Salary"]);
        }
    }
}
