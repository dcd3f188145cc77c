/*
 * Stores and reads extra review records in cg_SupplementCheck, keyed by application number
 * (iouid). Rows are added with the current time as checkdate. They are listed by iouid, or by
 * checker with an optional rank and date window, and removed all at once per iouid. Every list is
 * sorted by id ascending.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 补充审核表 cg_SupplementCheck
    /// </summary>
    public class CgSupplementCheckDAO
    {
        #region 添加补充审核
        /// <summary>
        /// 添加一条补充审核 审核日期为当前时间
        /// </summary>
        public transitinfo ins(string iouid, string checker, string checkername, string rank, string checkdecided, string checknote)
        {
            // checkdate comes from DateTime.Now in this process, not from the database clock, so
            // it follows the caller's local time zone.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_SupplementCheck (iouid, checker, checkername, rank, checkdecided, checknote, checkdate) values (@iouid, @checker, @checkername, @rank, @checkdecided, @checknote, @checkdate)",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("checker", checker), new NpgsqlParameter("checkername", checkername),
                new NpgsqlParameter("rank", rank), new NpgsqlParameter("checkdecided", checkdecided), new NpgsqlParameter("checknote", checknote),
                new NpgsqlParameter("checkdate", DateTime.Now));
        }
        #endregion

        #region 按申请号查询
        /// <summary>
        /// 按申请号查询补充审核
        /// </summary>
        public datasetinfo selectList(string iouid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_SupplementCheck where iouid = @iouid order by id", new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 按审核人查询
        /// <summary>
        /// 按审核人查询补充审核
        /// </summary>
        public datasetinfo selectListChecker(string checker)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_SupplementCheck where checker = @checker order by id", new NpgsqlParameter("checker", checker));
        }
        #endregion

        #region 按审核人级别和日期查询
        /// <summary>
        /// 按审核人、级别和审核日期范围查询补充审核
        /// </summary>
        public datasetinfo selectListChecker(string checker, string rank, DateTime start, DateTime end)
        {
            // All four filters must match. The window includes start and excludes end, so a whole
            // day D is start = D and end = D + 1 day.
            return ls_sqlhelper.ExecuteDataset("select * from cg_SupplementCheck where checker = @checker and rank = @rank and checkdate >= @start and checkdate < @end order by id",
                new NpgsqlParameter("checker", checker), new NpgsqlParameter("rank", rank), new NpgsqlParameter("start", start), new NpgsqlParameter("end", end));
        }
        #endregion

        #region 按申请号删除
        /// <summary>
        /// 按申请号删除补充审核
        /// </summary>
        public transitinfo delIouid(string iouid)
        {
            // Removes every review row for the application in one statement.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_SupplementCheck where iouid = @iouid", new NpgsqlParameter("iouid", iouid));
        }
        #endregion
    }
}
