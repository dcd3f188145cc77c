/*
 * Records manager rank names in ls_managerrank, adding a name only when it is not yet stored.
 */
using LS.Model;
using Npgsql;

namespace LS.DAL_SQL
{
    /// <summary>
    /// 管理员级别
    /// </summary>
    public class ls_managersDAO
    {
        #region 登记管理员级别
        /// <summary>
        /// 登记管理员级别 已有则不重复登记
        /// </summary>
        public transitinfo ins_managerrank(string rank)
        {
            // If the rank is already stored, the select yields no row, so the insert adds nothing
            // and raises no error.
            return ls_sqlhelper.ExecuteNonQuery("insert into ls_managerrank (managerrank) select @rank where not exists (select 1 from ls_managerrank where managerrank = @rank)",
                new NpgsqlParameter("rank", rank));
        }
        #endregion
    }
}
