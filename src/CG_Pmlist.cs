/*
 * Adds pm list entries and queries them, keeping the contract's state in step with each new entry.
 */
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    public class CG_Pmlist
    {
        datasetinfo dsinfo = new datasetinfo();
        transitinfo trinfo = new transitinfo();
        cg_pmlistDAO pmlistDAO = new cg_pmlistDAO();
        cg_pmdetailsDAO pmdetailsDAO = new cg_pmdetailsDAO();
        cg_contractDAO contractDAO = new cg_contractDAO();

        public transitinfo insPmlist(string strConid, string strConname,string strState,
                                    string strManagerid, string strManagername)
        {
            trinfo = pmlistDAO.insPmlist(strConid, strConname, strState, strManagerid, strManagername);
            if (trinfo.strException != null)
            {
                return trinfo;
            }
            // The contract takes the same strState as the new entry, and only after the insert
            // succeeded; an insert failure leaves the contract unchanged.
            trinfo = contractDAO.updatecontract(strConid, strState);
            return trinfo;
        }

        public datasetinfo selectPmlist(string strManager, string strState)
        {
            dsinfo = pmlistDAO.selectPmlist(strManager, strState);
            return dsinfo;
        }

        public datasetinfo selectPmlist_state(string strManager, string strState)
        {
            // This runs a separate DAO query from selectPmlist, with the same two filters.
            dsinfo = pmlistDAO.selectPmlist_state(strManager, strState);
            return dsinfo;
        }
    }
}
