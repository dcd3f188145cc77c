/*
 * Maintains the financial payment years in cg_years, stored as text and matched as exact strings.
 * It offers the same count, insert, delete and list steps as the unit table.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 财政支付年度表 cg_years
    /// </summary>
    public class cg_yearsDAO
    {
        #region 查询重复
        /// <summary>
        /// 查询重复 rowscount为同一年度条数
        /// </summary>
        public transitinfo selectconn(string years)
        {
            // Matching is on the exact text, so a value with an extra trailing space counts as a
            // different year.
            return ls_sqlhelper.ExecuteCount("select count(*) from cg_years where years = @years", new NpgsqlParameter("years", years));
        }
        #endregion

        #region 添加年度
        /// <summary>
        /// 添加年度
        /// </summary>
        public transitinfo insYears(string years)
        {
            // Inserts without checking, so the count from selectconn must be read first to avoid a
            // second row for the same year.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_years (years) values (@years)", new NpgsqlParameter("years", years));
        }
        #endregion

        #region 删除年度
        /// <summary>
        /// 删除年度
        /// </summary>
        public transitinfo delYears(string years)
        {
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_years where years = @years", new NpgsqlParameter("years", years));
        }
        #endregion

        #region 查询年度
        /// <summary>
        /// 查询年度
        /// </summary>
        public datasetinfo selectYears()
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_years order by id");
        }
        #endregion
    }
}
