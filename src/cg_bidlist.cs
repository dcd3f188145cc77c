/*
 * Handles bid lists. It creates a bid record, updates either every notice and award field or only
 * the state, deletes by application number, and runs lookups by bid id, staff and state, manager,
 * or year window. Everything except the year conversion in selectBidM goes to cg_bidlistDAO
 * unchanged. Each result is stored in a shared field before it is returned.
 */
using System;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Bidlist
    {
        /// <summary>
        /// Shared result holders that each call on this instance overwrites.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_bidlistDAO bidlistDAO = new CG.DAL_SQL.cg_bidlistDAO();

        #region  执行查询 查询 招标明细表
        /// <summary>
        /// 查询 招标明细表
        /// </summary> 
        /// <param name="strBidid">招标编号</param> 
       public datasetinfo selectBidlist(string strBidid)
        {
            // The one-argument overload looks up by bid id; the two-argument overload below
            // filters by staff and state instead.
            dsinfo= bidlistDAO.selectBidlist(strBidid);
            return dsinfo;
        }
        #endregion
        #region 插入招标发标表
        /// <summary>
        /// 插入发标表
        /// </summary>
        /// <param name="strBidid">招标单号</param>
        /// <param name="strBidnoticetitle">申请标题</param>
        /// <param name="strManager">管理员</param>
        /// <param name="strManagername">管理员</param>
        /// <param name="department">部门</param>
        /// <returns></returns>
        public transitinfo insBidlist(string strBidid, string strBidnoticetitle, string strManager, string strManagername, string department)
        {

              // Creates the record with only title, manager and department; agency, notice and
              // award details come later through the long updateBidlist.
              trinfo = bidlistDAO.insBidlist(strBidid, strBidnoticetitle, strManager, strManagername, department);
              return trinfo;
        }
        #endregion
        #region 更新招标明细表
        /// <summary>
        /// 更新招标明细表
        /// </summary>
        /// <param name="strBidid">招标编号</param>
        /// <param name="strBidagent">代理公司</param>
        /// <param name="strContacts">联系人</param>
        /// <param name="strBidagenttel">联系人电话</param>
        /// <param name="strBidagentemail">联系人邮箱</param>
        /// <param name="strBidnoticetitle">标题</param>
        /// <param name="strBidnoticeid">公告编号</param>
        /// <param name="strAttachment">附件</param>
        /// <param name="strBidweb">公告网址</param>
        /// <param name="dtBiddatestar">开标时间</param>
        /// <param name="dtBidopendate">公告时间</param>
        /// <param name="strWinbidnoticeid">公告编号</param>
        /// <param name="strwinbider">中标人</param>
        /// <param name="dWinbidprice">中标金额</param>
        /// <param name="strWinattachment">中标结果通知</param>
        /// <param name="dtWinbiddateend">中标时间</param>
        /// <param name="strManager">管理员编号</param>
        /// <param name="strManagername">管理员姓名</param>
        /// <param name="strState">状态</param>
        /// <returns>transitinfo</returns>
        public transitinfo updateBidlist(string strBidid, string strBidagent, string strContacts, string strBidagenttel,
                            string strBidagentemail, string strBidnoticetitle, string strBidnoticeid, string strAttachment,
                             string strBidweb, DateTime dtBiddatestar, DateTime dtBidopendate, string strWinbidnoticeid,
                             string strwinbider, double dWinbidprice, string strWinattachment, DateTime dtWinbiddateend,
                             string strManager, string strManagername, string strState)
        {
            // Every column is written in one call with the values given. Since the three dates are
            // non-nullable DateTime, each one always carries some value.
            trinfo = bidlistDAO.updateBidlist(strBidid, strBidagent, strContacts, strBidagenttel,
                                            strBidagentemail, strBidnoticetitle, strBidnoticeid, strAttachment,
                                             strBidweb, dtBiddatestar, dtBidopendate, strWinbidnoticeid,
                                             strwinbider, dWinbidprice, strWinattachment, dtWinbiddateend,
                                             strManager, strManagername, strState);
              return trinfo;
        }
        #endregion
        #region 更新招标明细表
        /// <summary>
        /// 更新招标明细表
        /// </summary>
        /// <param name="strBidid">招标明细表编号</param>
        /// <param name="strState">状态</param>
        /// <returns>transitinfo</returns>
		public transitinfo updateBidlist(string strBidid, string strState)
		{

            // The state-only overload leaves the other columns untouched in this call.
            trinfo = bidlistDAO.updateBidlist(strBidid, strState);
            return trinfo;
        }
        #endregion
        #region 执行查询
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="staffid">申请人</param>
        /// <param name="strState">条件</param> 
        public datasetinfo selectBidlist(string staffid, string strState)
        {
            // Staff id and state filter are forwarded unchanged.
            dsinfo = bidlistDAO.selectBidlist(staffid, strState);
            return dsinfo;
        }
        #endregion
        #region 查询报价单
        /// <summary>
        /// 查询报价单
        /// </summary>
        /// <param name="manager">管理人</param>
        public datasetinfo selectBidlist_contractadd(string manager)
        {

            // The manager id is the only filter.
            dsinfo = bidlistDAO.selectBidlist_contractadd(manager);
            return dsinfo;
        }
        #endregion
        #region 维护人查询
        /// <summary>
        /// 维护人查询
        /// </summary>
        /// <param name="Years">年段</param>
        /// <param name="managerid">管理人</param>
        /// <param name="department">部门</param> 
        public datasetinfo selectBidM(string Years, string managerid, string department)
        {
            // Years is turned into a one-year window from 1 January and then passed before manager
            // and department, in the DAO's parameter order; text that is not a year throws.
            DateTime dtStart = Convert.ToDateTime(Years + "-01-01");
            DateTime dtEnd = dtStart.AddYears(1);
            dsinfo = bidlistDAO.selectBidM(dtStart, dtEnd, managerid, department);
            return dsinfo;
        }
        #endregion

        #region 删除招标 按申请单号
        /// <summary>
        /// 删除招标 按申请单号
        /// </summary>
        /// <param name="Iouid">申请单号</param>
        /// <returns></returns>
        public transitinfo delBidIouid(string Iouid)
        {
            // Deletes the bid records tied to this application number.
            trinfo = bidlistDAO.delBidIouid(Iouid);
            return trinfo;
        }
        #endregion
    }

}
