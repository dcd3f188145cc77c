/*
 * Tests for purchase applications: numbering, editing, line items, submission into approval, the
 * approval order among ranks, confirmation, queries and approval permissions. Each test creates
 * its own applications and approver permissions, then reads back through the business classes.
 * Submission looks up approvers by department, role and quota and creates one pending check row
 * each; decisions then go through updateAppcheck, and permitcheckstate tells whether a checker may
 * act yet. Helpers turn a result into rows, one column or first-row values, throwing on a database
 * error.
 */
using System;
using System.Data;
using System.Linq;
using CG.BLL;
using LS.Model;
using Xunit;

namespace CG.Tests
{
    public class ApplicationTests : DbTest
    {
        /// <summary>
        /// R is the application approval role and M a management role, both used as permission
        /// categories.
        /// </summary>
        const string R = "申请", M = "管理";
        readonly CG_Application app = new CG_Application();
        readonly CG_Check check = new CG_Check();
        readonly CG_Permissioncategories perm = new CG_Permissioncategories();
        /// <summary>
        /// Taken at run time because application numbers and year filters depend on today's date.
        /// </summary>
        readonly string year = DateTime.Now.Year.ToString();

        /// <summary>
        /// Throwing with the stored message makes a failed query report the database error text
        /// instead of a null reference.
        /// </summary>
        static DataRowCollection Rows(datasetinfo d) => d.strException == null ? d.ds.Tables[0].Rows : throw new Exception(d.strException);

        static string[] Col(datasetinfo d, string c) => Rows(d).Cast<DataRow>().Select(r => r[c].ToString()).ToArray();

        /// <summary>
        /// Reads only the first row, so callers must query something that returns at least one row.
        /// </summary>
        static string[] Vals(datasetinfo d, params string[] cols) => cols.Select(c => Rows(d)[0][c].ToString()).ToArray();

        static string[] Ids(datasetinfo d) => Col(d, "iouid");

        string[] App(string iouid, params string[] cols) => Vals(app.selectapplication_appiouid(iouid), cols);

        /// <summary>
        /// Returns the generated application number; title defaults to "t" and the staff name to
        /// "n".
        /// </summary>
        string New(string staff, string dept, string title = "t") => app.insapplication(staff, "n", dept, title, "").strTable;

        /// <summary>
        /// Registers an approver under role R; the id also serves as the staff name.
        /// </summary>
        void Approver(string id, string rank, string dept, int quota) =>
            Assert.Null(perm.insPermission(id, rank, R, dept, quota, id).strException);

        [Fact]
        public void Insert_NextNumberReadBack()
        {
            // Numbers take the form cg-yyyy-MM-dd-NNNN, with a four-digit counter per day.
            string today = "cg-" + DateTime.Now.ToString("yyyy-MM-dd");
            transitinfo first = app.insapplication("s11", "n11", "D1", "x11", "a.pdf");
            Assert.Equal(today + "-0001", first.strTable);
            Assert.Equal(today + "-0002", New("s12", "D1"));
            Assert.Equal(new[] { "s11", "n11", "D1", "x11", "a.pdf" }, App(first.strTable, "staffid", "staff", "department", "title", "attachment"));
            // A new application starts as 未提交.
            Assert.Equal("未提交", app.getState(first.strTable));
        }

        [Fact]
        public void EditAndDelete_OnlyThatApplication()
        {
            string a = New("s21", "D2"), b = New("s22", "D2");
            Approver("c21", "1", "D2", 0);
            // Submitting with an amount creates a pending check for approver c21 on both
            // applications.
            app.updateapplication(a, 50.0);
            app.updateapplication(b, 60.0);
            // This overload edits title and attachment of the application whose number is last.
            app.updateapplication("x21", "n.doc", a);
            Assert.Equal(new[] { "x21", "n.doc" }, App(a, "title", "attachment"));
            Assert.Equal(new[] { "t" }, App(b, "title"));
            // Deleting an application also removes its check rows, while the other application's
            // check stays.
            Assert.Null(app.delapplication(a).strException);
            Assert.Empty(Rows(app.selectapplication_appiouid(a)));
            Assert.Empty(Rows(check.selectCheck(a, R)));
            Assert.Single(Rows(check.selectCheck(b, R)));
        }

