/*
 * Checks that the procurement install builds its whole table set from nothing and can run again
 * over tables that already hold rows. The class does not derive from DbTest, so it drops every
 * table in Tables itself before the first install, then expects selectTable to report rowsnum 1
 * for each table.
 */
using CG.BLL;
using LS.DAL_SQL;
using Xunit;

namespace CG.Tests
{
    public class InstallTests
    {
        static readonly string[] Tables = { "cg_procurement", "cg_unit", "cg_years", "cg_application", "cg_applist", "cg_bidagent",
            "cg_bidlist", "cg_system", "cg_check", "cg_contract", "cg_maintenance", "cg_maintenancedetails", "cg_pay", "cg_quota",
            "cg_financed", "cg_SupplementCheck", "cg_permissioncategories", "cg_pmcheck", "cg_pmdetails", "cg_pmlist", "cg_t1", "cg_t2" };

        [Fact]
        public void CreateTableCG_InstallsOnFreshDatabaseAndReinstallsOverRows()
        {
            foreach (string table in Tables)
            {
                ls_sqlhelper.ExecuteNonQuery("drop table if exists " + table);
            }
            Assert.Null(new CG_Install().createTable_CG().strException);
            foreach (string table in Tables)
            {
                Assert.Equal(1, new ls_publicclass().selectTable(table).rowsnum);
            }

            // A second install after a unit has been inserted leaves the unit list empty, and the
            // ls_managerrank row for 采购管理员 is counted exactly once after two installs.
            CG_System system = new CG_System();
            Assert.Null(system.insUnit("台").strException);
            Assert.Null(new CG_Install().createTable_CG().strException);
            Assert.Empty(system.selectUnit().ds.Tables[0].Rows);
            Assert.Equal(1, ls_sqlhelper.ExecuteCount("select count(*) from ls_managerrank where managerrank = '采购管理员'").rowscount);
        }
    }
}
