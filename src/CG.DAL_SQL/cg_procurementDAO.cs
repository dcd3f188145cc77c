/*
 * Adds a row to cg_procurement, storing iouid together with five caller-supplied text values in a
 * single parameterised insert.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 采购立项表 cg_procurement
    /// </summary>
    public class cg_procurementDAO
    {
        #region 添加立项
        /// <summary>
        /// 添加立项
        /// </summary>
        public transitinfo insProcurement(string iouid, string contract, string bid, string procurement, string maintenance, string pay)
        {
            // The method checks nothing before inserting, so whether a repeated iouid is rejected
            // depends on the table's own constraints.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_procurement (iouid, contract, bid, procurement, maintenance, pay) values (@iouid, @contract, @bid, @procurement, @maintenance, @pay)",
                new NpgsqlParameter("iouid", iouid), new NpgsqlParameter("contract", contract), new NpgsqlParameter("bid", bid),
                new NpgsqlParameter("procurement", procurement), new NpgsqlParameter("maintenance", maintenance), new NpgsqlParameter("pay", pay));
        }
        #endregion
    }
}