        [Fact]
        public void LineItems_RoundHalfAwayNewestFirstDelete()
        {
            string a = New("s31", "D1"), b = New("s32", "D1");
            // 1 × 2.125 is exact in binary, so rounding half away from zero gives 2.13, where
            // half-to-even would give 2.12.
            Assert.Null(app.insapplist(a, "paper", 1, 2.125, "u1", "s31").strException);
            app.insapplist(a, "pen", 3, 1.5, "u2", "s31");
            app.insapplist(b, "ink", 2, 4, "u3", "s32");
            // Items list newest first: pen, added second, comes before paper.
            Assert.Equal(new[] { "pen", "paper" }, Col(app.selectApplist(a), "project"));
            // Index 0 is the newest item, so this deletes pen.
            app.delapplist(Col(app.selectApplist(a), "id")[0]);
            Assert.Equal(new[] { "paper", "2.13", "s31" }, Vals(app.selectApplist(a), "project", "totalprice", "applicant"));
            // Fact values go to separate fact columns; facttotal 1 × 2.125 again rounds to 2.13.
            app.updatefact(Col(app.selectApplist(a), "id")[0], "paper2", 1, 2.125, "u4", "f1");
            Assert.Equal(new[] { "paper2", "1", "2.125", "u4", "2.13", "f1" },
                Vals(app.selectApplist(a), "factproject", "factnumber", "factprice", "factunit", "facttotal", "state"));
            // Deletes every item of a by application number; b's item remains.
            app.delApplistIouid(a);
            Assert.Empty(Rows(app.selectApplist(a)));
            Assert.Single(Rows(app.selectApplist(b)));
        }

        [Fact]
        public void Submit_PendingChecksWithinQuotaOrApproved()
        {
            string a = New("s41", "D4"), b = New("s42", "D5");
            // c41: quota = amount; excluded: c43 over quota, c44 other department, c45 other role
            Approver("c41", "2", "D4", 100);
            Approver("c42", "1", "D4", 0);
            Approver("c43", "3", "D4", 101);
            Approver("c44", "1", "D5", 61);
            perm.insPermission("c45", "1", "other", "D4", 0, "n");
            Assert.Null(app.updateapplication(a, 100.0).strException);
            Assert.Equal(new[] { "已申请", "100" }, App(a, "state", "total"));
            // Pending checks list the rank-1 approver before the rank-2 one.
            Assert.Equal(new[] { "c42", "c41" }, Col(check.selectCheck_iouid(a, R, ""), "checker"));
            app.updateapplication(b, 60.0);
            // For b the only department approver has quota 61 > 60, so nobody qualifies and the
            // application is approved at once with no check rows.
            Assert.Equal(new[] { "审核通过", "60" }, App(b, "state", "total"));
            Assert.Empty(Rows(check.selectCheck(b, R)));
            // An unknown number creates no checks: the table still holds only a's two rows.
            app.updateapplication("cg-none", 70.0);
            Assert.Equal(2, Count("select count(*) from cg_check"));
            new LS.DAL_SQL.ls_install().delTable("cg_check");
            // With the check table gone, submission reports an error.
            Assert.NotNull(app.updateapplication(New("s43", "D4"), 50.0).strException);
        }

        [Fact]
        public void Approval_LowerLevelFirst()
        {
            string a = New("s61", "D8");
            Approver("c62", "2", "D8", 0);
            Approver("c61", "1", "D8", 0);
            app.updateapplication(a, 10.0);
            // The rank-1 approver may not act until the rank-2 approver has decided.
            Assert.False(check.permitcheckstate(a, R, "c61", "D8"));
            Assert.True(check.permitcheckstate(a, R, "c62", "D8"));
            // The application is listed for c61 before c62 has decided.
            Assert.Equal(new[] { a }, Ids(app.selectapplication_apping("c61", "")));
            // The department argument must match the approver's department.
            Assert.Null(app.updateAppcheck(a, "c62", "ok", "memo", R, "D8").strException);
            // Once c62 has decided, c61 may act; c62's decision and note stay on its check row.
            Assert.True(check.permitcheckstate(a, R, "c61", "D8"));
            Assert.Equal(new[] { "ok", "memo" }, Vals(check.selectCheck(a, R, "c62"), "checkdecided", "checknote"));
            Assert.Equal(new[] { "c61" }, Col(check.selectCheck_iouid(a, R, ""), "checker"));
            // A decided approver no longer sees the application as pending.
            Assert.Empty(Rows(app.selectapplication_apping("c62", "")));
        }

