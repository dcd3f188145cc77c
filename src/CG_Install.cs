/*
 * Rebuilds the purchasing module's database tables during installation. Each per-table method asks
 * publicDAO.selectTable about one fixed table name, calls LS_installDAO.delTable when the reported
 * rowsnum is positive, and then runs the installDAO create method of the same name. createTable_CG
 * first inserts a manager rank, then runs all twenty-two per-table methods in a fixed order and
 * stops at the first result whose strException is non-null. Every method writes each step's result
 * into the shared trinfo field and returns that field, so callers read success or failure from
 * strException.
 */
using LS.Model;
using LS.DAL_SQL;
using CG.DAL_SQL;

namespace CG.BLL
{
    /// <summary>
    ///     CG_Install 的摘要描述 采购原始数据安装
    /// </summary>
    public class CG_Install
    {
        /// <summary>
        /// Supplies delTable, which every per-table method calls to remove an existing table before
        /// it is recreated.
        /// </summary>
        private ls_install LS_installDAO = new ls_install();
        /// <summary>
        /// Holds the create methods; each per-table method ends by calling the installDAO method
        /// with its own name.
        /// </summary>
        private cg_install installDAO = new cg_install();
        /// <summary>
        /// Shared result object that every call in this class overwrites, so a public method's
        /// return value and this field are the same reference afterwards. Two calls overlapping on
        /// one instance would overwrite each other's result.
        /// </summary>
        private transitinfo trinfo = new transitinfo();
        /// <summary>
        /// Supplies selectTable, the existence check that starts every per-table method.
        /// </summary>
        private ls_publicclass publicDAO = new ls_publicclass();

        /// <summary>
        /// 采购立项表
        /// </summary>
        public transitinfo createTable_Procurement()
        {
            //判断是否存在相同表
            string table = "cg_procurement";
            // The same name string drives both the lookup and the possible drop, so within one
            // method the two steps always refer to the same table.
            trinfo = publicDAO.selectTable(table);
            // A non-null strException means the lookup failed; returning here skips both the drop
            // and the create call.
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // Only a positive rowsnum triggers the drop. For example, a lookup reporting rowsnum 1
            // leads to delTable and then the create call, while rowsnum 0 goes straight to
            // createTable_Procurement.
            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                // If the drop fails, its result is returned at once and the create call is never
                // reached.
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            // When the earlier steps passed, this create call alone decides the method's result.
            trinfo = installDAO.createTable_Procurement();
            return trinfo;
        }

        /// <summary>
        ///     采购单位表
        /// </summary>
        public transitinfo createTable_Unit()
        {
            //判断是否存在相同表
            string table = "cg_unit";
            // Same lookup, optional drop and create as createTable_Procurement, applied to
            // cg_unit; the first failing step's result is what the caller sees.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Unit();
            return trinfo;
        }

        /// <summary>
        ///     财政支付年度表
        /// </summary>
        public transitinfo createTable_Years()
        {
            //判断是否存在相同表
            string table = "cg_years";
            // cg_years follows the same steps; a rowsnum of 0 from this lookup means no drop, and
            // only createTable_Years runs.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Years();
            return trinfo;
        }

        /// <summary>
        ///     采购申请表
        /// </summary>
        public transitinfo createTable_Application()
        {
            //判断是否存在相同表
            string table = "cg_application";
            // createTable_CG calls this method first among the tables, right after the manager
            // rank is inserted, so cg_application is rebuilt before cg_procurement.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Application();
            return trinfo;
        }

        /// <summary>
        ///     采购物品列表表
        /// </summary>
        public transitinfo createTable_Applist()
        {
            //判断是否存在相同表
            string table = "cg_applist";
            // cg_applist is handled with the same lookup, optional drop and create steps, and each
            // step's result replaces the previous one in trinfo.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Applist();
            return trinfo;
        }

        /// <summary>
        ///     采购申请表 采购代理商列表
        /// </summary>
        public transitinfo createTable_Bidagent()
        {
            //判断是否存在相同表
            string table = "cg_bidagent";
            // This is the lookup for cg_bidagent; an exception here returns before delTable is
            // reached.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Bidagent();
            return trinfo;
        }

        /// <summary>
        ///     采购招标表
        /// </summary>
        public transitinfo createTable_Bidlist()
        {
            //判断是否存在相同表
            string table = "cg_bidlist";
            // cg_bidlist uses the same steps, and the create call at the end runs whether or not a
            // drop happened.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Bidlist();
            return trinfo;
        }

        //采购系统配置表
        public transitinfo createTable_System()
        {
            //判断是否存在相同表
            string table = "cg_system";
            // cg_system is dropped and recreated whenever the lookup reports rows, so running the
            // install again replaces it.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_System();
            return trinfo;
        }

        //采购验收表
        public transitinfo createTable_Check()
        {
            //判断是否存在相同表
            string table = "cg_check";
            // For cg_check, the drop runs only when rowsnum is above zero; a zero or negative
            // count leads straight to the create call.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Check();
            return trinfo;
        }

        //采购合同表
        public transitinfo createTable_Contract()
        {
            //判断是否存在相同表
            string table = "cg_contract";
            // cg_contract follows the same three steps, and each step's result replaces the
            // previous one in trinfo.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Contract();
            return trinfo;
        }

