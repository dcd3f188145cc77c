/*
 * Answers two generic questions about any table: whether it exists in the current schema, and what
 * its highest-id row holds.
 */
using LS.Model;
using Npgsql;

namespace LS.DAL_SQL
{
    /// <summary>
    /// 公共查询
    /// </summary>
    public class ls_publicclass
    {
        #region 查询表是否存在
        /// <summary>
        /// 查询表是否存在 rowsnum为当前模式下同名表的个数（不分大小写）
        /// </summary>
        public transitinfo selectTable(string table)
        {
            transitinfo trinfo = ls_sqlhelper.ExecuteCount("select count(*) from information_schema.tables where table_schema = current_schema() and lower(table_name) = lower(@table)",
                new NpgsqlParameter("table", table));
            // The count is copied to rowsnum so the result carries it in both fields. lower() lets
            // "Cg_Pay" match a table stored as cg_pay.
            trinfo.rowsnum = trinfo.rowscount;
            return trinfo;
        }
        #endregion

        #region 查询最后一条记录
        /// <summary>
        /// 查询最后一条记录 id最大
        /// </summary>
        public datasetinfo selectLastRow(string table)
        {
            // The table name is joined into the SQL text. The table must have an id column, and an
            // empty table returns no rows.
            return ls_sqlhelper.ExecuteDataset("select * from " + table + " order by id desc limit 1");
        }
        #endregion
    }
}
