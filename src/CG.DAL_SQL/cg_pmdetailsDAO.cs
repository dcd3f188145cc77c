/*
 * Records detail entries for a contract's acceptance in cg_pmdetails. Entries are added one per
 * call and read back either as the contract's whole list in id order or as one row by id.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 验收明细表 cg_pmdetails
    /// </summary>
    public class cg_pmdetailsDAO
    {
        #region 查询验收明细
        /// <summary>
        /// 查询该合同编号的验收明细
        /// </summary>
        public datasetinfo selectPmdetails(string conid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmdetails where conid = @conid order by id", new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 查询一条验收明细
        /// <summary>
        /// 按id查询一条验收明细
        /// </summary>
        public datasetinfo selectPmdetails_id(string id)
        {
            // The id text is cast to int in the query: "5" matches row 5, while text that is not a
            // whole number raises a PostgreSQL cast error.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmdetails where id = cast(@id as int) order by id", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 添加验收明细
        /// <summary>
        /// 添加验收明细 detaildate为当前时间
        /// </summary>
        public transitinfo insPmdetails(string conid, string title, string contents, string attachment, string managerid, string managername)
        {
            // detaildate comes from the calling machine's clock, not the database's.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_pmdetails (conid, title, contents, attachment, managerid, managername, detaildate) values (@conid, @title, @contents, @attachment, @managerid, @managername, @detaildate)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("title", title), new NpgsqlParameter("contents", contents),
                new NpgsqlParameter("attachment", attachment), new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername),
                new NpgsqlParameter("detaildate", DateTime.Now));
        }
        #endregion
    }
}
