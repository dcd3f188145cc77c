/*
 * Reads every row of cg_categories in id order and returns the helper's datasetinfo unchanged.
 */
using LS.Model;
using LS.DAL_SQL;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 品类表 cg_categories
    /// </summary>
    public class cg_categoriesDAO
    {
        #region 查询品类
        /// <summary>
        /// 查询品类
        /// </summary>
        public datasetinfo selectCategories()
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_categories order by id");
        }
        #endregion
    }
}
