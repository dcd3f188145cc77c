/*
 * Reads the category table and rewrites one column of a caller's dataset from category codes to
 * display names, editing the caller's rows in place. It returns that dataset inside the wrapper
 * object obtained from the category lookup.
 */
using LS.Model;
using CG.DAL_SQL;
using System.Data;

namespace CG.BLL
{
    public class CG_Categories
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_categoriesDAO categoriesDAO = new CG.DAL_SQL.cg_categoriesDAO();

        #region 查询品类
        /// <summary>
        /// 查询品类
        /// </summary> 
        public datasetinfo selectCategories()
        {
            dsinfo = categoriesDAO.selectCategories();
            return dsinfo;
        }
        #endregion

        #region 将数据集中的品类实现上层
        /// <summary>
        /// 将数据集中的品类实现上层
        /// </summary>
        /// <param name="dsinfo"></param>
        /// <param name="lieming"></param>
        /// <returns></returns>
        public datasetinfo upCategories(datasetinfo dsinfo, string lieming)
        {
            // Holds on to the caller's dataset, because the dsinfo parameter is reassigned to the
            // category lookup on the next line.
            DataSet ds = dsinfo.ds;
            dsinfo = categoriesDAO.selectCategories();
            if (dsinfo.strException != null)
            {
                // On a lookup error the category result is returned, and the caller's dataset is
                // not in it.
                return dsinfo;
            }
            #region 数组
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // Parallel arrays: index i holds the display name and the code from category row
                // i.
                string[] category = new string[dsinfo.ds.Tables[0].Rows.Count];
                string[] categoryEn = new string[dsinfo.ds.Tables[0].Rows.Count];
                for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                {
                    category[i] = dsinfo.ds.Tables[0].Rows[i]["categories"].ToString();
                    categoryEn[i] = dsinfo.ds.Tables[0].Rows[i]["categoriesen"].ToString();
                }
                for (int i1 = 0; i1 < ds.Tables[0].Rows.Count; i1++)
                {
                    // The literal "all" becomes "所有" (all) without consulting the category table.
                    if (ds.Tables[0].Rows[i1][lieming].ToString() == "all")
                    {
                        ds.Tables[0].Rows[i1][lieming] = "所有";
                    }
                    else
                    {
                        for (int i = 0; i < category.Length; i++)
                        {
                            // Exact string match against the codes; the first match wins, and a
                            // value matching no code is left unchanged.
                            if (ds.Tables[0].Rows[i1][lieming].ToString() == categoryEn[i])
                            {
                                ds.Tables[0].Rows[i1][lieming] = category[i];
                                break;
                            }
                        }
                    }
                }
            }
            #endregion
            // Empties the category dataset and puts the caller's edited dataset in its place. With
            // an empty category table, the caller's data comes back untouched.
            dsinfo.ds.Clear();
            dsinfo.ds = ds;
            return dsinfo;
        }
        #endregion

    }
}
