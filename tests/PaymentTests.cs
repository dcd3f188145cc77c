/*
 * Exercises the payment, quota and supplementary-check business classes against real tables. Each
 * test gets a fresh instance whose DbTest constructor reinstalls the tables first, so rows from
 * other tests never leak in. Tests insert rows through the BLL, read them back through the list
 * methods, and compare whole rows or sorted key columns. Most filter tests mix one matching row
 * with rows that each miss exactly one criterion, so the expected list shows which criteria the
 * query applies.
 */
using System;
using System.Data;
using System.Linq;
using CG.BLL;
using LS.Model;
using Xunit;

namespace CG.Tests
{
    public class PaymentTests : DbTest
    {
        readonly CG_Pay pay = new CG_Pay();
        readonly CGQuota quota = new CGQuota();
        readonly CgSupplementCheck sup = new CgSupplementCheck();
        /// <summary>
        /// A fixed plan date keeps the date filters deterministic.
        /// </summary>
        static readonly DateTime d = new DateTime(2025, 3, 10);

        /// <summary>
        /// Fails the test on any reported exception before reading the first result table.
        /// </summary>
        static DataRow[] Rows(datasetinfo info)
        {
            Assert.Null(info.strException);
            return info.ds.Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        /// <summary>
        /// Sorting makes the comparison independent of the query's row order.
        /// </summary>
        static string[] Col(datasetinfo info, string column)
        {
            return Rows(info).Select(r => (string)r[column]).OrderBy(s => s).ToArray();
        }

        /// <summary>
        /// Uses conid for both of the first two arguments, payment order 1 and scale 0.5, so a test
        /// only varies the fields its filters look at.
        /// </summary>
        void Plan(string conid, string dept, string funds, DateTime plan, string state, string manager, double money)
        {
            Assert.Null(pay.insPay(conid, conid, dept, funds, 1, plan, money, 0.5, state, manager, "王五").strException);
        }

        [Fact]
        public void Pay_PlannedAndPaidListedInPaymentOrder()
        {
            // Order 2 is inserted before order 1, so the listing must sort by payorder rather than
            // return rows in insertion order.
            Assert.Equal(1, pay.insPay("cg-2025-01", "服务器", "IT", "自筹", 2, d.AddMonths(2), 4000, 1.0, "计划", "m1", "王五").rowsnum);
            Assert.Equal(1, pay.insPay("cg-2025-01", "服务器", "IT", "自筹", 1, d, 6000, 0.6, d.AddDays(3), 5900, 0.59, "首付", "已付", "m1", "王五").rowsnum);
            Plan("cg-2025-02", "IT", "自筹", d, "计划", "m1", 700);
            DataRow[] rows = Rows(pay.selectPay("cg-2025-01"));
            Assert.Equal(new[] { 1, 2 }, rows.Select(r => (int)r["payorder"]));
            string[] cols = { "planpaydate", "planmoney", "paydate", "money", "cumulativescale", "paynote", "state" };
            Assert.Equal(new object[] { d, 6000.0, d.AddDays(3), 5900.0, 0.59, "首付", "已付" }, cols.Select(c => rows[0][c]));
            // The short insPay overload leaves paydate null, money and cumulativescale 0 and
            // paynote empty.
            Assert.Equal(new object[] { d.AddMonths(2), 4000.0, DBNull.Value, 0.0, 0.0, "", "计划" }, cols.Select(c => rows[1][c]));
            Assert.Equal(2, Rows(pay.select_Payid(rows[1]["id"].ToString())).Single()["payorder"]);
        }

        [Fact]
        public void Pay_UpdateRecordsPaymentAccountantAndState()
        {
            Plan("cg-2025-03", "IT", "自筹", d, "计划", "m1", 800);
            Plan("cg-2025-04", "IT", "自筹", d, "计划", "m1", 900);
            string id = Rows(pay.selectPay("cg-2025-03"))[0]["id"].ToString();
            string other = Rows(pay.selectPay("cg-2025-04"))[0]["id"].ToString();
            // The full update overload sets nine payment and accountant fields and leaves
            // planmoney at 800.
            Assert.Equal(1, pay.updatepay(id, "已付", d.AddDays(1), 790, 0.49, "转账", "a7", "赵六", d.AddDays(2), d.AddDays(4)).rowsnum);
            DataRow row = Rows(pay.select_Payid(id)).Single();
            Assert.Equal(new object[] { "已付", d.AddDays(1), 790.0, 0.49, "转账", "a7", "赵六", d.AddDays(2), d.AddDays(4), 800.0 },
                new[] { "state", "paydate", "money", "cumulativescale", "paynote", "accountantid", "accountantname", "accountantdate", "accountantdatelast", "planmoney" }.Select(c => row[c]));
            // The two-argument overload changes only the state of its own row.
            Assert.Equal(1, pay.updatepay(other, "退回").rowsnum);
            Assert.Equal("退回", Rows(pay.select_Payid(other)).Single()["state"]);
            Assert.Equal("已付", Rows(pay.select_Payid(id)).Single()["state"]);
            // A non-numeric id comes back as an exception rather than an empty table.
            Assert.NotNull(pay.select_Payid("x").strException);
        }

        [Fact]
        public void Pay_ListsFilterManagerStateDepartmentFundsAndPlanDate()
        {
            Plan("p1", "IT", "自筹", d, "待付", "m1", 11);
            Plan("p2", "IT", "财政", d.AddDays(-5), "待付", "m1", 12);
            Plan("p3", "HR", "自筹", d, "待付", "m2", 13);
            Plan("p4", "IT", "自筹", d.AddSeconds(1), "待付", "m1", 14);
            Plan("p5", "IT", "自筹", d, "已付", "m1", 15);
            Assert.Equal(new[] { "p1" }, Col(pay.selectPay("m1", "待付", d, "IT", "自筹"), "conid"));
            Assert.Equal(new[] { "p1", "p2" }, Col(pay.selectPay("m1", "待付", d, "", ""), "conid"));
            Assert.Equal(new[] { "p1", "p3" }, Col(pay.selectPay("待付", d, "", "自筹"), "conid"));
            Assert.Equal(new[] { "p3" }, Col(pay.selectPay("待付", d, "HR", "自筹"), "conid"));
            // The three-argument overload has no funds filter, so p2 with 财政 funds is listed too.
            Assert.Equal(new[] { "p1", "p2" }, Col(pay.selectPay("待付", d, "IT"), "conid"));
            Assert.Equal(new[] { "p5" }, Col(pay.selectPay("已付", d, "IT"), "conid"));
        }

        [Fact]
        public void Pay_RangeListIncludesStartExcludesEnd()
        {
            Plan("r1", "IT", "自筹", d, "待付", "m1", 21);
            Plan("r2", "IT", "自筹", d.AddDays(10), "待付", "m1", 22);
            Plan("r3", "IT", "自筹", d.AddDays(-1), "待付", "m1", 23);
            Plan("r4", "IT", "财政", d.AddDays(5), "待付", "m1", 24);
            Plan("r5", "HR", "自筹", d.AddDays(5), "待付", "m1", 25);
            Plan("r6", "IT", "自筹", d.AddDays(5), "计划", "m1", 26);
            Assert.Equal(new[] { "r1" }, Col(pay.selectPay("待付", d, d.AddDays(10), "IT", "自筹"), "conid"));
            Assert.Equal(new[] { "r1", "r4", "r5" }, Col(pay.selectPay("待付", d, d.AddDays(10), "", ""), "conid"));
        }

        [Fact]
        public void Pay_DeleteOneAndAllOfApplication()
        {
            Plan("x1", "IT", "自筹", d, "计划", "m1", 31);
            Plan("x1", "IT", "自筹", d, "计划", "m1", 32);
            Plan("x2", "IT", "自筹", d, "计划", "m1", 33);
            DataRow[] rows = Rows(pay.selectPay("x1"));
            // Both x1 rows have payorder 1; the test expects the 31 row to come back first, so 32
            // is what remains.
            Assert.Equal(1, pay.delPay(rows[0]["id"].ToString()).rowsnum);
            Assert.Equal(32.0, Rows(pay.selectPay("x1")).Single()["planmoney"]);
            Plan("x1", "IT", "自筹", d, "计划", "m1", 34);
            // Deleting by application removes both remaining x1 rows and reports 2, while x2 is
            // untouched.
            Assert.Equal(2, pay.delPayIouid("x1").rowsnum);
            Assert.Empty(Rows(pay.selectPay("x1")));
            Assert.Single(Rows(pay.selectPay("x2")));
        }

        [Fact]
        public void Quota_InsertKeepsRunningBalance()
        {
            Assert.Equal(0, quota.DBalance());
            Assert.Equal(1, quota.InsQuota("IT", 1000, "q1", "预算一", "w1", "年初", "a.pdf", "通过", "m1", "王五").rowsnum);
            Assert.Equal(1000, quota.DBalance());
            quota.InsQuota("HR", -350.5, "q2", "预算二", "w2", "采购", "", "通过", "m2", "李四");
            quota.InsQuota("IT", 200, "q3", "预算三", "w3", "", "", "待审", "m1", "王五");
            // The balance counts every row whatever its state: 1000 − 350.5 + 200 = 849.5,
            // including the 待审 row.
            Assert.Equal(849.5, quota.DBalance());
            DataRow row = Rows(quota.SelectQuota("q2", "通过")).Single();
            // Each row stores the balance after its own insert, 1000 − 350.5 = 649.5 for q2.
            Assert.Equal(new object[] { "HR", -350.5, 649.5, "预算二", "w2", "采购", "", "m2", "李四" },
                new[] { "department", "money", "balance", "appname", "payid", "note", "annex", "managerid", "manager" }.Select(c => row[c]));
            Assert.InRange((DateTime)row["quotadate"], DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void Quota_SelectByTypeStateDepartmentDatesAppAndPayId()
        {
            quota.InsQuota("IT", 500, "q4", "甲", "w4", "", "", "通过", "m1", "王五");
            quota.InsQuota("IT", -120, "q5", "乙", "w5", "", "", "通过", "m1", "王五");
            quota.InsQuota("HR", 300, "q6", "丙", "w5", "", "", "待审", "m2", "李四");
            // a is an hour ago and b an hour ahead, so all three rows fall inside [a, b] and none
            // after b.
            DateTime a = DateTime.Now.AddHours(-1), b = a.AddHours(2);
            // the DAO reads type '增加' as money > 0 and '减少' as money < 0; any other value means all
            Assert.Equal(new[] { "q4" }, Col(quota.SelectQuota("增加", "通过", "IT", a, b), "appid"));
            Assert.Equal(new[] { "q5" }, Col(quota.SelectQuota("减少", "通过", "", a, b), "appid"));
            Assert.Equal(new[] { "q4", "q5", "q6" }, Col(quota.SelectQuota("", "", "", a, b), "appid"));
            Assert.Equal(new[] { "q6" }, Col(quota.SelectQuota("", "待审", "", a, b), "appid"));
            Assert.Empty(Col(quota.SelectQuota("", "", "", b, b.AddHours(1)), "appid"));
            Assert.Equal(new[] { "q4" }, Col(quota.SelectQuota("q4", "通过"), "appid"));
            // The two-argument lookup also filters by state, so q6, stored as 待审, is not found
            // under 通过.
            Assert.Empty(Col(quota.SelectQuota("q6", "通过"), "appid"));
            // w5 is shared by q5 and q6; only q5 has state 通过.
            Assert.Equal(new[] { "q5" }, Col(quota.SelectQuotaPayId("w5", "通过"), "appid"));
        }

        [Fact]
        public void Quota_UpdateChangesStateAndNote()
        {
            quota.InsQuota("IT", 410, "q7", "丁", "w7", "初稿", "", "待审", "m1", "王五");
            quota.InsQuota("IT", 420, "q8", "戊", "w8", "初稿", "", "待审", "m1", "王五");
            string id = Rows(quota.SelectQuota("q7", "待审")).Single()["id"].ToString();
            Assert.Equal(1, quota.UpdateQuota(id, "驳回", "超额").rowsnum);
            DataRow row = Rows(quota.SelectQuotaId(id)).Single();
            // Only state and note change; balance stays 410, the value set when q7 was the first
            // insert.
            Assert.Equal(new object[] { "q7", "驳回", "超额", 410.0 }, new[] { row["appid"], row["state"], row["note"], row["balance"] });
            Assert.Equal("初稿", Rows(quota.SelectQuota("q8", "待审")).Single()["note"]);
        }

        [Fact]
        public void Supplement_InsertAndListByApplication()
        {
            Assert.Equal(1, sup.ins("cg-2025-04-01-0001", "c1", "钱七", "2", "同意", "可行").rowsnum);
            sup.ins("cg-2025-04-01-0001", "c2", "孙八", "1", "", "");
            sup.ins("cg-2025-04-01-0002", "c1", "钱七", "2", "不同意", "");
            DataRow[] rows = Rows(sup.selectList("cg-2025-04-01-0001"));
            // The list is compared unsorted, so rows for one application must come back in
            // insertion order.
            Assert.Equal(new[] { "c1", "c2" }, rows.Select(r => (string)r["checker"]));
            Assert.Equal(new object[] { "钱七", "2", "同意", "可行" }, new[] { rows[0]["checkername"], rows[0]["rank"], rows[0]["checkdecided"], rows[0]["checknote"] });
            Assert.InRange((DateTime)rows[0]["checkdate"], DateTime.Now.AddMinutes(-1), DateTime.Now);
        }

        [Fact]
        public void Supplement_ListByCheckerAndByCheckerRankYear()
        {
            sup.ins("s1", "c3", "周九", "2", "同意", "");
            sup.ins("s2", "c3", "周九", "1", "同意", "");
            sup.ins("s3", "c4", "吴十", "2", "同意", "");
            string year = DateTime.Now.Year.ToString();
            Assert.Equal(new[] { "s1", "s2" }, Col(sup.selectListChecker("c3"), "iouid"));
            // Rank and year both narrow the checker's list; year is matched against the check
            // date, which is the current year for rows just inserted.
            Assert.Equal(new[] { "s1" }, Col(sup.selectListChecker("c3", "2", year), "iouid"));
            Assert.Empty(Col(sup.selectListChecker("c3", "2", (DateTime.Now.Year - 1).ToString()), "iouid"));
        }

        [Fact]
        public void Supplement_DeleteByApplication()
        {
            sup.ins("s4", "c5", "郑一", "2", "同意", "");
            sup.ins("s4", "c6", "冯二", "1", "", "");
            sup.ins("s5", "c5", "郑一", "2", "", "");
            // The delete count covers both checkers of s4.
            Assert.Equal(2, sup.delIouid("s4").rowsnum);
            Assert.Empty(Rows(sup.selectList("s4")));
            Assert.Single(Rows(sup.selectList("s5")));
        }
    }
}