        [Fact]
        public void Approval_TopDecisionDropsSameAndLowerPending()
        {
            string a = New("s71", "D9"), b = New("s72", "D9");
            Approver("c72", "2", "D9", 0);
            Approver("c71", "1", "D9", 0);
            Approver("c73", "1", "D9", 0);
            app.updateapplication(a, 10.0);
            app.updateapplication(b, 10.0);
            // selectCheck lists rank 2 first, while selectCheck_iouid lists rank 1 first; equal
            // ranks keep insertion order.
            Assert.Equal(new[] { "c72", "c71", "c73" }, Col(check.selectCheck(a, R), "checker"));
            Assert.Equal(new[] { "c71", "c73", "c72" }, Col(check.selectCheck_iouid(a, R), "checker"));
            // A staff id without a permission is never allowed to act.
            Assert.False(check.permitcheckstate(a, R, "c79", "D9"));
            // Wrong department is refused with an error.
            Assert.NotNull(app.updateAppcheck(a, "c72", "ok", "", R, "DX").strException);
            // A rank-1 decision made before rank 2 acts ends approval: pending checks of the same
            // rank and of the lower level are deleted.
            app.updateAppcheck(a, "c71", "no", "", R, "D9");
            // Only the deciding row, with "no", remains for a.
            Assert.Equal(new[] { "no" }, Col(check.selectCheck(a, R), "checkdecided"));
            // b is untouched and keeps all three pending checks.
            Assert.Equal(3, Rows(check.selectCheck(b, R)).Count);
        }

        [Fact]
        public void Confirm_SelfPurchaseClosesElseStores()
        {
            string a = New("s81", "D1"), b = New("s82", "D1");
            string[] cols = { "state", "contract", "bid", "maintenance", "installment", "pay", "manager", "funds" };
            // The bid value 申请人自行采购 means self-purchase.
            app.UpdateApplicationIouid(a, "S1", "是", "申请人自行采购", "是", "是", "m81", "F1");
            // Self-purchase closes the application as 完成 and overrides contract, maintenance and
            // installment to 否, pay to 其它 and funds to 常规支付.
            Assert.Equal(new[] { "完成", "否", "申请人自行采购", "否", "否", "其它", "m81", "常规支付" }, App(a, cols));
            app.UpdateApplicationIouid(b, "S1", "Y", "B1", "Y", "否", "m82", "F1");
            // Other bid values store the arguments as given, with pay set to 未付.
            Assert.Equal(new[] { "S1", "Y", "B1", "Y", "否", "未付", "m82", "F1" }, App(b, cols));
            // The one-argument overload changes only the state; pay keeps 未付.
            app.UpdateApplicationIouid(b, "S2");
            Assert.Equal(new[] { "S2", "未付" }, App(b, "state", "pay"));
            // The two-argument overload sets state and pay.
            app.UpdateApplicationIouid(b, "S3", "P1");
            Assert.Equal(new[] { "S3", "P1" }, App(b, "state", "pay"));
        }

