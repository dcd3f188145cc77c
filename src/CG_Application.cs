/*
 * Handles purchase applications: creating and editing them and their line items, listing them by
 * staff, state, manager or date window, and running the review steps. Year and month filters
 * arrive as strings and become a start and end DateTime pair before the DAO call. Review decisions
 * are saved only after cgPermissionDAO confirms the reviewer's permission. The submit path creates
 * one check row per approver found for the application's department and amount. Most methods store
 * the DAO result in the shared dsinfo or trinfo field and return it.
 */
using System;
using LS.Model;
using CG.DAL_SQL;
using LS.DAL_SQL;

namespace CG.BLL
{
    public class CG_Application
    {
        /// <summary>
        /// Shared result holders that successive calls on the same instance overwrite; a method
        /// that sets strException on trinfo without replacing it writes onto this shared object.
        /// </summary>
        private datasetinfo dsinfo = new datasetinfo();
        private transitinfo trinfo = new transitinfo();

        private CG.DAL_SQL.cg_applicationDAO applicationDAO = new CG.DAL_SQL.cg_applicationDAO();
        private CG.DAL_SQL.cgPermissionDAO cgPermissionDAO = new CG.DAL_SQL.cgPermissionDAO();
        private CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();
        private CG.DAL_SQL.cg_applistDAO cg_applistDAO = new CG.DAL_SQL.cg_applistDAO();
        /// <summary>
        /// Supplies the new application number used by insapplication.
        /// </summary>
        CG_System cgsystemBLL = new CG_System();

        #region 查询iouid 采购申请
        /// <summary>
        /// 查询iouid 采购申请
        /// </summary>
        /// <param name="strAppiouid">申请单号</param>
        /// <returns>数据集</returns>
        public datasetinfo selectapplication_appiouid(string strAppiouid)
        {
            dsinfo = applicationDAO.selectapplication_appiouid(strAppiouid);
            return dsinfo;

        }
        #endregion

        /// <summary>
        /// 查询运维过半年的所有申请
        /// </summary>
        /// <param name="manager">处理人编号</param>
        /// <param name="maintenance">维护 是maintenance 否:没有超过合同期之前的维护 否:没有下一笔</param>
        /// <returns></returns>
        public datasetinfo selectapplication_maintenance(string manager, string maintenance)
        {
            dsinfo = applicationDAO.selectapplication_maintenance(manager, maintenance);
            return dsinfo;
        }

        #region 新增采购申请
        /// <summary>
        ///  新增采购申请
        /// </summary>
        /// <param name="strStaffid">申请人</param>
        /// <param name="strStaff">申请人姓名</param>
        /// <param name="strDepartment">申请人部门</param>
        /// <param name="strTitle">标题</param>
        /// <param name="strAttachment">附件 包含全部路径</param>
        /// <returns>transitinfo</returns>
        public transitinfo insapplication(string strStaffid, string strStaff, string strDepartment, string strTitle, string strAttachment)
        {

            // A null, empty or whitespace id means no number could be issued. The message tells
            // the user that volume is exceeded and to try again the next day, and nothing is
            // inserted.
            string strId = cgsystemBLL.getCgid();
            if (string.IsNullOrWhiteSpace(strId))
            {
                trinfo.strException = "业务超量，请第二天再试";
                return trinfo;
            }
            trinfo = applicationDAO.insapplication(strStaffid, strStaff, strDepartment, strTitle, strAttachment, strId);
            // The new id is copied into strTable so the caller learns it, even when the DAO
            // reported an exception.
            trinfo.strTable = strId;
            return trinfo;
        }
        #endregion

