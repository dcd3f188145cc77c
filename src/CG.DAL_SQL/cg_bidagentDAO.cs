/*
 * Manages cg_bidagent, the list of agent companies, each with a name and a company number. Two
 * selectconn overloads turn a duplicate count into an error message in strException. One serves
 * inserts; the other serves updates and skips the row being edited. insBidagent and updateBidagent
 * themselves do not check. Rows are listed by a contains-match on the name and deleted by id.
 */
using LS.Model;
using LS.DAL_SQL;
using Npgsql;

namespace CG.DAL_SQL
{
    /// <summary>
    /// 代理公司表 cg_bidagent
    /// </summary>
    public class cg_bidagentDAO
    {
        #region 查询重复
        /// <summary>
        /// 查询重复 公司名称或编号已存在时strException为提示
        /// </summary>
        public transitinfo selectconn(string company, string companyid)
        {
            // A clash on either field counts. A new agent whose name is unused but whose number
            // matches an existing row still gives a count of 1.
            transitinfo trinfo = ls_sqlhelper.ExecuteCount("select count(*) from cg_bidagent where company = @company or companyid = @companyid",
                new NpgsqlParameter("company", company), new NpgsqlParameter("companyid", companyid));
            // Setting strException makes a duplicate look like any other failure to callers that
            // test only that field; the count itself stays in rowscount.
            if (trinfo.rowscount > 0)
            {
                trinfo.strException = "公司名称或编号已存在";
            }
            return trinfo;
        }
        #endregion

        #region 查询重复 除本条
        /// <summary>
        /// 查询重复 除本条外公司名称或编号已存在时strException为提示
        /// </summary>
        public transitinfo selectconn(string company, string companyid, string id)
        {
            // Excluding the row's own id lets an update keep its current name and number. Editing
            // id 5 without changes counts 0, while taking id 7's name counts 1.
            transitinfo trinfo = ls_sqlhelper.ExecuteCount("select count(*) from cg_bidagent where (company = @company or companyid = @companyid) and id <> cast(@id as int)",
                new NpgsqlParameter("company", company), new NpgsqlParameter("companyid", companyid), new NpgsqlParameter("id", id));
            if (trinfo.rowscount > 0)
            {
                trinfo.strException = "公司名称或编号已存在";
            }
            return trinfo;
        }
        #endregion

        #region 添加代理公司
        /// <summary>
        /// 添加代理公司
        /// </summary>
        public transitinfo insBidagent(string company, string companyid, string corporate, string contacts, string address, string tel, string email)
        {
            // This insert does no duplicate check; that is the job of the two-argument selectconn.
            return ls_sqlhelper.ExecuteNonQuery("insert into cg_bidagent (company, companyid, corporate, contacts, address, tel, email) values (@company, @companyid, @corporate, @contacts, @address, @tel, @email)",
                new NpgsqlParameter("company", company), new NpgsqlParameter("companyid", companyid), new NpgsqlParameter("corporate", corporate),
                new NpgsqlParameter("contacts", contacts), new NpgsqlParameter("address", address), new NpgsqlParameter("tel", tel), new NpgsqlParameter("email", email));
        }
        #endregion

        #region 更新代理公司
        /// <summary>
        /// 更新代理公司 按id
        /// </summary>
        public transitinfo updateBidagent(string company, string companyid, string corporate, string contacts, string address, string tel, string email, string id)
        {
            // Rewrites every column of the row by id. This statement does not check for
            // duplicates; that is the three-argument selectconn's job.
            return ls_sqlhelper.ExecuteNonQuery("update cg_bidagent set company = @company, companyid = @companyid, corporate = @corporate, contacts = @contacts, address = @address, tel = @tel, email = @email where id = cast(@id as int)",
                new NpgsqlParameter("company", company), new NpgsqlParameter("companyid", companyid), new NpgsqlParameter("corporate", corporate),
                new NpgsqlParameter("contacts", contacts), new NpgsqlParameter("address", address), new NpgsqlParameter("tel", tel), new NpgsqlParameter("email", email),
                new NpgsqlParameter("id", id));
        }
        #endregion

        #region 删除代理公司
        /// <summary>
        /// 删除代理公司 按id
        /// </summary>
        public transitinfo delBidagent(string id)
        {
            // The id string is cast to int in the query before matching.
            return ls_sqlhelper.ExecuteNonQuery("delete from cg_bidagent where id = cast(@id as int)", new NpgsqlParameter("id", id));
        }
        #endregion

        #region 查询代理公司
        /// <summary>
        /// 查询代理公司 公司名称模糊查询
        /// </summary>
        public datasetinfo selectBidagent(string company)
        {
            // The name is wrapped in %, so '' lists every row with a non-null company, and % or _
            // in the input act as wildcards.
            return ls_sqlhelper.ExecuteDataset("select * from cg_bidagent where company like '%' || @company || '%' order by id", new NpgsqlParameter("company", company));
        }
        #endregion
    }
}
