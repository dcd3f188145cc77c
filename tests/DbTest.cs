using CG.BLL;
using LS.DAL_SQL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CG.Tests
{
    /// <summary>
    /// Every test starts from freshly installed procurement tables in the CG_CONNECTION database.
    /// </summary>
    public abstract class DbTest
    {
        protected DbTest()
        {
            Assert.Null(new CG_Install().createTable_CG().strException);
        }

        protected static int Count(string sql)
        {
            return ls_sqlhelper.ExecuteCount(sql).rowscount;
        }
    }
}
