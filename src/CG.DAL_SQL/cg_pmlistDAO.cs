/*
 * Tracks implemented projects in cg_pmlist. A project row is inserted with a starting state,
 * listed per manager either in a given state or in any other state, and moved to a new state by
 * contract number.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 项目实施表 cg_pmlist
    /// </summary>
    public class cg_pmlistDAO
    {
        #region 添加项目
        /// <summary>
        /// 添加项目 listdate为当前时间
        /// </summary>
        public transitinfo insPmlist(string conid, string conname, string state, string managerid, string managername)
        {
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_pmlist (conid, conname, state, managerid, managername, listdate) values (@conid, @conname, @state, @managerid, @managername, @listdate)",
                new NpgsqlParameter("conid", conid), new NpgsqlParameter("conname", conname), new NpgsqlParameter("state", state),
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("managername", managername), new NpgsqlParameter("listdate", DateTime.Now));
        }
        #endregion

        #region 查询项目
        /// <summary>
        /// 查询某管理人该状态的项目
        /// </summary>
        public datasetinfo selectPmlist(string managerid, string state)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmlist where managerid = @managerid and state = @state order by id",
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 查询未到该状态的项目
        /// <summary>
        /// 查询某管理人还不是该状态的项目 如state给验收合格即取仍在实施的项目
        /// </summary>
        public datasetinfo selectPmlist_state(string managerid, string state)
        {
            // Rows with a null state are excluded as well, because state <> @state is not true for
            // null in SQL. With state set to the accepted value, a project still in progress comes
            // back and an accepted one does not.
            return ls_sqlhelper.ExecuteDataset("select * from cg_pmlist where managerid = @managerid and state <> @state order by id",
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 更新项目状态
        /// <summary>
        /// 更新该合同编号项目的状态
        /// </summary>
        public transitinfo updatecontract(string conid, string state)
        {
            // Changes every row carrying this conid, so several project rows for one contract move
            // to the new state together.
            return ls_sqlhelper.ExecuteNonQuery("update cg_pmlist set state = @state where conid = @conid",
                new NpgsqlParameter("state", state), new NpgsqlParameter("conid", conid));
        }
        #endregion
    }
}
