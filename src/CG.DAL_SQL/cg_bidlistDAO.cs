/*
 * Reads and writes cg_bidlist rows, which are keyed by the application number bidid, using one
 * parameterised ls_sqlhelper call per method and no shared state. A row starts in insBidlist with
 * only its identifying fields. The full updateBidlist fills in the rest later, and the
 * two-argument updateBidlist moves the row between states. selectBidlist_contractadd links this
 * table to cg_contract by matching bidid to conid.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 招标明细表 cg_bidlist bidid为申请单号
    /// </summary>
    public class cg_bidlistDAO
    {
        #region 查询招标 按招标编号
        /// <summary>
        /// 查询招标 按招标编号
        /// </summary>
        public datasetinfo selectBidlist(string bidid)
        {
            // Returns every row with this bidid, not just one, because cg_install gives bidid no
            // unique constraint. Ordering by the serial id keeps the rows in insertion order.
            return ls_sqlhelper.ExecuteDataset("select * from cg_bidlist where bidid = @bidid order by id", new NpgsqlParameter("bidid", bidid));
        }
        #endregion

        #region 查询招标 按管理人和状态
        /// <summary>
        /// 查询招标 按管理人和状态
        /// </summary>
        public datasetinfo selectBidlist(string manager, string state)
        {
            // Both filters are exact matches. An empty state finds only rows whose state is
            // literally empty, unlike the empty-means-any rule in selectBidM.
            return ls_sqlhelper.ExecuteDataset("select * from cg_bidlist where manager = @manager and state = @state order by id",
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 添加招标
        /// <summary>
        /// 添加招标 biddate为当前时间
        /// </summary>
        public transitinfo insBidlist(string bidid, string bidnoticetitle, string manager, string managername, string department)
        {
            // Only the identifying columns are written. The rest take their table defaults of
            // empty text and zero, and the tender and award timestamps stay null until
            // updateBidlist sets them. biddate comes from the application server's clock.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_bidlist (bidid, bidnoticetitle, manager, managername, department, biddate) values (@bidid, @bidnoticetitle, @manager, @managername, @department, @biddate)",
                new NpgsqlParameter("bidid", bidid), new NpgsqlParameter("bidnoticetitle", bidnoticetitle), new NpgsqlParameter("manager", manager),
                new NpgsqlParameter("managername", managername), new NpgsqlParameter("department", department), new NpgsqlParameter("biddate", DateTime.Now));
        }
        #endregion

        #region 更新招标 所有
        /// <summary>
        /// 更新招标 所有 按招标编号
        /// </summary>
        public transitinfo updateBidlist(string bidid, string bidagent, string contacts, string bidagenttel,
            string bidagentemail, string bidnoticetitle, string bidnoticeid, string attachment,
            string bidweb, DateTime biddatestar, DateTime bidopendate, string winbidnoticeid,
            string winbider, double winbidprice, string winattachment, DateTime winbiddateend,
            string manager, string managername, string state)
        {
            // Every listed column is overwritten, so a caller changing one field must pass back
            // the current values of all the others. The DateTime parameters cannot be null, so
            // each timestamp gets some value. Every row sharing the bidid is updated.
            return ls_sqlhelper.ExecuteNonQuery("update cg_bidlist set bidagent = @bidagent, contacts = @contacts, bidagenttel = @bidagenttel, bidagentemail = @bidagentemail, bidnoticetitle = @bidnoticetitle, bidnoticeid = @bidnoticeid, attachment = @attachment, bidweb = @bidweb, biddatestar = @biddatestar, bidopendate = @bidopendate, winbidnoticeid = @winbidnoticeid, winbider = @winbider, winbidprice = @winbidprice, winattachment = @winattachment, winbiddateend = @winbiddateend, manager = @manager, managername = @managername, state = @state where bidid = @bidid",
                new NpgsqlParameter("bidid", bidid), new NpgsqlParameter("bidagent", bidagent), new NpgsqlParameter("contacts", contacts),
                new NpgsqlParameter("bidagenttel", bidagenttel), new NpgsqlParameter("bidagentemail", bidagentemail), new NpgsqlParameter("bidnoticetitle", bidnoticetitle),
                new NpgsqlParameter("bidnoticeid", bidnoticeid), new NpgsqlParameter("attachment", attachment), new NpgsqlParameter("bidweb", bidweb),
                new NpgsqlParameter("biddatestar", biddatestar), new NpgsqlParameter("bidopendate", bidopendate), new NpgsqlParameter("winbidnoticeid", winbidnoticeid),
                new NpgsqlParameter("winbider", winbider), new NpgsqlParameter("winbidprice", winbidprice), new NpgsqlParameter("winattachment", winattachment),
                new NpgsqlParameter("winbiddateend", winbiddateend), new NpgsqlParameter("manager", manager), new NpgsqlParameter("managername", managername),
                new NpgsqlParameter("state", state));
        }
        #endregion

        #region 更新招标状态
        /// <summary>
        /// 更新招标状态 按招标编号
        /// </summary>
        public transitinfo updateBidlist(string bidid, string state)
        {
            // Touches only state and leaves the tender and award details as they are.
            return ls_sqlhelper.ExecuteNonQuery("update cg_bidlist set state = @state where bidid = @bidid",
                new NpgsqlParameter("bidid", bidid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 查询可添加合同的招标
        /// <summary>
        /// 查询可添加合同的招标 管理人的已有中标人且还没有合同的招标
        /// </summary>
        public datasetinfo selectBidlist_contractadd(string manager)
        {
            // A tender qualifies when winbider is neither empty nor null, since a comparison with
            // null is not true, and no cg_contract row yet uses its bidid as conid. Once
            // insContract is called with that id, the tender drops out of this list.
            return ls_sqlhelper.ExecuteDataset("select * from cg_bidlist where manager = @manager and winbider <> '' and not exists (select 1 from cg_contract c where c.conid = cg_bidlist.bidid) order by id",
                new NpgsqlParameter("manager", manager));
        }
        #endregion

        #region 维护人查询
        /// <summary>
        /// 维护人查询 按biddate 管理人和部门为空串时不过滤
        /// </summary>
        public datasetinfo selectBidM(DateTime start, DateTime end, string manager, string department)
        {
            // The date range is half-open, so passing midnight after the last wanted day covers
            // that whole day. An empty manager or department makes its OR test true for every row,
            // which switches that filter off. Rows whose biddate is null never match.
            return ls_sqlhelper.ExecuteDataset("select * from cg_bidlist where biddate >= @start and biddate < @end and (@manager = '' or manager = @manager) and (@department = '' or department = @department) order by id",
                new NpgsqlParameter("start", start), new NpgsqlParameter("end", end),
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 删除招标 按申请单号
        /// <summary>
        /// 删除招标 按申请单号
        /// </summary>
        public transitinfo delBidIouid(string bidid)
        {
            // Deletes every row with this bidid. Related cg_check and cg_contract rows are left
            // alone, because the schema declares no foreign keys.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_bidlist where bidid = @bidid", new NpgsqlParameter("bidid", bidid));
        }
        #endregion
    }
}
