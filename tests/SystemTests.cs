/*
 * Covers the system settings lists, the daily application id counter and category name lookup. The
 * id tests push the stored last id through cg_systemDAO directly to set up rollover and exhaustion
 * without generating thousands of ids. Because DbTest reinstalls the tables, each test's counter
 * starts empty.
 */
using System;
using System.Data;
using System.Linq;
using CG.BLL;
using CG.DAL_SQL;
using LS.Model;
using Xunit;

namespace CG.Tests
{
    public class SystemTests : DbTest
    {
        readonly CG_System system = new CG_System();
        /// <summary>
        /// Expected id prefix for the current day; ids add a four-digit sequence after it.
        /// </summary>
        readonly string today = "cg-" + DateTime.Now.ToString("yyyy-MM-dd");

        [Fact]
        public void Settings_InsertOnceListAndDelete()
        {
            Assert.Null(system.insUnit("台").strException);
            transitinfo again = system.insUnit("台");
            // Inserting an existing value reports rowscount 1 and adds no second row; years and
            // departments behave the same way.
            Assert.Equal(1, again.rowscount);
            Assert.Single(system.selectUnit().ds.Tables[0].Rows);
            Assert.Null(system.delUnit("台").strException);
            Assert.Empty(system.selectUnit().ds.Tables[0].Rows);

            system.insYears("2026");
            Assert.Equal(1, system.insYears("2026").rowscount);
            Assert.Equal("2026", system.selectYears().ds.Tables[0].Rows[0]["years"]);
            system.delYears("2026");
            Assert.Empty(system.selectYears().ds.Tables[0].Rows);

            system.InsDepartment("财务部");
            Assert.Equal(1, system.InsDepartment("财务部").rowscount);
            Assert.Equal("财务部", system.selectDepartment().ds.Tables[0].Rows[0]["department"]);
            system.delDepartment("财务部");
            Assert.Empty(system.selectDepartment().ds.Tables[0].Rows);
        }

        [Fact]
        public void GetCgid_StartsEachDayAndCountsOn()
        {
            Assert.Equal(today + "-0001", system.getCgid());
            Assert.Equal(today + "-0002", system.getCgid());
            // Storing today's 0041 makes the next id 0042, while a stored id from another day
            // restarts at 0001.
            new cg_systemDAO().updat(today + "-0041");
            Assert.Equal(today + "-0042", system.getCgid());
            new cg_systemDAO().updat("cg-2000-01-01-0041");
            Assert.Equal(today + "-0001", system.getCgid());
            string[] ids = new string[40];
            // Forty concurrent application inserts must each receive a distinct id in strTable.
            System.Threading.Tasks.Parallel.For(0, ids.Length, i => ids[i] = new CG_Application().insapplication("s" + i, "n", "D", "t", "").strTable);
            Assert.Equal(ids.Length, ids.Distinct().Count());
        }

        [Fact]
        public void GetCgid_AfterLastNumberOfDayRefusesApplication()
        {
            // With 9999 already used today, no id is available: getCgid returns an empty string
            // and the insert fails without writing a row.
            new cg_systemDAO().ins(today + "-9999");
            Assert.Equal("", system.getCgid());
            transitinfo trinfo = new CG_Application().insapplication("s1", "张三", "信息部", "电脑", "");
            Assert.Equal("业务超量，请第二天再试", trinfo.strException);
            Assert.Equal(0, Count("select count(*) from cg_application"));
        }

        [Fact]
        public void Categories_ListAndReplaceCodesByNames()
        {
            CG_Categories categories = new CG_Categories();
            Assert.Contains(categories.selectCategories().ds.Tables[0].Rows.Cast<DataRow>(), r => (string)r["categoriesen"] == "computer");

            DataSet ds = new DataSet();
            ds.Tables.Add().Columns.Add("cat");
            foreach (string code in new[] { "computer", "all", "other" })
            {
                ds.Tables[0].Rows.Add(code);
            }
            // Codes are replaced in place in the named column and the same DataSet is returned; an
            // unknown code such as other stays as it is.
            datasetinfo result = categories.upCategories(new datasetinfo { ds = ds }, "cat");
            Assert.Null(result.strException);
            Assert.Same(ds, result.ds);
            Assert.Equal(new object[] { "计算机设备", "所有", "other" }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => r[0]));
        }
    }
}
