/*
 * Drops the table whose name is appended to the SQL text, because a table name cannot be passed as
 * a bind parameter.
 */
using LS.Model;

namespace LS.DAL_SQL
{
    /// <summary>
    /// 安装公共操作
    /// </summary>
    public class ls_install
    {
        #region 删除表
        /// <summary>
        /// 删除表
        /// </summary>
        public transitinfo delTable(string table)
        {
            return ls_sqlhelper.ExecuteNonQuery("drop table " + table);
        }
        #endregion
    }
}