        #region 查询 历史
        /// <summary>
        /// 查询 历史
        /// </summary>
        /// <param name="staffid">编号</param>
        /// <param name="Years">年份</param>
        /// <returns>结果集</returns>
        public datasetinfo selectapplication_year(string staffid, string Years)
        {
            // Years "Y" gives 1 January of Y as the start and one year later as the end. Text that
            // is not a year makes Convert.ToDateTime throw a FormatException to the caller.
            DateTime dtStart = Convert.ToDateTime(Years + "-01-01");
            DateTime dtEnd = dtStart.AddYears(1);
            dsinfo = applicationDAO.selectapplication_year(staffid, dtStart, dtEnd);
            return dsinfo;
        }
        /// <summary>
        /// 查询 历史
        /// </summary>
        /// <returns>结果集</returns>
        public datasetinfo selectapplicationMonth(string staffid)
        {
            // The window is the month ending at the current local time, passed to the same DAO
            // method as the yearly query.
            DateTime dtEnd = DateTime.Now;
            DateTime dtStart = dtEnd.AddMonths(-1);
            dsinfo = applicationDAO.selectapplication_year(staffid, dtStart, dtEnd);
            return dsinfo;
        }
        /// <summary>
        /// 查询待立项的申请单
        /// </summary>
        /// <param name="staffid">采购经理编号</param>
        /// <param name="strBidstate">招标状态</param>
        /// <param name="strContractstate">合同状态</param>
        /// <param name="state">状态</param>
        /// <returns>结果集</returns> 
        public datasetinfo selectapplication_role(string staffid, string strBidstate, string strContractstate, string state)
        {

            dsinfo = applicationDAO.selectapplication_role(staffid, strBidstate, strContractstate, state);
            return dsinfo;
        }
        /// <summary>
        /// 查询待合同签订和购销合同填报的申请单
        /// </summary>
        /// <param name="staffid">采购经理编号</param>
        /// <returns>结果集</returns> 
        public datasetinfo selectapplication__contractadd(string staffid)
        {

            dsinfo = applicationDAO.selectapplication__contractadd(staffid);
            return dsinfo;
        }
        /// <summary>
        /// 查询 待项目实施/项目实施/待项目验收 的申请单
        /// </summary>
        /// <param name="staffid">采购经理编号</param>
        /// <param name="State">状态</param>
        /// <returns>结果集</returns> 
        public datasetinfo selectapplication(string staffid, string State)
        {

            dsinfo = applicationDAO.selectapplication(staffid, State);
            return dsinfo;
        }
        /// <summary>
        /// 查询采购部门 审批结束 并且没有处理人 的单
        /// </summary>
        /// <param name="Department">部门</param>
        /// <param name="State">状态</param>
        /// <returns>结果集</returns> 
        public datasetinfo SelectApplicationDepart(string Department, string State)
        {

            dsinfo = applicationDAO.SelectApplicationDepart(Department, State);
            return dsinfo;
        }
        /// <summary>
        /// 查询 待立项 待合同 合同实施
        /// </summary>
        /// <param name="strState">状态</param> 
        /// <param name="contractstate">合同状态</param>
        /// <param name="bidstate">招标状态</param>
        /// <returns>结果集</returns>
        public datasetinfo selectapplication(string strState, string contractstate, string bidstate)
        {
            dsinfo = applicationDAO.selectapplication(strState, contractstate, bidstate);
            return dsinfo;
        }
        /// <summary>
        /// 查询 所有  需要我审核的单据
        /// </summary>
        /// <param name="staffid">编号</param>
        /// <param name="checkdecided">是否通过</param>
        /// <returns>结果集</returns>
        public datasetinfo selectapplication_apping(string staffid, string checkdecided)
        {
            dsinfo = applicationDAO.selectapplication_apping(staffid, checkdecided);
            return dsinfo;
        }

        #endregion

        #region 查询所有记录
        /// <summary>
        /// 查询所有记录
        /// </summary>
        /// <param name="Years">年份</param>
        /// <param name="Months">月份</param>
        /// <returns>结果集</returns>
        public datasetinfo selectapplication(string strStaffid, string strProjectName, string Years, string Months, string checker)
        {
            DateTime dtStart = Convert.ToDateTime(Years + "-01-01");
            DateTime dtEnd = dtStart.AddYears(1);
            // Months "0" keeps the whole-year window. Any other value, such as "3", narrows it to
            // the first of March through the first of April of that year. A month outside 1 to 12
            // makes the conversion throw.
            if (Months != "0")
            {
                dtStart = Convert.ToDateTime(Years + "-" + Months + "-01");
                dtEnd = dtStart.AddMonths(1);
            }
            dsinfo = applicationDAO.selectapplication(strStaffid, strProjectName, dtStart, dtEnd, checker);
            return dsinfo;
        }
        /// <summary>
        /// 查询所有记录
        /// </summary> 
        /// <returns>结果集</returns>
        public datasetinfo selectapplication(string checker)
        {
            // Covers the last ten months up to now, with empty strings for the staff and
            // project-name filters.
            DateTime dtEnd = DateTime.Now;
            DateTime dtStart = dtEnd.AddMonths(-10);
            dsinfo = applicationDAO.selectapplication("", "", dtStart, dtEnd, checker);
            return dsinfo;
        }
        #endregion

