/*
 * Keeps a running number in cg_system: getCgid reads it, and selectconn counts the rows so a
 * caller can choose between ins for the first value and updat afterwards.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 编号表 cg_system 只存一条
    /// </summary>
    public class cg_systemDAO
    {
        #region 取当前编号
        /// <summary>
        /// 取当前编号 没有或出错时返回空串
        /// </summary>
        public string getCgid()
        {
            datasetinfo dsinfo = ls_sqlhelper.ExecuteDataset("select cgid from cg_system order by id limit 1");
            // Checking strException first keeps the method from touching ds after a failed query.
            // With order by id limit 1, the lowest-id row wins if there is more than one.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                return "";
            }
            return dsinfo.ds.Tables[0].Rows[0]["cgid"].ToString();
        }
        #endregion

        #region 编号条数
        /// <summary>
        /// 编号表条数 出错时为0
        /// </summary>
        public int selectconn()
        {
            return ls_sqlhelper.ExecuteCount("select count(*) from cg_system").rowscount;
        }
        #endregion

        #region 更新编号
        /// <summary>
        /// 更新编号
        /// </summary>
        public transitinfo updat(string cgid)
        {
            // With no where clause, every row in cg_system takes the new value.
            return ls_sqlhelper.ExecuteNonQuery("update cg_system set cgid = @cgid", new NpgsqlParameter("cgid", cgid));
        }
        #endregion

        #region 添加编号
        /// <summary>
        /// 添加编号
        /// </summary>
        public transitinfo ins(string cgid)
        {
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_system (cgid) values (@cgid)", new NpgsqlParameter("cgid", cgid));
        }
        #endregion
    }
}
