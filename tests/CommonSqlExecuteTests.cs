/*
 * GetResultNum counts a table's rows, all of them for an empty condition; with Ann 30, Bob 40 and
 * Cy 50 saved, "Age > 35" counts Bob and Cy, giving 2.
 */
using BRARORIA.SPL.Factory;
using BRARORIA.SPL.ORM;
using Xunit;

namespace BRARORIA.SPL.Tests
{
    public class CommonSqlExecuteTests
    {
        [Fact]
        public void CountsTheRowsWithAndWithoutWhere()
        {
            TestDb.Reset();
            Assert.Equal(0, CommonSqlExecute.GetResultNum("Person", ""));
            DialectFactory.instance(TestDb.NewPerson("Ann", 30)).Save();
            DialectFactory.instance(TestDb.NewPerson("Bob", 40)).Save();
            DialectFactory.instance(TestDb.NewPerson("Cy", 50)).Save();
            Assert.Equal(3, CommonSqlExecute.GetResultNum("Person", ""));
            Assert.Equal(2, CommonSqlExecute.GetResultNum("Person", "Age > 35"));
        }
    }
}