        #region 查询管理人所有记录
        /// <summary>
        /// 查询管理人所有记录
        /// </summary>
        /// <param name="strStaffid">工号</param>
        /// <param name="strProjectName">申请标题</param>
        /// <param name="contract">是否有合同</param>
        /// <param name="bid">是否有协议</param>
        /// <param name="maintenance">是否有运维</param>
        /// <param name="installment">是否有分期</param>
        /// <param name="pay">是否付款</param>
        /// <param name="Years">年</param>
        /// <param name="Months">月</param>
        /// <param name="manager">经理编号</param>
        /// <param name="department">运作部门</param>
        /// <returns>结果集</returns>
        public datasetinfo selectapplicationM(string strStaffid, string strProjectName, string contract, string bid, string maintenance, string installment, string pay, string Years, string Months, string manager, string department)
        {
            DateTime dtStart = Convert.ToDateTime(Years + "-01-01");
            DateTime dtEnd = dtStart.AddYears(1);
            // Same month rule as the other date-window overload: "0" means the whole year.
            if (Months != "0")
            {
                dtStart = Convert.ToDateTime(Years + "-" + Months + "-01");
                dtEnd = dtStart.AddMonths(1);
            }
            dsinfo = applicationDAO.selectapplicationM(strStaffid, strProjectName, contract, bid, maintenance, installment, pay, dtStart, dtEnd, manager, department);
            return dsinfo;
        }
        #endregion

        #region 修改采购申请
        /// <summary>
        /// 修改采购申请
        /// </summary>
        /// <param name="strTitle">标题</param>
        /// <param name="strAttachment">附件 包含全部路径</param>
        /// <param name="strIouid">编号</param>
        /// <returns>transitinfo</returns>
        public transitinfo updateapplication(string strTitle, string strAttachment, string strIouid)
        {
            trinfo = applicationDAO.updateapplication(strTitle, strAttachment, strIouid);
            return trinfo;
        }
        #endregion

