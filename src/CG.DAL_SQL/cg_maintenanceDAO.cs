/*
 * Reads and writes maintenance requests in cg_maintenance through the shared ls_sqlhelper, binding
 * every value as an Npgsql parameter. A request is inserted once per call and read back in one of
 * three ways: by manager and state, by manager and state up to an end date, or by application
 * number. All three reads share one name, differ only in their parameter lists, and return rows in
 * id order. A request is later confirmed by an update that leaves rows already in the ended state
 * untouched.
 */
using System;
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 维修申请表 cg_maintenance
    /// </summary>
    public class cg_maintenanceDAO
    {
        #region 添加维修申请
        /// <summary>
        /// 添加维修申请 maintenancedate为当前时间
        /// </summary>
        public transitinfo insMaintenance(string appiouid, string title, string maintenancecom, DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel, string state, string managerid, string managername)
        {
            // The timestamp is DateTime.Now on the calling machine, not the database clock.
            // Nothing here checks for an existing request with the same appiouid, so a second call
            // adds a second row.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_maintenance (appiouid, title, maintenancecom, maintenanceenddate, maintenancecontacts, maintenancetel, state, managerid, managername, maintenancedate) values (@appiouid, @title, @maintenancecom, @maintenanceenddate, @maintenancecontacts, @maintenancetel, @state, @managerid, @managername, @maintenancedate)",
                new NpgsqlParameter("appiouid", appiouid), new NpgsqlParameter("title", title), new NpgsqlParameter("maintenancecom", maintenancecom),
                new NpgsqlParameter("maintenanceenddate", maintenanceenddate), new NpgsqlParameter("maintenancecontacts", maintenancecontacts),
                new NpgsqlParameter("maintenancetel", maintenancetel), new NpgsqlParameter("state", state), new NpgsqlParameter("managerid", managerid),
                new NpgsqlParameter("managername", managername), new NpgsqlParameter("maintenancedate", DateTime.Now));
        }
        #endregion

        #region 查询维修列表
        /// <summary>
        /// 查询某管理人该状态的维修申请
        /// </summary>
        public datasetinfo selectMaintenance(string managerid, string state)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_maintenance where managerid = @managerid and state = @state order by id",
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("state", state));
        }
        #endregion

        #region 查询到期维修列表
        /// <summary>
        /// 查询某管理人该状态且维保结束日期不晚于date的维修申请
        /// </summary>
        public datasetinfo selectMaintenance(string managerid, string state, DateTime date)
        {
            // The comparison is inclusive, so a row whose maintenanceenddate equals date is
            // returned. If maintenanceenddate holds a time of day and date is midnight, rows
            // ending later that same day are left out.
            return ls_sqlhelper.ExecuteDataset("select * from cg_maintenance where managerid = @managerid and state = @state and maintenanceenddate <= @date order by id",
                new NpgsqlParameter("managerid", managerid), new NpgsqlParameter("state", state), new NpgsqlParameter("date", date));
        }
        #endregion

        #region 查询申请的维修
        /// <summary>
        /// 查询该申请编号的维修申请
        /// </summary>
        public datasetinfo selectMaintenance(string appiouid)
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_maintenance where appiouid = @appiouid order by id", new NpgsqlParameter("appiouid", appiouid));
        }
        #endregion

        #region 维修确认
        /// <summary>
        /// 更新该申请编号还未维保结束的维修申请
        /// </summary>
        public transitinfo updatemaintenance(string appiouid, string maintenancecom, DateTime maintenanceenddate, string maintenancecontacts, string maintenancetel, string state)
        {
            // Every row with this appiouid whose state differs from "维保结束" is changed, so the call
            // may touch several rows or none. Rows with a null state are also skipped, because
            // null <> value is not true in SQL. Passing "维保结束" as the new state keeps those rows
            // from being changed by later calls.
            return ls_sqlhelper.ExecuteNonQuery("update cg_maintenance set maintenancecom = @maintenancecom, maintenanceenddate = @maintenanceenddate, maintenancecontacts = @maintenancecontacts, maintenancetel = @maintenancetel, state = @state where appiouid = @appiouid and state <> @ended",
                new NpgsqlParameter("maintenancecom", maintenancecom), new NpgsqlParameter("maintenanceenddate", maintenanceenddate),
                new NpgsqlParameter("maintenancecontacts", maintenancecontacts), new NpgsqlParameter("maintenancetel", maintenancetel),
                new NpgsqlParameter("state", state), new NpgsqlParameter("appiouid", appiouid), new NpgsqlParameter("ended", "维保结束"));
        }
        #endregion
    }
}
