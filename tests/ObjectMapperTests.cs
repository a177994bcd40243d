/*
 * Checks ObjectMapper and TObject against two saved people, Ann with Guid 1 and Bob with Guid 2:
 * mapping rows to entities, one row into a given instance, raw queries, table and structure reads,
 * and XML export.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using BRARORIA.DBModule;
using BRARORIA.SPL.Factory;
using BRARORIA.SPL.ORM;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class ObjectMapperTests
    {
        private static void SaveTwo()
        {
            TestDb.Reset();
            DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save();
            DialectFactory.instance(TestDb.NewPerson("Bob", 40)).Save();
        }

        [Fact]
        public void RowsBecomeEntities()
        {
            SaveTwo();
            // DatatableToObject returns one entity per row, here Person objects, converting column
            // values to each property's type, e.g. the stored date to DateTime and 1234.5 to
            // decimal.
            IList<BaseEntity> list = new ObjectMapper(new Person(), "select * from Person order by Guid").DatatableToObject();
            Assert.Equal(2, list.Count);
            Person bob = Assert.IsType<Person>(list[1]);
            Assert.Equal(2, bob.Guid);
            Assert.Equal("Bob", bob.Name);
            Assert.Equal(40, bob.Age);
            Assert.Equal(new DateTime(1990, 5, 1, 8, 30, 0), bob.Birthday);
            Assert.Equal(1234.5m, bob.Salary);

            Person ann = new Person();
            // DataTableToObject fills the instance passed in and returns that same object.
            Assert.Same(ann, new ObjectMapper(ann, "select * from Person where Guid = 1").DataTableToObject());
            Assert.Equal("Ann", ann.Name);
            Assert.Equal(30, ann.Age);
            // No matching row yields null, not an empty list.
            Assert.Null(new ObjectMapper(new Person(), "select * from Person where Guid = 9").DatatableToObject());
        }

        [Fact]
        public void QueriesAndTables()
        {
            SaveTwo();
            ObjectMapper mapper = new ObjectMapper(new Person(), "select Name from Person order by Guid");
            // Without an argument GetDataBySqlComm runs the constructor's query; with one it runs
            // the given SQL instead.
            Assert.Equal("Bob", mapper.GetDataBySqlComm().Rows[1]["Name"]);
            // count(*) comes back as a long, hence 2L.
            Assert.Equal(2L, mapper.GetDataBySqlComm("select count(*) from Person").Rows[0][0]);
            Assert.Equal(2L, DialectFactory.instance(new Person()).ExecSql("select count(*) from Person").Rows[0][0]);
            Assert.Equal(2, mapper.GetDataTableByTableName("Person").Rows.Count);
            DataTable bob = mapper.GetDataTableByTableName("Person", "Age > 35");
            Assert.Single(bob.Rows);
            Assert.Equal("Bob", bob.Rows[0]["Name"]);
            DataTable structure = mapper.GetDTStrucByTableName("Person");
            Assert.Empty(structure.Rows);
            // Six columns: AddUser, Age, Birthday, Guid, Name and Salary, matching the Person
            // insert the MsSqlServer test expects.
            Assert.Equal(6, structure.Columns.Count);
            Assert.NotNull(structure.Columns["Birthday"]);
        }

        [Fact]
        public void BuildXmlFileWritesTheRows()
        {
            SaveTwo();
            // BuildXmlFile returns the path of the file it writes; the test reads it back as a
            // DataSet and deletes it.
            string file = new ObjectMapper(new Person(), "select Name, Age from Person order by Guid").BuildXmlFile();
            DataSet read = new DataSet();
            read.ReadXml(file);
            Assert.Equal(2, read.Tables[0].Rows.Count);
            Assert.Equal("Bob", read.Tables[0].Rows[1]["Name"]);
            File.Delete(file);
        }

        [Fact]
        public void TObjectMapsRows()
        {
            SaveTwo();
            IList<Person> list = new TObject<Person>("select * from Person order by Guid").DatatableToObject<Person>();
            Assert.Equal(2, list.Count);
            Assert.Equal("Bob", list[1].Name);
            Assert.Equal(new DateTime(1990, 5, 1, 8, 30, 0), list[1].Birthday);
            // TObject mirrors ObjectMapper for a typed entity: the list form maps every row and
            // the single form returns a new Person, or null when nothing matches.
            Person ann = new TObject<Person>("select * from Person where Guid = 1").DataTableToObject();
            Assert.Equal("Ann", ann.Name);
            Assert.Equal(1234.5m, ann.Salary);
            Assert.Null(new TObject<Person>("select * from Person where Guid = 9").DataTableToObject());
        }
    }
}
