/*
 * Keeps the approval steps of an application in cg_check, one row per checker, keyed by iouid and
 * role, with rank setting the order. A step is pending while checkdecided is empty. insCheck
 * creates steps, updateCheck decides a pending step once, and the delete and count methods act on
 * pending steps relative to a rank. Each method is one parameterised ls_sqlhelper call.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 审核表 cg_check 级别1最高 从大号往1审核
    /// </summary>
    public class cg_checkDAO
    {
        #region 新增审核
        /// <summary>
        /// 新增审核
        /// </summary>
        public transitinfo insCheck(string role, string iouid, string checker, string checkername, string rank, string checkdecided, string checknote)
        {
            // rank arrives as a string and is cast to int in the statement, so a non-numeric value
            // makes PostgreSQL reject the insert. Pass an empty checkdecided to create a pending
            // step.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_check (role, iouid, checker, checkername, rank, checkdecided, checknote) values (@role, @iouid, @checker, @checkername, cast(@rank as int), @checkdecided, @checknote)",
                new NpgsqlParameter("role", role), new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("checker", checker),
                new NpgsqlParameter("checkername", checkername), new NpgsqlParameter("rank", rank), new NpgsqlParameter("checkdecided", checkdecided),
                new NpgsqlParameter("checknote", checknote));
        }
        #endregion

        #region 审核
        /// <summary>
        /// 审核人填写未审核的记录 审核时间为当前
        /// </summary>
        public transitinfo updateCheck(string iouid, string checker, string checkdecided, string checknote)
        {
            // Only this checker's still-pending row changes, so a second call after deciding
            // updates nothing. checkdate is the server's local time at the moment of deciding.
            return ls_sqlhelper.ExecuteNonQuery("update cg_check set checkdecided = @checkdecided, checknote = @checknote, checkdate = @checkdate where iouid = @iouid and checker = @checker and checkdecided = @undecided",
                new NpgsqlParameter("checkdecided", checkdecided), new NpgsqlParameter("checknote", checknote), new NpgsqlParameter("checkdate", DateTime.Now),
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("checker", checker), new NpgsqlParameter("undecided", ""));
        }
        #endregion

        #region 删除审核
        /// <summary>
        /// 删除申请单的全部审核
        /// </summary>
        public transitinfo delCheck(string iouid)
        {
            // Removes decided and pending steps alike, for every role.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_check where iouid = @iouid", new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 删除本级别及以下未审核
        /// <summary>
        /// 删除级别号>=本级别但没有审核的记录
        /// </summary>
        public transitinfo delCheck_notcheck(string iouid, int rank)
        {
            // Example: with ranks 3, 2 and 1 all pending and rank = 2, ranks 3 and 2 are deleted
            // and rank 1 is kept. Decided rows stay at any rank.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_check where iouid = @iouid and checkdecided = @undecided and rank >= @rank",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("undecided", ""), new NpgsqlParameter("rank", rank));
        }
        #endregion

        #region 删除全部未审核
        /// <summary>
        /// 删除申请单全部未审核的记录
        /// </summary>
        public transitinfo delCheck_notcheck(string iouid)
        {
            // Ignores rank and role, clearing every pending step while keeping decided ones.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_check where iouid = @iouid and checkdecided = @undecided",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("undecided", ""));
        }
        #endregion

        #region 查询审核
        /// <summary>
        /// 查询审核 按审核顺序(级别号从大到小)
        /// </summary>
        public datasetinfo selectCheck(string iouid, string role)
        {
            // Sorted by rank descending, with ties broken by insertion id, so ranks 3, 2 and 1
            // come back in that order.
            return ls_sqlhelper.ExecuteDataset("select * from cg_check where iouid = @iouid and role = @role order by rank desc, id",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("role", role));
        }
        #endregion

        #region 查询审核人的审核
        /// <summary>
        /// 查询审核人的审核 按审核顺序
        /// </summary>
        public datasetinfo selectCheck(string iouid, string role, string checker)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_check where iouid = @iouid and role = @role and checker = @checker order by rank desc, id",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("role", role), new NpgsqlParameter("checker", checker));
        }
        #endregion

        #region 按审核结果查询明细
        /// <summary>
        /// 按审核结果查询明细 级别号从小到大
        /// </summary>
        public datasetinfo selectCheck_iouid(string iouid, string role, string checkdecided)
        {
            // Ascending rank puts rank 1 first. An empty checkdecided lists the pending steps.
            return ls_sqlhelper.ExecuteDataset("select * from cg_check where iouid = @iouid and role = @role and checkdecided = @checkdecided order by rank, id",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("role", role), new NpgsqlParameter("checkdecided", checkdecided));
        }
        #endregion

        #region 查询明细
        /// <summary>
        /// 查询明细 级别号从小到大 第一行为最高审核人
        /// </summary>
        public datasetinfo selectCheck_iouid(string iouid, string role)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_check where iouid = @iouid and role = @role order by rank, id",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("role", role));
        }
        #endregion

        #region 比本级别低未审核条数
        /// <summary>
        /// 级别号大于本级别且未审核的条数 出错时为-1
        /// </summary>
        public int selectCheck_checked_count(string iouid, int rank, string role)
        {
            // Counts pending steps with a larger rank number. Example: with ranks 3 and 4 pending
            // and rank = 2, the result is 2.
            transitinfo trinfo = ls_sqlhelper.ExecuteCount("select count(*) from cg_check where iouid = @iouid and role = @role and checkdecided = @undecided and rank > @rank",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("role", role), new NpgsqlParameter("undecided", ""), new NpgsqlParameter("rank", rank));
            // A null strException is read as success. Otherwise the method returns -1, which
            // callers must tell apart from a real count of 0.
            return trinfo.strException == null ? trinfo.rowscount : -1;
        }
        #endregion
    }
}
