/*
 * Handles purchase contracts: lookups by id, manager, checker or year window; creating a pending
 * contract; submitting it for review; recording review decisions; and moving a signed contract
 * into project implementation. Submitting with state 待审核 first creates one check row per
 * department approver, then updates the contract. A review decision is saved only when the
 * reviewer has a permission row. The contract's state then follows the decision and the remaining
 * check rows. Signing with state 完成 is stored as 项目实施 and adds a project row through cg_pmlistDAO.
 */
using System;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Contract
    {
        /// <summary>
        /// Shared result holders; several error paths set strException on this trinfo instead of
        /// creating a new one.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        CG.DAL_SQL.cg_contractDAO contractDAO = new CG.DAL_SQL.cg_contractDAO();
        CG.DAL_SQL.cg_checkDAO checkDAO = new CG.DAL_SQL.cg_checkDAO();
        CG.DAL_SQL.cgPermissionDAO cgPermissionDAO = new CG.DAL_SQL.cgPermissionDAO();
        CG.DAL_SQL.cg_pmlistDAO pmlistDAO = new CG.DAL_SQL.cg_pmlistDAO();

        #region 查询 查合同
        /// <summary>
        /// 查询 查合同
        /// </summary>
        /// <param name="strConid">合同编号</param> 
        public datasetinfo selectContract(string strConid)
        {
            dsinfo = contractDAO.selectContract(strConid);
            return dsinfo;
        }

        /// <summary>
        /// 查询 某个管理人的 查合同 
        /// </summary>
        /// <param name="strContractName">合同标题</param>
        /// <param name="strCom">公司</param>
        /// <param name="Years">年份</param>
        /// <param name="checker">检查人</param>
        /// <returns>结果集</returns>
        public datasetinfo selectContract_checker(string strContractName, string strCom, string Years, string checker)
        {
            DateTime dtStart = Convert.ToDateTime(Years + "-01-01");
            // 1 December of Years plus one month is 1 January of the next year, so this is the
            // same window as AddYears(1).
            DateTime dtEnd = Convert.ToDateTime(Years + "-12-01").AddMonths(1);
            dsinfo = contractDAO.selectContract(strContractName, strCom, dtStart, dtEnd, checker);
            return dsinfo;
        }
        /// <summary>
        /// 查询所有合同 按条件
        /// </summary>
        /// <param name="strContractName">合同名称 模糊查询</param>
        /// <param name="strCom">客户名</param>
        /// <param name="Years">年份</param>
        /// <param name="checker">审核人</param>
        /// <returns>结果集</returns>
        public datasetinfo selectContract_check(string strContractName, string strCom, string Years, string checker)
        {
            DateTime dtStart = Convert.ToDateTime("1900-1-1");
            DateTime dtEnd = Convert.ToDateTime("9999-12-31");
            // "所有" (all) keeps the widest range; any other value must be a year string, or the
            // conversion throws.
            if (Years != "所有")
            {
                dtStart = Convert.ToDateTime(Years + "-01-01");
                dtEnd = dtStart.AddYears(1);
            }
            dsinfo = contractDAO.selectContract_check(strContractName, strCom, dtStart, dtEnd, checker);
            return dsinfo;
        }
        /// <summary>
        /// 查询10个月内我检查的所有合同
        /// </summary>
        /// <param name="checker">审核人</param>
        /// <returns>结果集</returns>
        public datasetinfo selectContractCheck(string checker)
        {
            // Covers the ten months ending now, with empty name and company filters.
            DateTime dtEnd = DateTime.Now;
            DateTime dtStart = dtEnd.AddMonths(-10);
            dsinfo = contractDAO.selectContract_check("", "", dtStart, dtEnd, checker);
            return dsinfo;
        }
        /// <summary>
        /// 查询所有合同 按条件
        /// </summary>
        /// <param name="strContractName">合同名称 模糊查询</param>
        /// <param name="strCom">客户名</param>
        /// <param name="Years">年份</param>
        /// <param name="managerid">经理编号</param>
        /// <param name="department">是否进入管理人界面</param>
        /// <returns>结果集</returns>
        public datasetinfo selectContractM(string strContractName, string strCom, string Years, string managerid, string department)
        {
            DateTime dtStart = Convert.ToDateTime("1900-1-1");
            DateTime dtEnd = Convert.ToDateTime("9999-12-31");
            // Same rule as selectContract_check: "所有" means no year limit.
            if (Years != "所有")
            {
                dtStart = Convert.ToDateTime(Years + "-01-01");
                dtEnd = dtStart.AddYears(1);
            }
            dsinfo = contractDAO.selectContractM(strContractName, strCom, dtStart, dtEnd, managerid, department);
            return dsinfo;
        }

        #endregion

        #region 增加主表
        /// <summary>
        /// 添加待定购销合同的申请
        /// </summary>
        /// <param name="strAppId">申请单号</param>
        /// <param name="strConname">购销合同标题</param>
        /// <param name="dPrice">购销合同金额</param>
        /// <param name="strCompany">客户名称</param>
        /// <param name="strManagerid">目前审核人</param>
        /// <param name="strManagername">目前审核人姓名</param>
        /// <param name="strState">合同 状态</param>
        /// <param name="department"></param>
        /// <returns></returns>

		public transitinfo insContract(string strAppId,string strConname,double dPrice,string strCompany,
                                        string strManagerid,string strManagername,string strState,string department)
		{
            // Creates the pending contract with the values given; the DAO result is returned as
            // is.
            trinfo = contractDAO.insContract(strAppId, strConname, dPrice, strCompany, strManagerid, strManagername, strState, department);
            return trinfo;
        }
        #endregion

        #region 更新待审核的合同 所有
        /// <summary>
        /// 更新待审核的合同 所有
        /// </summary>
        /// <param name="strConname"></param>
        /// <param name="strCompany"></param>
        /// <param name="strAddress"></param>
        /// <param name="strTel"></param>
        /// <param name="strEmail"></param>
        /// <param name="strBusinesslicense"></param>
        /// <param name="strAttachment"></param>
        /// <param name="checkstate"></param>
        /// <param name="dPrice"></param>
        /// <param name="strManager"></param>
        /// <param name="strManagername"></param>
        /// <param name="strState"></param>
        /// <param name="strConid"></param>
        /// <param name="strDepartment"></param>
        /// <returns></returns>
        public transitinfo updateContract(string strConname, string strCompany, string strAddress,
                                                    string strTel, string strEmail, string strBusinesslicense,
                                                    string strAttachment, string checkstate, double dPrice, string strManager,
                                                    string strManagername, string strState, string strConid, string strDepartment)
        {
            // Only "待审核" (pending review) sets up check rows; any other state goes straight to the
            // contract update.
            if (strState == "待审核")
            {
                //查询角色
                dsinfo = cgPermissionDAO.selectPermission("合同", strDepartment);
                // Approvers were looked up by role "合同" and department only, with no amount,
                // unlike the application submit path.
                if (dsinfo.strException != null)
                {
                    trinfo.strException = dsinfo.strException;
                    return trinfo;
                }
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    //循环产生审核
                    for (int i = 0; i < dsinfo.ds.Tables[0].Rows.Count; i++)
                    {
                        // Approval rows are written before the contract update; if that update
                        // fails, they remain. A failed insert stops before the contract goes to review.
                        trinfo = checkDAO.insCheck("合同", strConid, dsinfo.ds.Tables[0].Rows[i]["staffid"].ToString(), dsinfo.ds.Tables[0].Rows[i]["staff"].ToString(), dsinfo.ds.Tables[0].Rows[i]["rank"].ToString(), "", "");
                        if (trinfo.strException != null)
                        {
                            return trinfo;
                        }
                    }
                }
                else
                {
                    // With no approver, the message "no reviewers at present, cannot submit" is
                    // returned and the contract is not updated.
                    trinfo.strException = "目前无审核人员，不能提交。";
                    return trinfo;
                }
            }
            // Runs for any state other than pending review, or after all check rows were inserted.
            trinfo = contractDAO.updateContract(strConname, strCompany, strAddress,
                                                    strTel, strEmail, strBusinesslicense,
                                                    strAttachment, checkstate, dPrice, strManager,
                                                    strManagername, strState, strConid);
            return trinfo;
        }
        #endregion

        #region  更新合同
        /// <summary>
        /// 更新合同  不含主键
        /// </summary>
        /// <param name="strConotherid">编号</param>
        /// <param name="strConsigner">签约人</param>
        /// <param name="strCorporate">法人</param>
        /// <param name="strDepositbank">客户开户行</param>
        /// <param name="strBankaccount">客户账号</param>
        /// <param name="strSignname">客户签约人名称</param>
        /// <param name="dtSigndate">签约时间</param>
        /// <param name="dtEnddate">签约结束时间</param>
        /// <param name="strManager">管理人编号</param>
        /// <param name="strManagername">管理人姓名</param>
        /// <param name="strState">状态</param>
        /// <param name="strConid">合同编号</param>
        /// <param name="strTitle">标题</param>
        /// <returns></returns>
		public transitinfo updateContract(string strConotherid, string strCorporate,
                string strConsigner, string strDepositbank, string strBankaccount, string strSignname, 
                DateTime dtSigndate, DateTime dtEnddate, string strManager,
                string strManagername, string strState, string strConid, string strTitle)
        {
            if (strState == "完成")
            {
                // "完成" (done) is stored as "项目实施" (project implementation) so that a project row
                // is created below. A caller passing "项目实施" directly also gets one.
                strState = "项目实施";
            }
            trinfo = contractDAO.updateContract(strConotherid, strCorporate, strConsigner, 
                strDepositbank, strBankaccount, strSignname, 
                dtSigndate, dtEnddate, strManager, strManagername, strState, strConid);
            // If the contract update fails, no project row is created.
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            //插入项目表
            if (strState == "项目实施")
            {
                // The project row is keyed by the contract id and carries the title, state and
                // manager.
                trinfo = pmlistDAO.insPmlist(strConid, strTitle, strState, strManager, strManagername);
            }
            return trinfo;
        }
        #endregion

        #region 查询 转到项目实施执行查询
        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="staffid">申请人</param>
        /// <param name="strState">条件</param> 
        public datasetinfo selectContractlist(string staffid, string strState)
        {
            dsinfo = contractDAO.selectContractlist(staffid, strState);
            return dsinfo;
        }
        #endregion

        /// <summary>
        /// 执行查询 查询 某管理人的合同
        /// </summary>
        /// <param name="staffid">管理人编号</param>
        public datasetinfo selectContractlist(string staffid)
        {
            dsinfo = contractDAO.selectContractlist(staffid);
            return dsinfo;
        }
        #region 查询 待审核的合同
        /// <summary>
        /// 查询 待审核的合同
        /// </summary>
        /// <param name="staffid">处理人编号</param>
        /// <param name="checkdecided">审核状态</param>
        /// <returns>结果集</returns>
        public datasetinfo selectcontract(string staffid, string checkdecided)
        {
            dsinfo = contractDAO.selectcontract(staffid, checkdecided);
            return dsinfo;
        }
        #endregion

        #region 更新审核结果
        /// <summary> 更新审核
        /// 
        /// </summary>
        /// <param name="strIouid">采购申请编号</param>
        /// <param name="strChecker">审核人编号</param>
        /// <param name="strCheckdecided">审核结果</param>
        /// <param name="strChecknote">备注</param>
        /// <param name="strRole">申请角色</param>
        /// <param name="strDepartment">部门</param>
        /// <returns>transitinfo</returns>
        public transitinfo updatecheck(string strIouid, string strChecker, string strCheckdecided, string strChecknote,string strRole,string strDepartment)
        {
            //查询角色信息 角色按照部门存放 按照角色和部门查询。没有审核权限时不保存审核结果
            dsinfo = cgPermissionDAO.selectPermission_staff(strChecker, strRole, strDepartment);
            // Same permission gate as the application review: without a permission row, nothing is
            // saved.
            if (dsinfo.strException != null || dsinfo.ds.Tables[0].Rows.Count == 0)
            {
                trinfo = new transitinfo();
                trinfo.strException = dsinfo.strException ?? "没有审核权限。";
                return trinfo;
            }

            //更新审核表
            trinfo = checkDAO.updateCheck(strIouid, strChecker, strCheckdecided, strChecknote);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            //删除>=本级别但是没有审核的信息
            trinfo = checkDAO.delCheck_notcheck(strIouid, Convert.ToInt32(dsinfo.ds.Tables[0].Rows[0]["rank"].ToString()));          
            // A failed cleanup stops before the contract state is touched.
            if (trinfo.strException != null)
			{
                return trinfo;
            }

            //如果审核不通过 删除审核表 更新采购合同表
            if (strCheckdecided == "审核未通过")
            {
                // "审核未通过" (rejected) writes that decision to the contract. The single-argument
                // delete below then clears every remaining unchecked row for this id, at any rank.
                trinfo = contractDAO.updatecontract(strIouid, strCheckdecided);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                trinfo = checkDAO.delCheck_notcheck(strIouid);
                return trinfo;
            }
            //审核通过并且 结束 只迁移采购合同表
            dsinfo = checkDAO.selectCheck_iouid(strIouid, "合同");
            // The check rows for role "合同" are read again after the deletions above, and the error
            // is copied onto the shared trinfo.
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            //再重新查询 如果结束审核则迁移
            if (dsinfo.ds.Tables[0].Rows[0]["checker"].ToString().Trim() == strChecker)
            {
                // If the first returned row belongs to this checker (the stored value is trimmed,
                // strChecker is not), the contract takes the decision itself. Otherwise it is set
                // to "审核中" (in review).
                trinfo = contractDAO.updatecontract(strIouid, strCheckdecided);
            }
            else
            {
                trinfo = contractDAO.updatecontract(strIouid, "审核中");
            }
            return trinfo;
        }
        #endregion
        /// <summary>
        /// 删除合同 填入的信息
        /// </summary>
        /// <param name="Iouid"></param>
        /// <returns></returns>
		public transitinfo delContractIouid(string Iouid)
		{
            // Removes the contract data entered for this application number.
            trinfo = contractDAO.delContractIouid(Iouid);
            return trinfo;
		}


        #region 更新 合同主表
        /// <summary>
        /// 更新 合同主表 合同流程结束
        /// </summary>
        /// <param name="strIouid">合同申请编号</param>
        /// <param name="strState">合同状态</param>
        /// <returns>transitinfo</returns>
        public transitinfo updatecontract(string strIouid, string strState)
        {
            // Writes only the state for the given contract application id.
            trinfo = contractDAO.updatecontract(strIouid, strState);
            return trinfo;
        }
        #endregion
    }

}
