/*
 * Reads and writes cg_contract, keyed by conid. conid carries the same number that cg_bidlist
 * holds as bidid and cg_check holds as iouid. insContract creates a contract, and the two
 * updateContract overloads write separate column groups: supplier details with checkstate, and
 * signing details. updatecontract moves the contract between states. The listing methods filter by
 * manager, by a date range with fuzzy name and company matching, or by the checker's cg_check rows
 * under role 合同. Each method is one parameterised ls_sqlhelper call with no shared state.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 购销合同表 cg_contract conid为申请单号
    /// </summary>
    public class cg_contractDAO
    {
        #region 查询合同 按合同编号
        /// <summary>
        /// 查询合同 按合同编号
        /// </summary>
        public datasetinfo selectContract(string conid)
        {
            // Returns all rows with this conid in id order, since the schema does not make conid
            // unique.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where conid = @conid order by id", new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 查询管理人的合同
        /// <summary>
        /// 查询管理人的合同 名称和客户模糊查询 按condate
        /// </summary>
        public datasetinfo selectContract(string conname, string company, DateTime start, DateTime end, string managerid)
        {
            // Each text filter is wrapped as '%' || value || '%'. An empty string therefore
            // matches any non-null value, and a % or _ in the input acts as a wildcard. condate is
            // half-open: start is included and end is excluded.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where conname like '%' || @conname || '%' and company like '%' || @company || '%' and condate >= @start and condate < @end and managerid = @managerid order by id",
                new NpgsqlParameter("conname", conname), new NpgsqlParameter("company", company),
                new NpgsqlParameter("start", start), new NpgsqlParameter("end", end), new NpgsqlParameter("managerid", managerid));
        }
        #endregion

        #region 查询审核人的合同
        /// <summary>
        /// 查询审核人的合同 有该审核人的合同审核记录
        /// </summary>
        public datasetinfo selectContract_check(string conname, string company, DateTime start, DateTime end, string checker)
        {
            // Uses the same filters as the manager query, but ownership is replaced by an EXISTS
            // test. A contract is listed when cg_check holds any row for it under role 合同 naming
            // this checker, whatever that row's decision.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where conname like '%' || @conname || '%' and company like '%' || @company || '%' and condate >= @start and condate < @end and exists (select 1 from cg_check c where c.iouid = cg_contract.conid and c.role = @role and c.checker = @checker) order by id",
                new NpgsqlParameter("conname", conname), new NpgsqlParameter("company", company),
                new NpgsqlParameter("start", start), new NpgsqlParameter("end", end),
                new NpgsqlParameter("role", "合同"), new NpgsqlParameter("checker", checker));
        }
        #endregion

        #region 维护人查询合同
        /// <summary>
        /// 维护人查询合同 管理人和部门为空串时不过滤
        /// </summary>
        public datasetinfo selectContractM(string conname, string company, DateTime start, DateTime end, string managerid, string department)
        {
            // An empty managerid or department turns that filter off through the OR test. An empty
            // conname or company still matches everything through the LIKE wrapping.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where conname like '%' || @conname || '%' and company like '%' || @company || '%' and condate >= @start and condate < @end and (@managerid = '' or managerid = @managerid) and (@department = '' or department = @department) order by id",
                new NpgsqlParameter("conname", conname), new NpgsqlParameter("company", company),
                new NpgsqlParameter("start", start), new NpgsqlParameter("end", end),
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("department", department));
        }
        #endregion

        #region 添加合同
        /// <summary>
        /// 添加合同 condate为当前时间
        /// </summary>
        public transitinfo insContract(string conid, string conname, double price, string company, string managerid, string managername, string state, string department)
        {
            // Columns not listed take their defaults of empty text or zero. signdate and enddate
            // stay null until the signing overload sets them, and condate comes from the
            // application server's clock.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_contract (conid, conname, price, company, managerid, managername, state, department, condate) values (@conid, @conname, @price, @company, @managerid, @managername, @state, @department, @condate)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("conname", conname), new NpgsqlParameter("price", price),
                new NpgsqlParameter("company", company), new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername),
                new NpgsqlParameter("state", state), new NpgsqlParameter("department", department), new NpgsqlParameter("condate", DateTime.Now));
        }
        #endregion

        #region 更新待审核的合同
        /// <summary>
        /// 更新待审核的合同 按合同编号
        /// </summary>
        public transitinfo updateContract(string conname, string company, string address, string tel, string email, string businesslicense,
            string attachment, string checkstate, double price, string managerid, string managername, string state, string conid)
        {
            // Overwrites every listed column for each row with this conid, so unchanged fields
            // must be passed back with their current values. The signing columns are not touched.
            return ls_sqlhelper.ExecuteNonQuery("update cg_contract set conname = @conname, company = @company, address = @address, tel = @tel, email = @email, businesslicense = @businesslicense, attachment = @attachment, checkstate = @checkstate, price = @price, managerid = @managerid, managername = @managername, state = @state where conid = @conid",
                new NpgsqlParameter("conname", conname), new NpgsqlParameter("company", company), new NpgsqlParameter("address", address),
                new NpgsqlParameter("tel", tel), new NpgsqlParameter("email", email), new NpgsqlParameter("businesslicense", businesslicense),
                new NpgsqlParameter("attachment", attachment), new NpgsqlParameter("checkstate", checkstate), new NpgsqlParameter("price", price),
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername), new NpgsqlParameter("state", state),
                new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 更新合同签约
        /// <summary>
        /// 更新合同签约信息 按合同编号
        /// </summary>
        public transitinfo updateContract(string conotherid, string corporate, string consigner, string depositbank, string bankaccount,
            string signname, DateTime signdate, DateTime enddate, string managerid, string managername, string state, string conid)
        {
            // Shares its name with the overload above but takes twelve parameters and writes only
            // the signing columns. Company, price, supplier details and checkstate are left as
            // they are.
            return ls_sqlhelper.ExecuteNonQuery("update cg_contract set conotherid = @conotherid, corporate = @corporate, consigner = @consigner, depositbank = @depositbank, bankaccount = @bankaccount, signname = @signname, signdate = @signdate, enddate = @enddate, managerid = @managerid, managername = @managername, state = @state where conid = @conid",
                new NpgsqlParameter("conotherid", conotherid), new NpgsqlParameter("corporate", corporate), new NpgsqlParameter("consigner", consigner),
                new NpgsqlParameter("depositbank", depositbank), new NpgsqlParameter("bankaccount", bankaccount), new NpgsqlParameter("signname", signname),
                new NpgsqlParameter("signdate", signdate), new NpgsqlParameter("enddate", enddate), new NpgsqlParameter("managerid", managerid),
                new NpgsqlParameter("managername", managername), new NpgsqlParameter("state", state), new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 查询合同 按管理人和状态
        /// <summary>
        /// 查询合同 按管理人和状态
        /// </summary>
        public datasetinfo selectContractlist(string managerid, string state)
        {
            // Both filters are exact matches, so an empty state finds only rows whose state is
            // empty.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where managerid = @managerid and state = @state order by id",
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 查询合同 按管理人
        /// <summary>
        /// 查询合同 按管理人
        /// </summary>
        public datasetinfo selectContractlist(string managerid)
        {
            // Lists all of one manager's contracts regardless of state, oldest first by id.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where managerid = @managerid order by id", new NpgsqlParameter("managerid", managerid));
        }
        #endregion

        #region 查询待审核的合同
        /// <summary>
        /// 查询待审核的合同 按审核人和审核结果
        /// </summary>
        public datasetinfo selectcontract(string checker, string checkdecided)
        {
            // Matches on the caller's checker and decision under role 合同. For example, an empty
            // checkdecided lists contracts with a pending step for that checker. Results are
            // ordered by contract id, not by rank.
            return ls_sqlhelper.ExecuteDataset("select * from cg_contract where exists (select 1 from cg_check c where c.iouid = cg_contract.conid and c.role = @role and c.checker = @checker and c.checkdecided = @checkdecided) order by id",
                new NpgsqlParameter("role", "合同"), new NpgsqlParameter("checker", checker), new NpgsqlParameter("checkdecided", checkdecided));
        }
        #endregion

        #region 更新合同状态
        /// <summary>
        /// 更新合同状态 按合同编号
        /// </summary>
        public transitinfo updatecontract(string conid, string state)
        {
            // Changes only state, for every row with this conid.
            return ls_sqlhelper.ExecuteNonQuery("update cg_contract set state = @state where conid = @conid",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 删除合同 按申请单号
        /// <summary>
        /// 删除合同 按申请单号
        /// </summary>
        public transitinfo delContractIouid(string conid)
        {
            // Removes only cg_contract rows. The cg_check steps keyed by the same number as iouid
            // need delCheck separately.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_contract where conid = @conid", new NpgsqlParameter("conid", conid));
        }
        #endregion
    }
}
