/*
 * Maintains the list of purchasing units in cg_unit by name. A count of rows with a given name
 * lets callers reject duplicates before calling insUnit, and delUnit and selectUnit remove or list
 * the units.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 采购单位表 cg_unit
    /// </summary>
    public class cg_unitDAO
    {
        #region 查询重复
        /// <summary>
        /// 查询重复 rowscount为同名单位条数
        /// </summary>
        public transitinfo selectconn(string unit)
        {
            return ls_sqlhelper.ExecuteCount("select count(*) from cg_unit where unit = @unit", new NpgsqlParameter("unit", unit));
        }
        #endregion

        #region 添加单位
        /// <summary>
        /// 添加单位
        /// </summary>
        public transitinfo insUnit(string unit)
        {
            // Does no duplicate check of its own, so selectconn has to be called first to keep
            // repeated names out.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_unit (unit) values (@unit)", new NpgsqlParameter("unit", unit));
        }
        #endregion

        #region 删除单位
        /// <summary>
        /// 删除单位
        /// </summary>
        public transitinfo delUnit(string unit)
        {
            // Removes every row with this exact name, not just one.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_unit where unit = @unit", new NpgsqlParameter("unit", unit));
        }
        #endregion

        #region 查询单位
        /// <summary>
        /// 查询单位
        /// </summary>
        public datasetinfo selectUnit()
        {
            return ls_sqlhelper.ExecuteDataset("select * from cg_unit order by id");
        }
        #endregion
    }
}
