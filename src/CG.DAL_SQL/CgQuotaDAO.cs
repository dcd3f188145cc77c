/*
 * Records budget movements in cg_quota, one row per change, and each row carries the running
 * balance after it. Inserts work out that balance in SQL from the most recent row. The query
 * methods filter by type, state, department, date, application number, payment number or id.
 * UpdateQuota later changes state and note without touching money or balance.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 采购预算表 cg_quota balance为本条之后的余额
    /// </summary>
    public class CgQuotaDAO
    {
        #region 添加预算
        /// <summary>
        /// 添加预算 余额 = 最后一条的余额 + money
        /// </summary>
        public transitinfo InsQuota(string department, double money, string appid, string appname, string payid, string note, string annex,
            string state, string managerid, string manager)
        {
            // The balance subquery takes the row with the highest id in the whole table, not per
            // department, and coalesce starts an empty table at 0. For example, a last balance of
            // 1000 with money -300 stores 700. quotadate is the calling process's local clock at
            // the time of the call.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_quota (department, money, balance, appid, appname, payid, note, annex, state, managerid, manager, quotadate) values (@department, @money, coalesce((select balance from cg_quota order by id desc limit 1), 0) + @money, @appid, @appname, @payid, @note, @annex, @state, @managerid, @manager, @quotadate)",
                new NpgsqlParameter("department", department), new NpgsqlParameter("money", money), new NpgsqlParameter("appid", appid),
                new NpgsqlParameter("appname", appname), new NpgsqlParameter("payid", payid), new NpgsqlParameter("note", note),
                new NpgsqlParameter("annex", annex), new NpgsqlParameter("state", state), new NpgsqlParameter("managerid", managerid),
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("quotadate", DateTime.Now));
        }
        #endregion

        #region 按类型查询预算
        /// <summary>
        /// 按类型、状态、部门和日期查询预算 type为'增加'时只查money大于0的 '减少'时只查money小于0的 其他值(如''或'all')查全部 状态和部门为空串时不过滤
        /// </summary>
        public datasetinfo SelectQuota(string type, string state, string department, DateTime start, DateTime end)
        {
            // Each type clause is true unless type names that direction, so '增加' keeps money > 0,
            // '减少' keeps money < 0 and any other value keeps both. Zero-money rows appear only in
            // that last case. The dates form the half-open range start <= quotadate < end.
            return ls_sqlhelper.ExecuteDataset("select * from cg_quota where (@type <> '增加' or money > 0) and (@type <> '减少' or money < 0) and (@state = '' or state = @state) and (@department = '' or department = @department) and quotadate >= @start and quotadate < @end order by id",
                new NpgsqlParameter("type", type), new NpgsqlParameter("state", state), new NpgsqlParameter("department", department),
                new NpgsqlParameter("start", start), new NpgsqlParameter("end", end));
        }
        #endregion

        #region 按申请号查询预算
        /// <summary>
        /// 按申请号和状态查询预算
        /// </summary>
        public datasetinfo SelectQuota(string appid, string state)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_quota where appid = @appid and state = @state order by id",
                new NpgsqlParameter("appid", appid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 按物色号查询预算
        /// <summary>
        /// 按物色号和状态查询预算
        /// </summary>
        public datasetinfo SelectQuotaPayId(string payid, string state)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_quota where payid = @payid and state = @state order by id",
                new NpgsqlParameter("payid", payid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 按id查询预算
        /// <summary>
        /// 按id查询预算
        /// </summary>
        public datasetinfo SelectQuotaId(string id)
        {
            // The id string is cast to int inside the query, so a non-numeric id fails on the
            // database side instead of in C#.
            return ls_sqlhelper.ExecuteDataset("select * from cg_quota where id = cast(@id as int) order by id", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 更新预算状态
        /// <summary>
        /// 更新预算状态和备注
        /// </summary>
        public transitinfo UpdateQuota(string id, string state, string note)
        {
            // Only state and note change; money and balance on the row stay as inserted. As in the
            // lookup, the id is cast to int in SQL.
            return ls_sqlhelper.ExecuteNonQuery("update cg_quota set state = @state, note = @note where id = cast(@id as int)",
                new NpgsqlParameter("id", id), new NpgsqlParameter("state", state), new NpgsqlParameter("note", note));
        }
        #endregion
    }
}