        [Fact]
        public void Queries_Filter()
        {
            string a = New("s91", "DA", "pc notebook"), b = New("s92", "DB", "desk");
            // other is the following month, wrapping 12 to 1, so it never equals the current
            // month.
            string month = DateTime.Now.Month.ToString(), other = (DateTime.Now.Month % 12 + 1).ToString();
            Approver("c91", "1", "DA", 0);
            app.updateapplication(a, 9.0);
            app.UpdateApplicationIouid(a, "S1", "Y", "B1", "N", "N", "m91", "F9");
            app.UpdateApplicationIouid(b, "审核通过");
            Assert.Equal(new[] { a }, Ids(app.selectapplication_year("s91", year)));
            // Last year's filter finds nothing because a was created this year.
            Assert.Empty(Rows(app.selectapplication_year("s91", (DateTime.Now.Year - 1).ToString())));
            Assert.Equal(new[] { b }, Ids(app.selectapplicationMonth("s92")));
            Assert.Equal(new[] { a }, Ids(app.selectapplication_role("m91", "B1", "Y", "S1")));
            Assert.Equal(new[] { a }, Ids(app.selectapplication("m91", "S1")));
            Assert.Equal(new[] { b }, Ids(app.SelectApplicationDepart("DB", "审核通过")));
            Assert.Empty(Rows(app.SelectApplicationDepart("DA", "S1")));
            Assert.Equal(new[] { a }, Ids(app.selectapplication("S1", "Y", "B1")));
            // Month "0" means all months of the year, so both applications match.
            Assert.Equal(new[] { a, b }, Ids(app.selectapplication("", "", year, "0", "")));
            // The second argument matches part of the title: "note" is in "pc notebook" but not in
            // "desk".
            Assert.Equal(new[] { a }, Ids(app.selectapplication("", "note", year, month, "")));
            Assert.Empty(Rows(app.selectapplication("", "", year, other, "")));
            // A single argument lists applications that approver c91 has checks on.
            Assert.Equal(new[] { a }, Ids(app.selectapplication("c91")));
            Assert.Equal(new[] { a }, Ids(app.selectapplicationM("", "", "Y", "", "", "", "未付", year, month, "m91", "DA")));
            // With every filter empty, the other month alone excludes both applications.
            Assert.Empty(Rows(app.selectapplicationM("", "", "", "", "", "", "", year, other, "", "")));
        }

        [Fact]
        public void Permissions_DuplicatesListDelete()
        {
            perm.insPermission("p1", "2", R, "DC", 300, "n1");
            // The same staff, role, rank and department again is refused, even with a different
            // quota.
            Assert.Equal("重复设置", perm.insPermission("p1", "2", R, "DC", 999, "n1").strException);
            // A different rank for the same staff is accepted as a separate permission.
            perm.insPermission("p1", "1", R, "DC", 0, "n1");
            // The overload without rank and quota stores both as 0, as checked below.
            perm.insPermission("p1", M, "DC", "n1");
            Assert.Equal("重复设置", perm.insPermission("p1", M, "DC", "n1").strException);
            perm.insPermission("p2", M, "DD", "n2");
            Assert.Equal(new[] { "p2" }, Col(perm.selectPermission(M, "DD"), "staffid"));
            Assert.Equal(new[] { "n1", "2", "300" }, Vals(perm.selectPermission_staff("p1", R), "staff", "rank", "quota"));
            Assert.Equal(new[] { "0", "0" }, Vals(perm.selectPermission_staff("p1", M), "rank", "quota"));
            // Without a role filter all three permissions of p1 are returned.
            Assert.Equal(3, Rows(perm.selectPermission_staff("p1")).Count);
            Assert.Equal(3, Rows(perm.selectPermissionAllStaff("p1", "DC")).Count);
            // p1 has no permission in department DD.
            Assert.Empty(Rows(perm.selectPermissionAllStaff("p1", "DD")));
            perm.delPermission(Col(perm.selectPermission(M, "DD"), "id")[0]);
            // After p2's only permission is deleted, the role-only query lists p1 alone.
            Assert.Equal(new[] { "p1" }, Col(perm.selectPermission(M), "staffid"));
        }

        [Fact]
        public void Procurement_Stores()
        {
            Assert.Null(new CG_Procurement().insProcurement("cg-p1", "Y", "B1", "G1", "N", "P").strException);
            // Every field is checked in a single SQL count, so any field stored wrongly makes it
            // 0.
            Assert.Equal(1, Count("select count(*) from cg_procurement where iouid = 'cg-p1' and contract = 'Y' and bid = 'B1' and procurement = 'G1' and maintenance = 'N' and pay = 'P'"));
        }
    }
}
