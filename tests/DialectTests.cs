/*
 * Expects every factory entry point, by instance or by type, to return the Sqlite dialect, and the
 * instance one to keep the very entity passed in.
 */
using BRARORIA.SPL.Factory;
using BRARORIA.SPL.Factory.Dialect;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class DialectTests
    {
        [Fact]
        public void DataTypeSqlitePicksTheSqliteDialect()
        {
            Person person = new Person();
            Assert.IsType<Sqlite>(Dialects.GetDialect(person));
            Assert.IsType<Sqlite>(Dialects.GetDialect<Person>());
            Assert.IsType<Sqlite>(DialectFactory.instance(person));
            Assert.IsType<Sqlite>(DialectFactory.instance<Person>());
            Assert.Same(person, DialectFactory.instance(person).Entitys);
        }
    }
}
