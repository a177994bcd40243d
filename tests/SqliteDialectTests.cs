/*
 * Tests DialectFactory, built from an entity object or type. The tests cover saving, updating and
 * deleting by the entity's key, and updating and deleting by SQL condition, where false means no
 * row matched. They also check the generated select commands and that a failed save throws an
 * exception quoting its insert statement.
 */
using System;
using System.Data;
using BRARORIA.SPL.Factory;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class SqliteDialectTests
    {
        [Fact]
        public void SaveThenUpdateAndDeleteByKey()
        {
            TestDb.Reset();
            Assert.True(DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save());
            Person bob = TestDb.NewPerson("Bob", 40);
            bob.AddUser = null;
            // Bob's null AddUser must reach the table as NULL.
            Assert.True(DialectFactory.instance(bob).Save());
            DataTable rows = TestDb.Rows();
            Assert.Equal(2, rows.Rows.Count);
            Assert.Equal("Ann", rows.Rows[0]["Name"]);
            Assert.Equal(DBNull.Value, rows.Rows[1]["AddUser"]);
            // Salary is a decimal stored in a REAL column, so it is compared as a double.
            Assert.Equal(1234.5, Convert.ToDouble(rows.Rows[0]["Salary"]));

            Person ann = TestDb.NewPerson("Ann Lee", 31);
            // Ann's stored key makes Update rewrite only her row, leaving Bob's.
            ann.Guid = Convert.ToInt32(rows.Rows[0]["Guid"]);
            Assert.True(DialectFactory.instance(ann).Update());
            rows = TestDb.Rows();
            Assert.Equal("Ann Lee", rows.Rows[0]["Name"]);
            Assert.Equal(31L, Convert.ToInt64(rows.Rows[0]["Age"]));
            Assert.Equal("Bob", rows.Rows[1]["Name"]);

            PersonByName byName = new PersonByName();
            byName.Name = "Bob";
            byName.Age = 41;
            // PersonByName keys on Name, so this updates Bob's row without knowing its Guid.
            Assert.True(DialectFactory.instance(byName).Update());
            Assert.Equal(41L, Convert.ToInt64(TestDb.Rows().Rows[1]["Age"]));

            // ann still holds Ann's key, so only that row goes and Bob remains.
            Assert.True(DialectFactory.instance(ann).Delete());
            rows = TestDb.Rows();
            Assert.Single(rows.Rows);
            Assert.Equal("Bob", rows.Rows[0]["Name"]);
        }

        [Fact]
        public void UpdateAndDeleteByCondition()
        {
            TestDb.Reset();
            DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save();
            DialectFactory.instance(TestDb.NewPerson("Bob", 40)).Save();
            // Built from the type alone; the condition overloads take a SET fragment and a WHERE
            // fragment.
            DialectFactory dialect = DialectFactory.instance<Person>();

            Assert.True(dialect.Update("Age = 50", "Name = 'Bob'"));
            Assert.Equal(50L, Convert.ToInt64(TestDb.Rows().Rows[1]["Age"]));
            // No row matches, so false; the repeated Delete below is false because Bob, now 50, is
            // gone.
            Assert.False(dialect.Update("Age = 50", "Name = 'Nobody'"));

            Assert.True(dialect.Delete("Age > 45"));
            Assert.Single(TestDb.Rows().Rows);
            Assert.False(dialect.Delete("Age > 45"));
        }

        [Fact]
        public void SelectCommandsReturnTheRows()
        {
            TestDb.Reset();
            DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save();
            DialectFactory.instance(TestDb.NewPerson("Bob", 40)).Save();
            DialectFactory dialect = DialectFactory.instance(new Person());

            // Expected columns are bracketed and in alphabetical order, not declaration order.
            Assert.Equal("[AddUser],[Age],[Birthday],[Guid],[Name],[Salary]", dialect.BuildFieldList());
            Assert.Equal(2, dialect.ExecSql(dialect.SelectAllCommand()).Rows.Count);
            Assert.Equal(2, dialect.ExecSql(dialect.SelectCommand(new System.Collections.ArrayList { "Name" })).Rows.Count);
            // After Reset, Ann got key 1 and Bob key 2, so "2" selects Bob.
            DataTable byId = dialect.ExecSql(dialect.SelectCommand("2"));
            Assert.Single(byId.Rows);
            Assert.Equal("Bob", byId.Rows[0]["Name"]);
            DataTable bySql = dialect.ExecSql(dialect.GetSQL("1"));
            Assert.Single(bySql.Rows);
            Assert.Equal("Ann", bySql.Rows[0]["Name"]);
            DialectFactory byName = DialectFactory.instance(new PersonByName());
            // Here the key value is a name, because PersonByName keys on Name.
            Assert.Equal(40L, Convert.ToInt64(byName.ExecSql(byName.SelectCommand("Bob")).Rows[0]["Age"]));
        }

        [Fact]
        public void SaveFailureThrowsWithTheSql()
        {
            TestDb.Reset();
            // Dropping the table makes the following Save fail.
            new BRARORIA.DAL.DBExtend.DbSql().ExecuteSql("drop table Person");
            Exception e = Assert.Throws<Exception>(() => DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save());
            Assert.Contains("insert into Person", e.Message);
        }
    }
}
