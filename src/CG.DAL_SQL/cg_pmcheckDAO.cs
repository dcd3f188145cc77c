/*
 * Stores project acceptance in one table, cg_pmcheck, which holds two kinds of row told apart by
 * checkappid. An acceptance application has checkappid 0, and an acceptance record made from it
 * carries the application's id. The application readers filter on checkappid = 0 and the
 * acceptance readers on checkappid > 0, so the two kinds do not mix in one result. An application
 * is inserted, then edited or moved between states; an acceptance row is then inserted pointing at
 * it and later filled with the outcome by updatepmcheck. delPmcheckIouid removes both kinds for a
 * contract.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 项目验收表 cg_pmcheck 验收申请行checkappid为0 验收行checkappid为其申请行的id
    /// </summary>
    public class cg_pmcheckDAO
    {
        #region 查询验收申请
        /// <summary>
        /// 查询该合同编号的验收申请
        /// </summary>
        public datasetinfo selectPmcheckapp_conid(string conid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmcheck where conid = @conid and checkappid = 0 order by id", new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 查询一条验收申请
        /// <summary>
        /// 按id查询一条验收申请
        /// </summary>
        public datasetinfo selectPmcheckapp(string id)
        {
            // Because of checkappid = 0, passing the id of an acceptance row returns no rows even
            // though that id exists.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmcheck where id = cast(@id as int) and checkappid = 0 order by id", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 添加验收申请
        /// <summary>
        /// 添加验收申请 checkappid为0 appdate为当前时间
        /// </summary>
        public transitinfo insPmcheckapp(string conid, string conname, string managerid, string managername, string state, double finalprice)
        {
            // finalprice here is the value known at application time. updatepmcheck can later
            // write its own finalprice on the acceptance row without changing this one.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_pmcheck (checkappid, conid, conname, managerid, managername, state, finalprice, appdate) values (0, @conid, @conname, @managerid, @managername, @state, @finalprice, @appdate)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("conname", conname), new NpgsqlParameter("managerid", managerid),
                new NpgsqlParameter("managername", managername), new NpgsqlParameter("state", state), new NpgsqlParameter("finalprice", finalprice),
                new NpgsqlParameter("appdate", DateTime.Now));
        }
        #endregion

        #region 更新验收申请
        /// <summary>
        /// 更新验收申请
        /// </summary>
        public transitinfo updatepmcheckapp(string conname, string contents, string attachment, string state, string managerid, string managername, string id)
        {
            // Writes contents and attachment, which insPmcheckapp does not set, and can reassign
            // the manager. It matches on id alone, so an acceptance row's id would change that row
            // instead.
            return ls_sqlhelper.ExecuteNonQuery("update cg_pmcheck set conname = @conname, contents = @contents, attachment = @attachment, state = @state, managerid = @managerid, managername = @managername where id = cast(@id as int)",
                new NpgsqlParameter("conname", conname), new NpgsqlParameter("contents", contents), new NpgsqlParameter("attachment", attachment),
                new NpgsqlParameter("state", state), new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername),
                new NpgsqlParameter("id", id));
        }
        #endregion

        #region 更新验收申请状态
        /// <summary>
        /// 更新验收申请状态
        /// </summary>
        public transitinfo updatepmcheckapp(string id, string state)
        {
            // Also matches on id alone, without the checkappid filter.
            return ls_sqlhelper.ExecuteNonQuery("update cg_pmcheck set state = @state where id = cast(@id as int)",
                new NpgsqlParameter("state", state), new NpgsqlParameter("id", id));
        }
        #endregion

        #region 添加验收
        /// <summary>
        /// 添加验收 checkappid为验收申请的id appdate为当前时间
        /// </summary>
        public transitinfo insPmcheck(string checkappid, string conid, string conname, string managerid, string managername)
        {
            // Example: for an application stored with id 7, passing checkappid "7" creates a row
            // that selectpmcheck_iouid returns and selectPmcheckapp_conid skips. State is not
            // written here, and until updatepmcheck sets it, the state-based queries cannot find
            // the row, because a null state equals nothing.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_pmcheck (checkappid, conid, conname, managerid, managername, appdate) values (cast(@checkappid as int), @conid, @conname, @managerid, @managername, @appdate)",
                new NpgsqlParameter("checkappid", checkappid), new NpgsqlParameter("conid", conid), new NpgsqlParameter("conname", conname),
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername), new NpgsqlParameter("appdate", DateTime.Now));
        }
        #endregion

        #region 查询验收
        /// <summary>
        /// 查询该合同编号的验收
        /// </summary>
        public datasetinfo selectpmcheck_iouid(string conid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmcheck where conid = @conid and checkappid > 0 order by id", new NpgsqlParameter("conid", conid));
        }
        #endregion

        #region 按状态查询验收
        /// <summary>
        /// 查询该状态的验收
        /// </summary>
        public datasetinfo selectpmcheck(string state)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmcheck where state = @state and checkappid > 0 order by id", new NpgsqlParameter("state", state));
        }
        #endregion

        #region 按状态和管理人查询验收
        /// <summary>
        /// 查询某管理人该状态的验收
        /// </summary>
        public datasetinfo selectpmcheck(string state, string managerid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmcheck where state = @state and managerid = @managerid and checkappid > 0 order by id",
                new NpgsqlParameter("state", state), new NpgsqlParameter("managerid", managerid));
        }
        #endregion

        #region 更新验收
        /// <summary>
        /// 更新验收结果
        /// </summary>
        public transitinfo updatepmcheck(string attachment, string state, DateTime checkdate, string id, double finalprice)
        {
            // Sets the outcome, date and price together. checkdate comes from the caller, whereas
            // appdate was taken from the clock at insert.
            return ls_sqlhelper.ExecuteNonQuery("update cg_pmcheck set attachment = @attachment, state = @state, checkdate = @checkdate, finalprice = @finalprice where id = cast(@id as int)",
                new NpgsqlParameter("attachment", attachment), new NpgsqlParameter("state", state), new NpgsqlParameter("checkdate", checkdate),
                new NpgsqlParameter("finalprice", finalprice), new NpgsqlParameter("id", id));
        }
        #endregion

        #region 删除验收
        /// <summary>
        /// 删除该合同编号的验收申请和验收
        /// </summary>
        public transitinfo delPmcheckIouid(string conid)
        {
            // Has no checkappid condition, so one statement removes both the applications and the
            // acceptance rows of the contract.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_pmcheck where conid = @conid", new NpgsqlParameter("conid", conid));
        }
        #endregion
    }
}