        //采购维修表
        public transitinfo createTable_Maintenance()
        {
            //判断是否存在相同表
            string table = "cg_maintenance";
            // cg_maintenance uses the same sequence, and createTable_CG runs this method just
            // before createTable_Maintenancedetails.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Maintenance();
            return trinfo;
        }

        //采购维修单明细表
        public transitinfo createTable_Maintenancedetails()
        {
            //判断是否存在相同表
            string table = "cg_maintenancedetails";
            // cg_maintenancedetails is rebuilt in the same way, right after cg_maintenance in
            // createTable_CG's order.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Maintenancedetails();
            return trinfo;
        }

        //采购付款表
        public transitinfo createTable_Pay()
        {
            //判断是否存在相同表
            string table = "cg_pay";
            // cg_pay is looked up, dropped when the lookup reports rows, and then recreated.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Pay();
            return trinfo;
        }

        //采购直接购买指标表
        public transitinfo CreateTableQuota()
        {
            //判断是否存在相同表
            string table = "cg_quota";
            // This method and the next two use the CreateTable prefix for cg_quota, and their
            // installDAO calls carry the same names.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.CreateTableQuota();
            return trinfo;
        }

        /// <summary>
        /// 采购资金核查转拨表
        /// </summary>
        public transitinfo CreateTableFinanced()
        {
            //判断是否存在相同表
            string table = "cg_financed";
            // cg_financed follows the same check, drop and create steps.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.CreateTableFinanced();
            return trinfo;
        }

        //采购补查表
        public transitinfo CreateTableSupplementCheck()
        {
            //判断是否存在相同表
            string table = "cg_SupplementCheck";
            // The name here is the mixed-case cg_SupplementCheck, passed unchanged to both
            // selectTable and delTable.
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.CreateTableSupplementCheck();
            return trinfo;
        }

        /// <summary>
        /// Rebuilds cg_permissioncategories with the same lookup, optional drop and create steps.
        /// </summary>
        public transitinfo createTable_Permissioncategories()
        {
            //判断是否存在相同表
            string table = "cg_permissioncategories";
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Permissioncategories();
            return trinfo;
        }

        /// <summary>
        /// Rebuilds cg_pmcheck in the same way; createTable_CG runs it right after the permission
        /// table.
        /// </summary>
        public transitinfo createTable_Pmcheck()
        {
            //判断是否存在相同表
            string table = "cg_pmcheck";
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Pmcheck();
            return trinfo;
        }

        /// <summary>
        /// Rebuilds cg_pmdetails with the same three steps.
        /// </summary>
        public transitinfo createTable_Pmdetails()
        {
            //判断是否存在相同表
            string table = "cg_pmdetails";
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Pmdetails();
            return trinfo;
        }

        /// <summary>
        /// Rebuilds cg_pmlist with the same three steps.
        /// </summary>
        public transitinfo createTable_Pmlist()
        {
            //判断是否存在相同表
            string table = "cg_pmlist";
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_Pmlist();
            return trinfo;
        }

        /// <summary>
        /// Rebuilds the table named cg_t1 with the same three steps.
        /// </summary>
        public transitinfo createTable_cgT1()
        {
            //判断是否存在相同表
            string table = "cg_t1";
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_cgT1();
            return trinfo;
        }

        /// <summary>
        /// Rebuilds cg_t2; createTable_CG runs it last and returns its result without a further
        /// check.
        /// </summary>
        public transitinfo createTable_cgT2()
        {
            //判断是否存在相同表
            string table = "cg_t2";
            trinfo = publicDAO.selectTable(table);
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            if (trinfo.rowsnum > 0)
            {
                //删除已有表
                trinfo = LS_installDAO.delTable(table);
                if (trinfo.strException != null)
                {
                    return trinfo;
                }
            }

            trinfo = installDAO.createTable_cgT2();
            return trinfo;
        }

        /// <summary>
        /// 安装采购管理需要的所有表
        /// </summary>
        public transitinfo createTable_CG()
        {
            // This DAO is created locally on each call and is used only for the rank insert below.
            ls_managersDAO ls_managersDAO = new ls_managersDAO();
            // The rank 采购管理员 is inserted before any table work, so this insert runs on every call
            // to createTable_CG; if it fails, no table is touched.
            trinfo = ls_managersDAO.ins_managerrank("采购管理员");
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // Each remaining step calls one per-table method and checks strException. The first
            // failure returns at once, leaving the tables earlier in the list already rebuilt and
            // the later ones as they were.
            trinfo = createTable_Application();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Procurement();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Unit();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Years();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Applist();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Bidagent();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Bidlist();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_System();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Check();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Contract();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Maintenance();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Maintenancedetails();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pay();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableQuota();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableFinanced();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = CreateTableSupplementCheck();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Permissioncategories();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pmcheck();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pmdetails();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_Pmlist();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            trinfo = createTable_cgT1();
            if (trinfo.strException != null)
            {
                return trinfo;
            }

            // The last step's result is returned unchecked, so the caller's single strException
            // test also covers this table.
            trinfo = createTable_cgT2();
            return trinfo;
        }
    }
}
