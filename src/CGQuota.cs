/*
 * Passes purchase budget requests, status changes and lookups straight through to CgQuotaDAO. It
 * also works out the current budget balance from the row that selectLastRow returns for the
 * cg_quota table. Each call stores the DAO result in a shared field before returning it, so a
 * later call on the same instance overwrites the object an earlier call returned.
 */
using System;
using LS.Model;
using CG.DAL_SQL;
using LS.DAL_SQL;

namespace CG.BLL
{
    public class CGQuota
    {
        /// <summary>
        /// Result holders reused by every method on this instance: each query replaces dsinfo and
        /// each write replaces trinfo with the object the DAO hands back.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();

        CG.DAL_SQL.CgQuotaDAO CgQuotaDAO = new CG.DAL_SQL.CgQuotaDAO();
        LS.DAL_SQL.ls_publicclass LsPublicClassDAO=new LS.DAL_SQL.ls_publicclass();

        #region 申请增加采购预算
        /// <summary>
        /// 申请增加采购预算
        /// </summary>
        /// <param name="department">申请部门</param>
        /// <param name="money">金额</param>
        /// <param name="appid">申请单号</param>
        /// <param name="appname">申请标题</param>
        /// <param name="payid">物色号</param>
        /// <param name="note">备注</param>
        /// <param name="annex">附件</param>
        /// <param name="state">状态</param>
        /// <param name="managerid">管理人编号</param>
        /// <param name="manager">管理人</param>
        /// <returns></returns>
        public transitinfo InsQuota(string department, double money, string appid, string appname,
        string payid, string note, string annex,
        string state, string managerid, string manager)
        {
            // Arguments reach the DAO in the same order with no checks here, so any validation or
            // failure report comes back only in the returned transitinfo.
            trinfo = CgQuotaDAO.InsQuota(department, money, appid, appname, payid, note, annex, state, managerid, manager);
            return trinfo;
        }
        #endregion

        #region 查询预算所有
        /// <summary>
        /// 查询预算所有 按 申请单号查询
        /// </summary>
        /// <returns>结果集</returns>
        public datasetinfo SelectQuota(string strType, string QuotaState, string strDepartment, DateTime date1, DateTime date2)
        {
            dsinfo = CgQuotaDAO.SelectQuota(strType, QuotaState, strDepartment, date1, date2);
            return dsinfo;
        }
        /// <summary>
        /// 查询预算所有 按 申请单号查询
        /// </summary>
        /// <returns>结果集</returns>
        public datasetinfo SelectQuota(string Appid, string state)
        {
            dsinfo = CgQuotaDAO.SelectQuota(Appid, state);
            return dsinfo;
        }
        /// <summary>
        /// 查询预算所有 按 物色号查询
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        public datasetinfo SelectQuotaPayId(string PayId, string state)
        {
            dsinfo = CgQuotaDAO.SelectQuotaPayId(PayId, state);
            return dsinfo;
        }
        #endregion

        public datasetinfo SelectQuotaId(string QuotaId)
        {
            dsinfo = CgQuotaDAO.SelectQuotaId(QuotaId);
            return dsinfo;
        }

        #region 获取最新的一条预算余额
        /// <summary>
        /// 获取最新的一条预算余额
        /// </summary>
        /// <returns>预算余额</returns>
        public double DBalance()
        {
            double money = 0;
            // The table name is a fixed literal, so the balance is always taken from cg_quota.
            dsinfo = LsPublicClassDAO.selectLastRow("cg_quota");
            // A lookup error is not passed on to the caller; it simply yields a balance of 0.
            if (dsinfo.strException == null)
            {
                if (dsinfo.ds.Tables[0].Rows.Count > 0)
                {
                    try
                    {
                        money = Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["balance"].ToString());
                    }
                    catch
                    {
                        // A lookup error, an empty result and an unparsable balance all return 0,
                        // so the caller cannot tell any of them apart from a real zero balance.
                        money = 0;
                    }
                }
            }
            return money;
        }
        #endregion

        #region 更新预算状态
        /// <summary>
        /// 更新预算状态
        /// </summary>
        /// <param name="StrId">ID</param>
        /// <param name="StrState">状态</param>
        /// <param name="note">备注</param>
        /// <returns></returns>
        public transitinfo UpdateQuota(string StrId, string StrState,string note)
        {
            // The note goes to the DAO alongside the new state, unchanged.
            trinfo = CgQuotaDAO.UpdateQuota(StrId, StrState,note);
            return trinfo;
        }
        #endregion
    }

}
