/*
 * Records a procurement entry by handing six strings to cg_procurementDAO and returning its
 * result.
 */
using LS.DAL_SQL;
using LS.Model;
using CG.DAL_SQL;

namespace CG.BLL
{
    /// <summary>
    /// CG_Procurement 的摘要描述
    /// </summary>
    public class CG_Procurement
    {
        /// <summary>
        /// insProcurement forwards to the DAO unchanged.
        /// </summary>
        datasetinfo dsinfo = new datasetinfo();
        /// <summary>
        /// insProcurement overwrites this field with the DAO's result and then returns it.
        /// </summary>
        transitinfo trinfo = new transitinfo();
        cg_procurementDAO procurementDAO = new cg_procurementDAO();

        public transitinfo insProcurement(string iouid,string contract,
                string bid, string procurement, string maintenance, string pay)
        {
            trinfo = procurementDAO.insProcurement(iouid, contract, bid, procurement, maintenance, pay);
            return trinfo;
        }
    }
}
