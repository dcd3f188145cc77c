/*
 * Drives acceptance checks for a purchase. An acceptance application is created once per appiouid
 * with the contract price copied in, and it moves to 验收实施 when the check itself is recorded. A
 * check marked 合格 passes 验收合格 on to the application, contract and pm list records. The methods
 * share the dsinfo and trinfo fields, and each multi-step method returns at the first non-null
 * strException.
 */
using System;
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;
using LS.BLL;

namespace CG.BLL
{
    public class CG_Pmcheck
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        cg_pmcheckDAO pmcheckDAO = new cg_pmcheckDAO();
        cg_applicationDAO applicationDAO = new cg_applicationDAO();
        cg_contractDAO contractDAO = new cg_contractDAO();
        cg_pmlistDAO pmlistDAO = new cg_pmlistDAO();
        public transitinfo insPmcheckapp( string appiouid, string strConname,
                          string strManagerid, string strManagername, string strState)
        {
            //先判断验收申请是否已经存在
            dsinfo = pmcheckDAO.selectPmcheckapp_conid(appiouid);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // Any existing row for this appiouid blocks the insert, so each application gets at
            // most one acceptance application through this method.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                trinfo.strException = "验收申请已经存在，不能添加。";
                return trinfo;
            }
            double finalprice = 0;
            dsinfo = contractDAO.selectContract(appiouid);
            if (dsinfo.strException != null)
            {
                trinfo.strException = dsinfo.strException;
                return trinfo;
            }
            // With no contract row the price stays 0; otherwise the price column of the first row
            // is used.
            if (dsinfo.ds.Tables[0].Rows.Count > 0)
            {
                try
                {
                    finalprice = Convert.ToDouble(dsinfo.ds.Tables[0].Rows[0]["price"].ToString().Trim());
                }
                catch
                {
                    finalprice = 0;
                }
            }
            trinfo = pmcheckDAO.insPmcheckapp(appiouid, strConname, strManagerid, strManagername, strState, finalprice);
            return trinfo;
        }

        public datasetinfo selectPmcheckapp(string strCheckid)
        {
            dsinfo = pmcheckDAO.selectPmcheckapp(strCheckid);
            return dsinfo;
        }

        public transitinfo updatepmcheckapp(string strConname,string strContents,string strAttachment,
                string strState, string strManager, string strManagername, string strCheckappid)
        {
            trinfo = pmcheckDAO.updatepmcheckapp(strConname,strContents,strAttachment,strState,
                strManager,strManagername,strCheckappid);
            return trinfo;
        }
        public transitinfo insPmcheck(string strCheckappid, string strConid, string strConname,
                          string strManagerid, string strManagername)
        {

            // The application's state is set to 验收实施 before the check row exists, so if the insert
            // below fails, that state change remains.
            trinfo = pmcheckDAO.updatepmcheckapp(strCheckappid, "验收实施");
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            trinfo = pmcheckDAO.insPmcheck(strCheckappid, strConid, strConname,
                 strManagerid,  strManagername);
            return trinfo;
        }

        public datasetinfo selectpmcheck_iouid(string iouid)
        {
            dsinfo = pmcheckDAO.selectpmcheck_iouid(iouid);
            return dsinfo;
        }

        public transitinfo updatepmcheck(string strAttachment, string strState,
                DateTime dtCheckdate, string strId,string strConid,double finalprice)
        {
            trinfo = pmcheckDAO.updatepmcheck(strAttachment, strState, dtCheckdate, strId, finalprice);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // Only the exact state 合格 cascades. The application, the contract and the pm list
            // entry are each set to 验收合格 in that order, and a failure stops the chain with the
            // earlier updates already applied.
            if (strState == "合格")
            {              
                trinfo = applicationDAO.updateapplication_iouid(strConid, "验收合格");
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                trinfo = contractDAO.updatecontract(strConid, "验收合格");
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
                trinfo = pmlistDAO.updatecontract(strConid, "验收合格");
            }
             return trinfo;        
        }

        public transitinfo updatepmcheckBL(string strAttachment, string strState,
        DateTime dtCheckdate, string strId, string strConid,double finalprice)
        {
            // Performs the same check update as updatepmcheck but with no cascade, whatever
            // strState is.
            trinfo = pmcheckDAO.updatepmcheck(strAttachment, strState, dtCheckdate, strId,finalprice);
            return trinfo;
        }

        public datasetinfo selectpmcheck(string strState)
        {
            dsinfo = pmcheckDAO.selectpmcheck(strState);
            return dsinfo;
        }

        public datasetinfo selectpmcheck(string strState,string strManagerid)
        {
            dsinfo = pmcheckDAO.selectpmcheck(strState,strManagerid);
            return dsinfo;
        }

        public transitinfo delPmcheckIouid(string Iouid)
        {
            // Removes checks by Iouid.
            trinfo = pmcheckDAO.delPmcheckIouid(Iouid);
            return trinfo;
        }
    }
}
