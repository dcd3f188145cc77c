/*
 * Records, lists and deletes supplementary check entries for an application through
 * CgSupplementCheckDAO. Its only logic of its own turns a year string into a one-year date window
 * for the checker query.
 */
using System;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CgSupplementCheck
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        CG.DAL_SQL.CgSupplementCheckDAO CgSupplementCheckDAO = new CgSupplementCheckDAO();

        #region 添加一条明细
        /// <summary>
        /// The six values are forwarded in order, with rank and decision kept as strings.
        /// </summary>
        public transitinfo ins(string Iouid, string Checker,string Checkername, string Rank, string Checkdecided, string Checknote)
        {
            trinfo = CgSupplementCheckDAO.ins(Iouid, Checker, Checkername, Rank, Checkdecided, Checknote);
            return trinfo;
        }
        #endregion

        #region 按Iouid查询所有记录
        /// <summary>
        /// 按Iouid查询所有记录
        /// </summary>
        /// <param name="Iouid">申请号</param>
        /// <returns>结果集</returns>
        public datasetinfo selectList(string Iouid)
        {
            dsinfo = CgSupplementCheckDAO.selectList(Iouid);
            return dsinfo;
        }
        #endregion

        #region 按审核人查询
        /// <summary>
        /// 按审核人查询所有记录
        /// </summary>
        /// <param name="Checker">审核人</param>
        /// <returns>结果集</returns>
        public datasetinfo selectListChecker(string Checker)
        {
            dsinfo = CgSupplementCheckDAO.selectListChecker(Checker);
            return dsinfo;
        }


        /// <summary>
        /// 按审核人、级别和年份查询
        /// </summary>
        /// <param name="Checker">审核人</param>
        /// <param name="Rank">级别</param>
        /// <param name="Years">年份</param>
        /// <returns>结果集</returns>
        public datasetinfo selectListChecker(string Checker, string Rank, string Years)
        {
            // Years "Y" gives a window from 1 January of Y to one year later; text that is not a
            // year makes Convert.ToDateTime throw.
            DateTime dtStart = Convert.ToDateTime(Years + "-01-01");
            DateTime dtEnd = dtStart.AddYears(1);
            dsinfo = CgSupplementCheckDAO.selectListChecker(Checker, Rank, dtStart, dtEnd);
            return dsinfo;
        }
        #endregion

        #region 按申请号删除补充审核记录
        /// <summary>
        /// 按申请号删除补充审核记录
        /// </summary>
        /// <param name="Iouid">申请号</param>
        /// <returns>结果集</returns>
        public transitinfo delIouid(string Iouid)
        {
            // Removes every supplementary check entry stored under this application number.
            trinfo = CgSupplementCheckDAO.delIouid(Iouid);
            return trinfo;
        }
        #endregion
    }

}