        #region 获取采购申请状态
        /// <summary>
        /// 获取采购申请状态
        /// </summary>
        /// <param name="strIouid">编号</param>
        /// <returns></returns>
        public string getState(string strIouid)
        {
            // Returns the state of the first matching row. It returns "" on a lookup error or when
            // no row is found, so callers cannot tell a missing application from an empty state.
            dsinfo = applicationDAO.selectapplication_appiouid(strIouid);
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    return dsinfo.ds.Tables[0].Rows[0]["state"].ToString();
                }
            }
            return "";
        }
        #endregion

        #region 删除采购申请(按id)
        /// <summary>
        /// 删除采购申请(按id)
        /// </summary>
        /// <param name="strAppiouid">申请单号</param>
        /// <returns>transitinfo</returns>
        public transitinfo delapplication(string strAppiouid)
        {
            //删除申请表

            trinfo = applicationDAO.delapplication(strAppiouid);
            // The application row is removed first, and its check rows are left untouched if that
            // fails. If deleting the check rows fails afterwards, the application is already gone
            // and only that later error is returned.
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            //删除审核表
            trinfo = checkDAO.delCheck(strAppiouid);
            return trinfo;
        }
        #endregion

        #region 更新审核表状态
        /// <summary>
        /// 更新采购申请所有表
        /// </summary>
        /// <param name="strIouid">采购申请编号</param>
        /// <param name="strChecker">审核人编号</param>
        /// <param name="strCheckdecided">审核结果</param>
        /// <param name="strChecknote">备注</param>
        /// <param name="strRole">申请角色</param>
        /// <param name="strDepartment">部门</param>
        /// <returns>transitinfo</returns>
        public transitinfo updateAppcheck(string strIouid, string strChecker, string strCheckdecided, string strChecknote, string strRole, string strDepartment)
        {
            //查询角色信息 角色按照部门存放 按照角色和部门查询。没有审核权限时不保存审核结果
            dsinfo = cgPermissionDAO.selectPermission_staff(strChecker, strRole, strDepartment);
            // Because of the short-circuit ||, Tables[0] is not read when the lookup reported an
            // error. A fresh transitinfo is built, and the DAO error text takes precedence over
            // the default "no review permission" message.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo = new transitinfo();
                trinfo.strException = dsinfo.strException ?? "没有审核权限。";
                return trinfo;
            }

            //更新审核表
            trinfo = checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote);
            // If saving the reviewer's own decision fails, no check rows are deleted. The rank
            // comes from the first permission row; a non-numeric rank makes Convert.ToInt32 throw
            // after the decision has already been saved.
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            //删除>=本级别但是没有审核的信息
            trinfo = checkDAO.delCheck_notcheck(strIouid, Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["rank"].ToString()));
            return trinfo;
        }
        #endregion

        #region 确认审核内容 只有申请人编辑
        /// <summary>
        /// 确认审核内容 
        /// </summary>
        /// <param name="strIouid">采购申请编号</param>
        /// <param name="strState">状态</param>
        /// <param name="contract">是否有合同</param>
        /// <param name="bid">是否有协议</param>
        /// <param name="maintenance">是否有运维</param>
        /// <param name="installment">是否有分期</param>
        /// <param name="manager">管理人编号</param>
        /// <param name="funds">取价类型</param>
        /// <returns>transitinfo</returns>
        public transitinfo UpdateApplicationIouid(string strIouid, string strState, string contract, string bid,
                                                    string maintenance, string installment, string manager, string funds)
        {
            // The pay flag defaults to unpaid, and the caller's values are used as given except in
            // the self-purchase case.
            string payflag = "未付";
            // "申请人自行采购" (the applicant buys it themselves) overrides the caller's values. The
            // state becomes done; contract, maintenance and installments become no; the pay flag
            // becomes "other"; and funds become regular payment. The manager is still passed
            // through.
            if (bid == "申请人自行采购")
            {
                strState = "完成";
                contract = "否";
                maintenance = "否";
                installment = "否";
                payflag = "其它";
                funds = "常规支付";
            }
            trinfo = applicationDAO.updateapplication_iouid(strIouid, strState, contract, bid,
                                                    maintenance, installment, payflag, manager, funds);

            return trinfo;
        }
        #endregion

        #region 更新申请状态
        /// <summary>
        /// Changes only the state column, through the two-argument DAO overload.
        /// </summary>
        public transitinfo UpdateApplicationIouid(string strIouid, string strState)
        {
            trinfo = applicationDAO.updateapplication_iouid(strIouid, strState);
            return trinfo;
        }
        /// <summary>
        /// 更新申请状态 和支付的状态
        /// </summary>
        /// <param name="strIouid">申请单号</param>
        /// <param name="strState">状态</param>
        /// <param name="strPaystate">支付状态</param>
        /// <returns>transitinfo</returns>
        public transitinfo UpdateApplicationIouid(string strIouid, string strState, string strPaystate)
        {
            // Updates state and pay state together in one DAO call.
            trinfo = applicationDAO.updateapplication_iouid(strIouid, strState, strPaystate);
            return trinfo;
        }
        #endregion

        #region 更新 申请金额 并 提交  重写 废弃

        /// <summary>
        /// 更新 申请金额 并 提交 重写 废弃
        /// </summary>
        /// <param name="strIouid">采购申请编号</param>
        /// <param name="dCount">采购申请金额</param>
        /// <returns>transitinfo</returns>
        public transitinfo updateapplication(string strIouid, double dCount)
        {

            // Submit path: look up the application, mark it "已申请" (applied) with the amount, then
            // either approve it directly or create one check row per approver.
            dsinfo = applicationDAO.selectapplication_appiouid(strIouid);
            if (dsinfo.strException != null)
            {
                // The lookup error is copied onto the shared trinfo field rather than a new
                // object.
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                // The department on the first row decides which approvers apply.
                string Department = dsinfo.ds.Tables[0].Rows[0]["department"].ToString();
                //更新采购申请主表
                trinfo = applicationDAO.updateapplication(strIouid, "已申请", dCount);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                //查询审核角色
                dsinfo = cgPermissionDAO.selectPermission("申请", Department, dCount);
                // Approvers were requested for role "申请" with this department and amount. If that
                // lookup fails, the application stays marked as applied with no check rows.
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                //没有查询到审核角色 修改成审核通过
                if (dsinfo.ds.Tables[0].Rows.Count == 0)
                {
                    // No approver matches this department and amount, so the application goes
                    // straight to "审核通过" (approved) and no check rows are created.
                    trinfo = applicationDAO.updateapplication(strIouid, "审核通过", dCount);
                }
                else
                {
                    //循环产生审核
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // One pending approval row per approver with blank decision and note; a
                        // failed insert is returned at once.
                        trinfo = checkDAO.insCheck("申请", strIouid, dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[i]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[i]["rank"].ToString(), "", "");
                        if (trinfo.strException != null)
                        {
                            return trinfo;
                        }
                    }
                }
            }
            else
            {
                //没有此申请单
                trinfo = new transitinfo();
                // No row exists for the id, so a new transitinfo carries a "no such application"
                // message and nothing is updated.
                trinfo.strException = "没有此申请单。";
            }
            return trinfo;
        }
        #endregion

        #region 更新状态 并 申请金额
        /// <summary>
        /// 更新采购申请状态 并 申请金额
        /// </summary>
        /// <param name="appiouid">编号</param>
        /// <param name="strState">状态</param>
        /// <param name="dCount">申请金额</param>
        /// <returns>执行结果 transitinfo</returns>
        public transitinfo updateapplication(string appiouid, string strState, double dCount)
        {

            // Plain state-and-amount update; unlike the two-argument overload, it creates no check
            // rows.
            trinfo = applicationDAO.updateapplication(appiouid, strState, dCount);
            return trinfo;
        }
        #endregion

        #region 新增采购采购明细

        /// <summary>
        /// 新增采购申请明细 order by id desc
        /// </summary>
        /// <param name="appid">采购申请编号</param>
        /// <param name="project">需求列表</param>
        /// <param name="number">申请需求数量</param>
        /// <param name="price">预计采购单价</param>
        /// <param name="unit">预计采购单位</param>
        /// <param name="user">申请人</param>
        /// <returns>transitinfo</returns>
		public transitinfo insapplist(string appid,string project,double number,double price,string unit,string user)
		{
            // Line total is quantity times unit price rounded half away from zero to 2 decimals,
            // e.g. 1 × 2.125 = 2.13.
            double totalprice = Math.Round(number * price,2, MidpointRounding.AwayFromZero);
            // The stored total is the rounded value, while number and price are passed unrounded.
            trinfo = cg_applistDAO.insapplist(appid, project, number, price, unit, totalprice, user);
            return trinfo;
        }
        #endregion

        #region 查询采购明细
        /// <summary>
        /// 查询采购明细
        /// </summary>
        /// <param name="appid">申请单号</param>
        /// <returns>结果集</returns>
        public datasetinfo selectApplist(string appid)
        {
            dsinfo = cg_applistDAO.selectApplist(appid);
            return dsinfo;
        }
        #endregion

        #region 删除采购申请明细按id
        /// <summary>
        /// 删除采购申请明细按id
        /// </summary>
        /// <param name="strId">编号</param>
        /// <returns>transitinfo</returns>
        public transitinfo delapplist(string strId)
        {
            trinfo = cg_applistDAO.delapplist(strId);
            return trinfo;
        }
        #endregion

        /// <summary>
        /// Removes every detail line for an application number, whereas delapplist removes one line
        /// by its own id.
        /// </summary>
        public transitinfo delApplistIouid(string Iouid)
        {
            trinfo = cg_applistDAO.delApplistIouid(Iouid);
            return trinfo;
        }

        #region 更新 填报的明细
        /// <summary>
        /// 更新填报明细
        /// </summary>
        /// <param name="strId">编号</param>
        /// <param name="factproject">事实需求列表</param>
        /// <param name="factnumber">事实数量</param>
        /// <param name="factprice">事实单价(保留2位小数)</param>
        /// <param name="factunit">事实单位</param>
        /// <param name="state">状态</param>
        /// <returns>transitinfo</returns>
        public transitinfo updatefact(string strId, string factproject, double factnumber, double factprice, string factunit, string state)
        {
            // With AwayFromZero, 0.5 × 0.25 = 0.125 becomes 0.13; Math.Round's default to-even
            // rule would give 0.12.
            double factTotal = Math.Round(factnumber * factprice, 2, MidpointRounding.AwayFromZero);//四舍五入保留2位小数
            trinfo = cg_applistDAO.updatefact(strId, factproject, factnumber, factprice, factunit, factTotal, state);
            return trinfo;
        }
        #endregion


    }

}
