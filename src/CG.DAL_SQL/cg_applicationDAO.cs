/*
 * Reads and updates cg_application, the header row of each purchase request, keyed by the
 * caller-supplied application number iouid. A request starts at state '未提交' through
 * insapplication. The update overloads then move its state and set the total, the contract, bid,
 * maintenance, installment and payment flags, and the handling manager. The queries serve work
 * lists by manager, department, state or checker, two of them linking to cg_check or cg_contract
 * through iouid. The search queries treat an empty string as no filter for most fields. Deleting a
 * request removes only this table's rows.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 采购申请表 cg_application
    /// </summary>
    public class cg_applicationDAO
    {
        #region 按申请单号查询
        /// <summary>
        /// 按申请单号查询
        /// </summary>
        public datasetinfo selectapplication_appiouid(string iouid)
        {
            // Returns a dataset whose rows all carry this iouid, sorted by id.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where iouid = @iouid order by id", new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 查询运维申请
        /// <summary>
        /// 查询处理人某运维状态的申请
        /// </summary>
        public datasetinfo selectapplication_maintenance(string manager, string maintenance)
        {
            // Both values must match exactly; no empty-string shortcut applies here.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where manager = @manager and maintenance = @maintenance order by id",
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("maintenance", maintenance));
        }
        #endregion

        #region 新增采购申请
        /// <summary>
        /// 新增采购申请 状态为未提交
        /// </summary>
        public transitinfo insapplication(string staffid, string staff, string department, string title, string attachment, string iouid)
        {
            // state is forced to '未提交' and appdate to this process's current time. Columns not
            // listed, such as manager, contract, bid and total, take whatever the table gives them
            // until an update sets them. iouid is not generated here, so its uniqueness depends on
            // the caller.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_application (iouid, staffid, staff, department, title, attachment, appdate, state) values (@iouid, @staffid, @staff, @department, @title, @attachment, @appdate, @state)",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("staff", staff),
                new NpgsqlParameter("department", department), new NpgsqlParameter("title", title), new NpgsqlParameter("attachment", attachment),
                new NpgsqlParameter("appdate", DateTime.Now), new NpgsqlParameter("state", "未提交"));
        }
        #endregion

        #region 查询申请人历史
        /// <summary>
        /// 按申请日期区间查询申请人的申请
        /// </summary>
        public datasetinfo selectapplication_year(string staffid, DateTime start, DateTime end)
        {
            // This is a half-open window, so an application dated exactly at end is excluded.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where staffid = @staffid and appdate >= @start and appdate < @end order by id",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("start", start), new NpgsqlParameter("end", end));
        }
        #endregion

        #region 查询待立项申请
        /// <summary>
        /// 按处理人、招标、合同、状态查询
        /// </summary>
        public datasetinfo selectapplication_role(string manager, string bid, string contract, string state)
        {
            // All four values are matched literally, including empty strings.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where manager = @manager and bid = @bid and contract = @contract and state = @state order by id",
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("bid", bid), new NpgsqlParameter("contract", contract), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 查询待填报合同申请
        /// <summary>
        /// 查询处理人有合同但还没有合同记录的申请
        /// </summary>
        public datasetinfo selectapplication__contractadd(string manager)
        {
            // Lists requests flagged contract '是' that have no cg_contract row whose conid equals
            // the request's iouid, so a request drops off the list once its contract is recorded.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where manager = @manager and contract = @contract and not exists (select 1 from cg_contract c where c.conid = cg_application.iouid) order by id",
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("contract", "是"));
        }
        #endregion

        #region 按处理人和状态查询
        /// <summary>
        /// 按处理人和状态查询
        /// </summary>
        public datasetinfo selectapplication(string manager, string state)
        {
            // Both values must match exactly; this gives one manager's list for one state.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where manager = @manager and state = @state order by id",
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 查询部门无处理人申请
        /// <summary>
        /// 查询部门某状态且没有处理人的申请
        /// </summary>
        public datasetinfo SelectApplicationDepart(string department, string state)
        {
            // manager is bound to '' and compared with =, so only rows whose manager is an empty
            // string match; rows with a NULL manager never do.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where department = @department and state = @state and manager = @manager order by id",
                new NpgsqlParameter("department", department), new NpgsqlParameter("state", state), new NpgsqlParameter("manager", ""));
        }
        #endregion

        #region 按状态、合同、招标查询
        /// <summary>
        /// 按状态、合同、招标查询
        /// </summary>
        public datasetinfo selectapplication(string state, string contract, string bid)
        {
            // This query is not limited to any manager, so it lists every matching request across
            // all departments.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where state = @state and contract = @contract and bid = @bid order by id",
                new NpgsqlParameter("state", state), new NpgsqlParameter("contract", contract), new NpgsqlParameter("bid", bid));
        }
        #endregion

        #region 查询需要我审核的申请
        /// <summary>
        /// 查询审核人某审核结果的申请
        /// </summary>
        public datasetinfo selectapplication_apping(string checker, string checkdecided)
        {
            // The role is fixed to '申请'. EXISTS returns each request once even when several
            // cg_check rows by this checker match.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where exists (select 1 from cg_check c where c.iouid = cg_application.iouid and c.role = @role and c.checker = @checker and c.checkdecided = @checkdecided) order by id",
                new NpgsqlParameter("role", "申请"), new NpgsqlParameter("checker", checker), new NpgsqlParameter("checkdecided", checkdecided));
        }
        #endregion

        #region 查询所有记录
        /// <summary>
        /// 查询所有记录 空串不过滤 标题模糊匹配
        /// </summary>
        public datasetinfo selectapplication(string staffid, string title, DateTime start, DateTime end, string checker)
        {
            // staffid and checker skip their filters when empty. title is wrapped in % for a
            // contains-match, so '' matches every non-null title and '电脑' matches '办公电脑采购', while
            // % or _ typed in title act as wildcards. The checker test looks for a '申请' row in
            // cg_check.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where (@staffid = '' or staffid = @staffid) and title like '%' || @title || '%' and appdate >= @start and appdate < @end and (@checker = '' or exists (select 1 from cg_check c where c.iouid = cg_application.iouid and c.role = @role and c.checker = @checker)) order by id",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("title", title), new NpgsqlParameter("start", start),
                new NpgsqlParameter("end", end), new NpgsqlParameter("checker", checker), new NpgsqlParameter("role", "申请"));
        }
        #endregion

        #region 查询管理人所有记录
        /// <summary>
        /// 查询管理人所有记录 空串不过滤 标题模糊匹配
        /// </summary>
        public datasetinfo selectapplicationM(string staffid, string title, string contract, string bid, string maintenance, string installment, string pay, DateTime start, DateTime end, string manager, string department)
        {
            // Follows the same pattern with nine optional equality filters; each empty string
            // switches its clause off. The title contains-match and the half-open date window
            // always apply. For example, contract '是' with every other filter set to '' lists all
            // contract requests in the window.
            return ls_sqlhelper.ExecuteDataset("select * from cg_application where (@staffid = '' or staffid = @staffid) and title like '%' || @title || '%' and (@contract = '' or contract = @contract) and (@bid = '' or bid = @bid) and (@maintenance = '' or maintenance = @maintenance) and (@installment = '' or installment = @installment) and (@pay = '' or pay = @pay) and appdate >= @start and appdate < @end and (@manager = '' or manager = @manager) and (@department = '' or department = @department) order by id",
                new NpgsqlParameter("staffid", staffid), new NpgsqlParameter("title", title), new NpgsqlParameter("contract", contract),
                new NpgsqlParameter("bid", bid), new NpgsqlParameter("maintenance", maintenance), new NpgsqlParameter("installment", installment),
                new NpgsqlParameter("pay", pay), new NpgsqlParameter("start", start), new NpgsqlParameter("end", end),
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 修改采购申请
        /// <summary>
        /// 修改标题和附件
        /// </summary>
        public transitinfo updateapplication(string title, string attachment, string iouid)
        {
            // Changes only title and attachment on every row with this iouid; state is left as it
            // is.
            return ls_sqlhelper.ExecuteNonQuery("update cg_application set title = @title, attachment = @attachment where iouid = @iouid",
                new NpgsqlParameter("title", title), new NpgsqlParameter("attachment", attachment), new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 更新状态和申请金额
        /// <summary>
        /// 更新状态和申请金额
        /// </summary>
        public transitinfo updateapplication(string iouid, string state, double total)
        {
            // Writes state and total in one statement, so neither is saved without the other;
            // total is stored exactly as passed.
            return ls_sqlhelper.ExecuteNonQuery("update cg_application set state = @state, total = @total where iouid = @iouid",
                new NpgsqlParameter("state", state), new NpgsqlParameter("total", total), new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 确认审核内容
        /// <summary>
        /// 更新状态、合同、招标、运维、分期、支付、处理人、取价类型
        /// </summary>
        public transitinfo updateapplication_iouid(string iouid, string state, string contract, string bid, string maintenance, string installment, string pay, string manager, string funds)
        {
            // Overwrites all eight columns at once. A caller that wants to keep a value must pass
            // its current value, since an empty string is written as it is.
            return ls_sqlhelper.ExecuteNonQuery("update cg_application set state = @state, contract = @contract, bid = @bid, maintenance = @maintenance, installment = @installment, pay = @pay, manager = @manager, funds = @funds where iouid = @iouid",
                new NpgsqlParameter("state", state), new NpgsqlParameter("contract", contract), new NpgsqlParameter("bid", bid),
                new NpgsqlParameter("maintenance", maintenance), new NpgsqlParameter("installment", installment), new NpgsqlParameter("pay", pay),
                new NpgsqlParameter("manager", manager), new NpgsqlParameter("funds", funds), new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 更新申请状态
        /// <summary>
        /// 更新申请状态
        /// </summary>
        public transitinfo updateapplication_iouid(string iouid, string state)
        {
            // Changes only state.
            return ls_sqlhelper.ExecuteNonQuery("update cg_application set state = @state where iouid = @iouid",
                new NpgsqlParameter("state", state), new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 更新申请状态和支付状态
        /// <summary>
        /// 更新申请状态和支付状态
        /// </summary>
        public transitinfo updateapplication_iouid(string iouid, string state, string pay)
        {
            // Changes state and pay together and leaves the other flags alone.
            return ls_sqlhelper.ExecuteNonQuery("update cg_application set state = @state, pay = @pay where iouid = @iouid",
                new NpgsqlParameter("state", state), new NpgsqlParameter("pay", pay), new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 更新运维状态
        /// <summary>
        /// 更新运维状态
        /// </summary>
        public transitinfo updateapplication_maintenance(string iouid, string maintenance)
        {
            // Leaves state unchanged; only the maintenance flag moves.
            return ls_sqlhelper.ExecuteNonQuery("update cg_application set maintenance = @maintenance where iouid = @iouid",
                new NpgsqlParameter("maintenance", maintenance), new NpgsqlParameter("iouid", iouid));
        }
        #endregion

        #region 删除采购申请
        /// <summary>
        /// 删除采购申请 审核记录由调用方删除
        /// </summary>
        public transitinfo delapplication(string iouid)
        {
            // Only cg_application rows are deleted. List items, checks and supplement checks keyed
            // by this iouid stay until their own deletes run.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_application where iouid = @iouid", new NpgsqlParameter("iouid", iouid));
        }
        #endregion
    }
}
