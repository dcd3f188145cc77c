/*
 * Stores the line items of a purchase request in cg_applist, linked by appid to the request's
 * iouid. Rows are inserted with a planned project, number, price, unit and total. updatefact later
 * gives them actual (fact) values and a state. Items are listed newest id first and deleted one at
 * a time or per request.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 采购申请明细表 cg_applist
    /// </summary>
    public class cg_applistDAO
    {
        #region 新增采购明细
        /// <summary>
        /// 新增采购明细
        /// </summary>
        public transitinfo insapplist(string appid, string project, double number, double price, string unit, double totalprice, string user)
        {
            // totalprice is stored as passed and is not derived from number and price here, so the
            // caller owns that arithmetic. The user argument goes into the applicant column.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_applist (appid, project, number, price, unit, totalprice, applicant) values (@appid, @project, @number, @price, @unit, @totalprice, @applicant)",
                new NpgsqlParameter("appid", appid), new NpgsqlParameter("project", project), new NpgsqlParameter("number", number),
                new NpgsqlParameter("price", price), new NpgsqlParameter("unit", unit), new NpgsqlParameter("totalprice", totalprice),
                new NpgsqlParameter("applicant", user));
        }
        #endregion

        #region 查询采购明细
        /// <summary>
        /// 查询申请单的明细 新的在前
        /// </summary>
        public datasetinfo selectApplist(string appid)
        {
            // Sorted by id descending, so the highest id comes first.
            return ls_sqlhelper.ExecuteDataset("select * from cg_applist where appid = @appid order by id desc", new NpgsqlParameter("appid", appid));
        }
        #endregion

        #region 按id删除明细
        /// <summary>
        /// 按id删除明细
        /// </summary>
        public transitinfo delapplist(string id)
        {
            // The id string is cast to int in SQL, so a non-numeric id fails on the database side.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_applist where id = cast(@id as int)", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 按申请单号删除明细
        /// <summary>
        /// 删除申请单的全部明细
        /// </summary>
        public transitinfo delApplistIouid(string appid)
        {
            // Clears every item of one request in one statement; a single item goes through
            // delapplist by id.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_applist where appid = @appid", new NpgsqlParameter("appid", appid));
        }
        #endregion

        #region 更新填报明细
        /// <summary>
        /// 更新事实采购明细
        /// </summary>
        public transitinfo updatefact(string id, string factproject, double factnumber, double factprice, string factunit, double facttotal, string state)
        {
            // Writes only the fact columns and state. The planned project, number, price and total
            // stay as inserted, so both sets remain side by side. facttotal, like totalprice, is
            // stored as given.
            return ls_sqlhelper.ExecuteNonQuery("update cg_applist set factproject = @factproject, factnumber = @factnumber, factprice = @factprice, factunit = @factunit, facttotal = @facttotal, state = @state where id = cast(@id as int)",
                new NpgsqlParameter("factproject", factproject), new NpgsqlParameter("factnumber", factnumber), new NpgsqlParameter("factprice", factprice),
                new NpgsqlParameter("factunit", factunit), new NpgsqlParameter("facttotal", facttotal), new NpgsqlParameter("state", state),
                new NpgsqlParameter("id", id));
        }
        #endregion
    }
}
