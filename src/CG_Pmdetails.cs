/*
 * Passes acceptance detail rows straight through to cg_pmdetailsDAO for lookups and the insert,
 * and returns its result through the shared dsinfo or trinfo field.
 */
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Pmdetails
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        cg_pmdetailsDAO pmdetailsDAO = new cg_pmdetailsDAO();

        //提取验收单明细
        public datasetinfo selectPmdetails(string strIouid)
        {
            dsinfo = pmdetailsDAO.selectPmdetails(strIouid);
            return dsinfo;
        }

        //提取验收单明细
        public datasetinfo selectPmdetails_id(string strId)
        {
            // Looks up by strId rather than by the parent strIouid used above.
            dsinfo = pmdetailsDAO.selectPmdetails_id(strId);
            return dsinfo;
        }

        public transitinfo insPmdetails(string strConid, string strTitle, string strContents,
               string strAttachment, string strManagerid, string strManagername)
        {
            // The arguments reach the DAO in the order received, without checks.
            trinfo = pmdetailsDAO.insPmdetails(strConid, strTitle,
                        strContents,  strAttachment, strManagerid, strManagername);
            return trinfo;
        }
    }
}
