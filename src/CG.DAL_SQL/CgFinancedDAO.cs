/*
 * Keeps the cg_financed department list, with a duplicate count, an insert, a delete and a full
 * listing ordered by id. Each method hands its SQL and a named Npgsql parameter to ls_sqlhelper
 * and returns that helper's result unchanged, so errors surface however ls_sqlhelper reports them.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 部门主管表 cg_financed
    /// </summary>
    public class CgFinancedDAO
    {
        #region 查询重复
        /// <summary>
        /// 查询重复 rowscount为同一部门条数
        /// </summary>
        public transitinfo selectconn(string department)
        {
            // This method only counts. InsDepartment does not call it, so a caller must check the
            // count first to keep a department from being listed twice.
            return ls_sqlhelper.ExecuteCount("select count(*) from cg_financed where department = @department", new NpgsqlParameter("department", department));
        }
        #endregion

        #region 添加部门
        /// <summary>
        /// 添加部门
        /// </summary>
        public transitinfo InsDepartment(string department)
        {
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_financed (department) values (@department)", new NpgsqlParameter("department", department));
        }
        #endregion

        #region 删除部门
        /// <summary>
        /// 删除部门
        /// </summary>
        public transitinfo DelDepartment(string department)
        {
            // Removes every row with this name, including any duplicates.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_financed where department = @department", new NpgsqlParameter("department", department));
        }
        #endregion

        #region 查询部门
        /// <summary>
        /// 查询部门
        /// </summary>
        public datasetinfo selectDepartment()
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_financed order by id");
        }
        #endregion
    }
}
