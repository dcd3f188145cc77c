/*
 * Passes maintenance detail rows straight through to cg_maintenancedetailsDAO and returns its
 * result through the shared dsinfo or trinfo field.
 */
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Maintenancedetails
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        cg_maintenancedetailsDAO maintenancedetailsDAO = new cg_maintenancedetailsDAO();

        //提取维修单明细
        public datasetinfo selectMaintenancedetails(string strIouid)
        {
            // Looks up detail rows by the parent strIouid; the _id overload below looks them up by
            // strId instead.
            dsinfo = maintenancedetailsDAO.selectMaintenancedetails(strIouid);
            return dsinfo;
        }

        //提取维修单明细
        public datasetinfo selectMaintenancedetails_id(string strId)
        {
            dsinfo = maintenancedetailsDAO.selectMaintenancedetails_id(strId);
            return dsinfo;
        }

        public transitinfo insMaintenancedetails(string strConid, string strTitle, string strContents, 
               string strAttachment, string strManagerid, string strManagername)
        {
            // The arguments reach the DAO in the order received, with no checks made here.
            trinfo = maintenancedetailsDAO.insMaintenancedetails(strConid,strTitle,
                        strContents,  strAttachment, strManagerid, strManagername);
            return trinfo;
        }
    }
}
