/*
 * Adds or updates a bid agency record depending on whether an id is supplied, running a selectconn
 * check before either write, and passes deletes and name searches straight to cg_bidagentDAO.
 */
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Bidagent
    {
        public CG_Bidagent()
        {
        }
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        CG.DAL_SQL.cg_bidagentDAO bidagentDAO = new cg_bidagentDAO();

        #region 维护 代理公司
        /// <summary>
        /// 维护 代理公司
        /// </summary>
        /// <param name="strCompany">公司名称</param>
        /// <param name="strCompanyid">公司编号</param>
        /// <param name="strCorporate">法人</param>
        /// <param name="strContacts">联系人</param>
        /// <param name="strAddress">地址</param>
        /// <param name="strTel">电话</param>
        /// <param name="strEmail">邮件</param>
        /// <param name="strId">编号</param>
        /// <returns>transitinfo</returns>
        public transitinfo insBidagent(
            string strCompany,
            string strCompanyid,
            string strCorporate,
            string strContacts,
            string strAddress,
            string strTel,
            string strEmail,
            string strId)
        {
            // Only an exact empty string selects insert; a null id falls into the update branch
            // and is passed on as null.
            if (strId == "")
            {
                //检查
                trinfo = bidagentDAO.selectconn(strCompany, strCompanyid);
                // A non-null strException from the check blocks the insert, and its message is
                // returned as is.
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                trinfo = bidagentDAO.insBidagent(strCompany, strCompanyid, strCorporate, strContacts, strAddress, strTel, strEmail);
            }
            else
            {
                // The update check also receives the record id, and the same stop rule applies
                // before updateBidagent runs.
                trinfo = bidagentDAO.selectconn(strCompany, strCompanyid, strId);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                trinfo = bidagentDAO.updateBidagent(strCompany, strCompanyid, strCorporate, strContacts, strAddress, strTel, strEmail, strId);
            }
            return trinfo;
        }
        #endregion

        #region 删除 代理公司
        /// <summary>
        /// 删除 代理公司
        /// </summary>
        /// <param name="strId">编号</param>
        /// <returns>transitinfo</returns>
        public transitinfo delBidagent(string strId)
        {
            trinfo = bidagentDAO.delBidagent(strId);
            return trinfo;
        }
        #endregion

        #region 查询 代理公司表
        /// <summary>
        /// 查询 代理公司表
        /// </summary>
        /// <param name="stragentname">公司名</param> 
        public datasetinfo selectBidagent(string stragentname)
        {
            // The company name goes to the DAO exactly as given.
            dsinfo = bidagentDAO.selectBidagent(stragentname);
            return dsinfo;
        }
        #endregion

    }

}
