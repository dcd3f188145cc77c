/*
 * Keeps the detail entries attached to a maintenance request in cg_maintenancedetails. Entries are
 * added one by one under a conid and read back either as the full list for that conid in id order
 * or singly by id.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 维修明细表 cg_maintenancedetails
    /// </summary>
    public class cg_maintenancedetailsDAO
    {
        #region 查询维修明细
        /// <summary>
        /// 查询该申请编号的维修明细
        /// </summary>
        public datasetinfo selectMaintenancedetails(string conid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_maintenancedetails where conid = @conid order by id", new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 查询一条维修明细
        /// <summary>
        /// 按id查询一条维修明细
        /// </summary>
        public datasetinfo selectMaintenancedetails_id(string id)
        {
            // The id arrives as text and PostgreSQL casts it to int, so "12" matches row 12. A
            // non-numeric value such as "abc" raises a cast error instead of returning an empty
            // set.
            return ls_sqlhelper.ExecuteDataset("select * from cg_maintenancedetails where id = cast(@id as int) order by id", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 添加维修明细
        /// <summary>
        /// 添加维修明细 detaildate为当前时间
        /// </summary>
        public transitinfo insMaintenancedetails(string conid, string title, string contents, string attachment, string managerid, string managername)
        {
            // The timestamp comes from the calling machine's clock rather than the database
            // server's, and the caller cannot supply it.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_maintenancedetails (conid, title, contents, attachment, managerid, managername, detaildate) values (@conid, @title, @contents, @attachment, @managerid, @managername, @detaildate)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("title", title), new NpgsqlParameter("contents", contents),
                new NpgsqlParameter("attachment", attachment), new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername),
                new NpgsqlParameter("detaildate", DateTime.Now));
        }
        #endregion
    }
}
