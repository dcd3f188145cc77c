/*
 * Manages payment rows in cg_pay, where each row is one planned instalment of an application
 * (conid) with its order number, planned date, amount and cumulative proportion. Rows are created
 * either as a bare plan or with the actual payment already filled in. They are later completed by
 * updatepay with the actual payment and accounting fields, or simply moved between states, and are
 * removed singly or per application. The selectPay overloads filter by application, by manager, or
 * by state with a planned-date cutoff or range, and treat an empty department or funds string as
 * matching everything.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 付款表 cg_pay conid为申请号
    /// </summary>
    public class cg_payDAO
    {
        #region 添加付款计划
        /// <summary>
        /// 添加付款计划 实际付款字段留空
        /// </summary>
        public transitinfo insPay(string conid, string conname, string department, string funds, int payorder, DateTime planpaydate,
            double planmoney, double plancumulativescale, string state, string managerid, string managername)
        {
            // Only the planning and bookkeeping columns are written here. paydate, money,
            // cumulativescale, paynote and the accountant columns are left for updatepay to fill.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_pay (conid, conname, department, funds, payorder, planpaydate, planmoney, plancumulativescale, state, managerid, managername) values (@conid, @conname, @department, @funds, @payorder, @planpaydate, @planmoney, @plancumulativescale, @state, @managerid, @managername)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("conname", conname), new NpgsqlParameter("department", department),
                new NpgsqlParameter("funds", funds), new NpgsqlParameter("payorder", payorder), new NpgsqlParameter("planpaydate", planpaydate),
                new NpgsqlParameter("planmoney", planmoney), new NpgsqlParameter("plancumulativescale", plancumulativescale), new NpgsqlParameter("state", state),
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername));
        }
        #endregion

        #region 添加付款计划和实际付款
        /// <summary>
        /// 添加付款计划和实际付款
        /// </summary>
        public transitinfo insPay(string conid, string conname, string department, string funds, int payorder, DateTime planpaydate,
            double planmoney, double plancumulativescale, DateTime paydate, double money, double cumulativescale, string paynote,
            string state, string managerid, string managername)
        {
            // Fills the plan and the actual payment in a single insert, so no later updatepay is
            // needed to record the money. The accountant columns are still not written.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_pay (conid, conname, department, funds, payorder, planpaydate, planmoney, plancumulativescale, paydate, money, cumulativescale, paynote, state, managerid, managername) values (@conid, @conname, @department, @funds, @payorder, @planpaydate, @planmoney, @plancumulativescale, @paydate, @money, @cumulativescale, @paynote, @state, @managerid, @managername)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("conname", conname), new NpgsqlParameter("department", department),
                new NpgsqlParameter("funds", funds), new NpgsqlParameter("payorder", payorder), new NpgsqlParameter("planpaydate", planpaydate),
                new NpgsqlParameter("planmoney", planmoney), new NpgsqlParameter("plancumulativescale", plancumulativescale), new NpgsqlParameter("paydate", paydate),
                new NpgsqlParameter("money", money), new NpgsqlParameter("cumulativescale", cumulativescale), new NpgsqlParameter("paynote", paynote),
                new NpgsqlParameter("state", state), new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername));
        }
        #endregion

        #region 登记实际付款
        /// <summary>
        /// 登记实际付款和会计信息
        /// </summary>
        public transitinfo updatepay(string id, string state, DateTime paydate, double money, double cumulativescale, string paynote,
            string accountantid, string accountantname, DateTime accountantdate, DateTime accountantdatelast)
        {
            // Overwrites every actual-payment and accountant column at once, so a caller that
            // changes only one of them must pass the current values of the rest. The text id is
            // cast to int by PostgreSQL, and a non-numeric id raises an error rather than updating
            // nothing.
            return ls_sqlhelper.ExecuteNonQuery("update cg_pay set state = @state, paydate = @paydate, money = @money, cumulativescale = @cumulativescale, paynote = @paynote, accountantid = @accountantid, accountantname = @accountantname, accountantdate = @accountantdate, accountantdatelast = @accountantdatelast where id = cast(@id as int)",
                new NpgsqlParameter("id", id), new NpgsqlParameter("state", state), new NpgsqlParameter("paydate", paydate),
                new NpgsqlParameter("money", money), new NpgsqlParameter("cumulativescale", cumulativescale), new NpgsqlParameter("paynote", paynote),
                new NpgsqlParameter("accountantid", accountantid), new NpgsqlParameter("accountantname", accountantname),
                new NpgsqlParameter("accountantdate", accountantdate), new NpgsqlParameter("accountantdatelast", accountantdatelast));
        }
        #endregion

        #region 更新付款状态
        /// <summary>
        /// 更新付款状态
        /// </summary>
        public transitinfo updatepay(string id, string state)
        {
            // Changes only state and leaves the amounts and accountant fields as they are. An id
            // with no matching row updates zero rows without error.
            return ls_sqlhelper.ExecuteNonQuery("update cg_pay set state = @state where id = cast(@id as int)",
                new NpgsqlParameter("id", id), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 按申请号查询付款
        /// <summary>
        /// 按申请号查询付款 按付款次序
        /// </summary>
        public datasetinfo selectPay(string conid)
        {
            // Sorting by payorder first keeps instalments in their planned sequence, and sorting
            // by id second fixes the order of two rows that share a payorder.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pay where conid = @conid order by payorder, id", new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 按id查询付款
        /// <summary>
        /// 按id查询付款
        /// </summary>
        public datasetinfo select_Payid(string id)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pay where id = cast(@id as int) order by id", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 查询自己申请的付款
        /// <summary>
        /// 查询自己申请的付款 计划付款日期不晚于planpaydate 部门和资金来源为空串时不过滤
        /// </summary>
        public datasetinfo selectPay(string managerid, string state, DateTime planpaydate, string department, string funds)
        {
            // Each (@x = '' or column = @x) group is true for every row when the argument is
            // empty. For example, department "" with funds "F" returns all of this manager's rows
            // in the state that use funds "F" and have a planned date on or before planpaydate.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pay where managerid = @managerid and state = @state and planpaydate <= @planpaydate and (@department = '' or department = @department) and (@funds = '' or funds = @funds) order by id",
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("state", state), new NpgsqlParameter("planpaydate", planpaydate),
                new NpgsqlParameter("department", department), new NpgsqlParameter("funds", funds));
        }
        #endregion

        #region 按状态查询付款
        /// <summary>
        /// 按状态查询付款 计划付款日期不晚于planpaydate 部门和资金来源为空串时不过滤
        /// </summary>
        public datasetinfo selectPay(string state, DateTime planpaydate, string department, string funds)
        {
            // Applies the same filters as the manager overload without the managerid condition, so
            // it covers every manager's payments in the state.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pay where state = @state and planpaydate <= @planpaydate and (@department = '' or department = @department) and (@funds = '' or funds = @funds) order by id",
                new NpgsqlParameter("state", state), new NpgsqlParameter("planpaydate", planpaydate),
                new NpgsqlParameter("department", department), new NpgsqlParameter("funds", funds));
        }
        #endregion

        #region 按状态和部门查询付款
        /// <summary>
        /// 按状态和部门查询付款 计划付款日期不晚于planpaydate 部门为空串时不过滤
        /// </summary>
        public datasetinfo selectPay(string state, DateTime planpaydate, string department)
        {
            // Drops the funds filter entirely, unlike the four-argument overload, where funds must
            // be given even if it is empty.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pay where state = @state and planpaydate <= @planpaydate and (@department = '' or department = @department) order by id",
                new NpgsqlParameter("state", state), new NpgsqlParameter("planpaydate", planpaydate), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 按状态和计划日期范围查询付款
        /// <summary>
        /// 按状态查询计划付款日期在from和to之间的付款 部门和资金来源为空串时不过滤
        /// </summary>
        public datasetinfo selectPay(string state, DateTime from, DateTime to, string department, string funds)
        {
            // The window is half-open: from is included and to is excluded. Passing the first day
            // of one month and the first day of the next selects exactly that month, and
            // consecutive windows never overlap.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pay where state = @state and planpaydate >= @from and planpaydate < @to and (@department = '' or department = @department) and (@funds = '' or funds = @funds) order by id",
                new NpgsqlParameter("state", state), new NpgsqlParameter("from", from), new NpgsqlParameter("to", to),
                new NpgsqlParameter("department", department), new NpgsqlParameter("funds", funds));
        }
        #endregion

        #region 删除付款
        /// <summary>
        /// 按id删除一条付款
        /// </summary>
        public transitinfo delPay(string id)
        {
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_pay where id = cast(@id as int)", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 按申请号删除付款
        /// <summary>
        /// 按申请号删除全部付款
        /// </summary>
        public transitinfo delPayIouid(string conid)
        {
            // Deletes every instalment of the application regardless of state, including rows that
            // already record an actual payment.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_pay where conid = @conid", new NpgsqlParameter("conid", conid));
        }
        #endregion
    }
}
