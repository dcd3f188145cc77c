/*
 * Runs PostgreSQL commands for the data layer, each call building its own connection from
 * connString and disposing it before returning. Errors are caught and returned as the exception
 * message in strException, so callers test that field instead of catching. ExecuteDataset returns
 * rows in datasetinfo.ds, ExecuteNonQuery returns the affected-row count in rowsnum, and
 * ExecuteCount returns a scalar count in rowscount. Parameters passed in are attached to the
 * command, so values reach the server as parameters rather than as SQL text.
 */
using System;
using System.Data;
using LS.Model;
using Npgsql;

namespace LS.DAL_SQL
{
    /// <summary>
    /// 数据访问公共类：每次调用打开自己的连接，执行后关闭，错误放入strException
    /// </summary>
    public class ls_sqlhelper
    {
        #region 连接字符串
        /// <summary>
        /// 连接字符串 取环境变量CG_CONNECTION
        /// </summary>
        public static string connString = Environment.GetEnvironmentVariable("CG_CONNECTION")
            ?? "Host=localhost;Username=postgres;Password=postgres;Database=cg";
        #endregion

        #region 查询 返回数据集
        /// <summary>
        /// 查询 返回数据集
        /// </summary>
        public static datasetinfo ExecuteDataset(string sql, params NpgsqlParameter[] parameters)
        {
            // ds stays null unless Fill succeeds, so callers must check strException before
            // reading ds.
            datasetinfo dsinfo = new datasetinfo();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(connString))
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.Parameters.AddRange(parameters);
                    DataSet ds = new DataSet();
                    // No explicit Open here: the data adapter opens a closed connection itself for
                    // Fill and closes it afterwards.
                    new NpgsqlDataAdapter(cmd).Fill(ds);
                    dsinfo.ds = ds;
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the exception type and stack are dropped.
                dsinfo.strException = ex.Message;
            }
            return dsinfo;
        }
        #endregion

        #region 执行 返回影响行数
        /// <summary>
        /// 执行 返回影响行数
        /// </summary>
        public static transitinfo ExecuteNonQuery(string sql, params NpgsqlParameter[] parameters)
        {
            transitinfo trinfo = new transitinfo();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(connString))
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.Parameters.AddRange(parameters);
                    // Unlike the dataset path, ExecuteNonQuery needs the connection opened first.
                    conn.Open();
                    trinfo.rowsnum = cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // On failure rowsnum stays 0, so a zero count alone does not mean success.
                trinfo.strException = ex.Message;
            }
            return trinfo;
        }
        #endregion

        #region 统计条数
        /// <summary>
        /// 统计条数 select count(*) 放入rowscount
        /// </summary>
        public static transitinfo ExecuteCount(string sql, params NpgsqlParameter[] parameters)
        {
            transitinfo trinfo = new transitinfo();
            try
            {
                using (NpgsqlConnection conn = new NpgsqlConnection(connString))
                using (NpgsqlCommand cmd = new NpgsqlCommand(sql, conn))
                {
                    cmd.Parameters.AddRange(parameters);
                    conn.Open();
                    // Convert.ToInt32 accepts the bigint that count(*) returns in PostgreSQL; a
                    // value too large for int throws and lands in strException.
                    trinfo.rowscount = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                trinfo.strException = ex.Message;
            }
            return trinfo;
        }
        #endregion
    }
}
