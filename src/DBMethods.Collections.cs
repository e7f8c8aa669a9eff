/*
 * Builds loan-summary and collection view models for the controllers from SQL Server results, as
 * part of the DBMethods partial class. Reads go through the shared db helper: SelectDb_SP runs a
 * stored procedure and SelectDb runs inline SQL text, and each caller uses only the first table of
 * the returned set. LoanSummaryRecompute passes each summary row, together with a loan amount and
 * loan type from the caller, to GetMultipleStrings and copies the computed figures into its
 * result. The collection methods map rows to CollectionVM, AreaDetailsVM or CollectionPrintedVM.
 * CollectionGroupby first calls Collection_PrintedResult and then rolls its per-member lines up
 * into one total per area sheet, while most other values stay strings, with SQL NULL becoming ""
 * through ToString.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Text.Json;
using static ObsaVel.Controllers.CollectionController;
using static ObsaVel.Controllers.LoanSummaryController;
using System.Reflection.Metadata;
using Newtonsoft.Json;
using ObsaVel.Controllers;
using static Microsoft.EntityFrameworkCore.DbLoggerCategory;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        //=========================================================LoanSummary Recompute===================================================================

        public List<LoanSummaryVM> LoanSummaryRecompute(string NAID, string loanamount, string loantype)
        {
            // Loads the summary rows for one application through sp_LoanSummary, passing NAID as
            // @ApplicationID, and returns one LoanSummaryVM per row, so an empty result gives an
            // empty list. The loanamount and loantype arguments replace the stored values only in
            // the GetMultipleStrings call, so the output shows recomputed figures next to the
            // values the row already holds.
            List<LoanSummaryVM> item = new List<LoanSummaryVM>();
            IDataParameter[] param = { new SqlParameter("@ApplicationID", NAID) };
            // Only the first result set of the procedure is read; any further tables it returns
            // are ignored.
            var dt = db.SelectDb_SP("sp_LoanSummary", param).Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                string CI_ApprovalDate, DeclineDate, App_ApprovalDate_1, App_ApprovalDate_2, App_NotedDate, CreatedDate, SubmittedDate, ReleasingDate;
                // A NULL column gives "" from ToString, so parsing is skipped. Any other value
                // goes through Convert.ToDateTime, which parses with the current culture and
                // throws on text it can't read, so one unreadable date stops the whole method.
                // Only the date part is kept, as yyyy-MM-dd.
                if (row["CI_ApprovalDate"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["CI_ApprovalDate"].ToString()); CI_ApprovalDate = datetem.ToString("yyyy-MM-dd"); } else CI_ApprovalDate = "";
                if (row["DeclineDate"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["DeclineDate"].ToString()); DeclineDate = datetem.ToString("yyyy-MM-dd"); } else DeclineDate = "";
                if (row["App_ApprovalDate_1"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["App_ApprovalDate_1"].ToString()); App_ApprovalDate_1 = datetem.ToString("yyyy-MM-dd"); } else App_ApprovalDate_1 = "";
                if (row["App_ApprovalDate_2"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["App_ApprovalDate_2"].ToString()); App_ApprovalDate_2 = datetem.ToString("yyyy-MM-dd"); } else App_ApprovalDate_2 = "";
                if (row["App_NotedDate"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["App_NotedDate"].ToString()); App_NotedDate = datetem.ToString("yyyy-MM-dd"); } else App_NotedDate = "";
                if (row["DateCreated"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["DateCreated"].ToString()); CreatedDate = datetem.ToString("yyyy-MM-dd"); } else CreatedDate = "";
                if (row["DateSubmitted"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["DateSubmitted"].ToString()); SubmittedDate = datetem.ToString("yyyy-MM-dd"); } else SubmittedDate = "";
                if (row["ReleasingDate"].ToString() != "") { DateTime datetem = Convert.ToDateTime(row["ReleasingDate"].ToString()); ReleasingDate = datetem.ToString("yyyy-MM-dd"); } else ReleasingDate = "";

                LoanSummaryController.LoanSummaryVM smry = new LoanSummaryController.LoanSummaryVM();
                smry.Fname = row["Fname"].ToString();
                smry.Mname = row["Mname"].ToString();
                smry.Lname = row["Lname"].ToString();
                smry.Suffix = row["Suffix"].ToString();
                smry.Cno = row["Cno"].ToString();
                // The parts are joined with single spaces, so an empty middle name or suffix
                // leaves extra spaces, e.g. "Ana  Cruz " when both Mname and Suffix are empty.
                smry.Borrower = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                smry.AreaName = row["AreaName"].ToString();
                smry.AreaID = row["AreaID"].ToString();
                smry.City = row["City"].ToString();

                string dateformat = "";

                // The first approval date is used when present, otherwise the second; if both are
                // empty, "" is passed on as the date.
                if (App_ApprovalDate_1 == "") { dateformat = App_ApprovalDate_2; } else { dateformat = App_ApprovalDate_1; }
                // All 25 arguments are strings, so swapping two of them still compiles; the order
                // must be kept in step with the GetMultipleStrings parameter list by hand. The
                // loan amount and loan type come from the caller, and everything else comes from
                // the row.
                var multiplestring = GetMultipleStrings(
                    dateformat,
                    row["Days"].ToString(),
                    row["MemId"].ToString(),
                    row["InterestRate"].ToString(),
                    loanamount,
                    row["Loan_amount_GreaterEqual_Value"].ToString(),
                    row["Loan_amount_GreaterEqual"].ToString(),
                    row["LAGEF_Type"].ToString(),
                    row["Loan_amount_Lessthan_Value"].ToString(),
                    row["Loan_amount_Lessthan"].ToString(),
                    row["LALV_Type"].ToString(),
                    row["LoanInsurance"].ToString(),
                    loantype,
                    row["Formula"].ToString(),
                    row["APFID"].ToString(),
                    row["InterestType"].ToString(),
                    row["OldFormula"].ToString(),
                    row["NoAdvancePayment"].ToString(),
                    row["InterestApplied"].ToString(),
                    row["DeductInterest"].ToString(),
                    row["TypeOfCollection"].ToString(),
                    row["NotarialFeeOrigin"].ToString(),
                    row["LifeInsurance"].ToString(),
                    row["Savings"].ToString(),
                    row["Value"].ToString()
                    );

                // Date is today's date from the server clock, not a value from the row;
                // Convert.ToDateTime on a DateTime returns it unchanged.
                smry.Date = (Convert.ToDateTime(DateTime.Now)).ToString("yyyy-MM-dd");
                // When total_days is "0", the due date is left empty. Otherwise add_dueday is
                // parsed as a date and total_days is added, e.g. total_days "30" gives the date 30
                // days after add_dueday. total_days must be an integer string for int.Parse, or
                // this throws FormatException.
                smry.DueDate = multiplestring.total_days == "0" ? "" : Convert.ToDateTime(multiplestring.add_dueday).AddDays(int.Parse(multiplestring.total_days)).ToString("yyyy-MM-dd");
                smry.NAID = row["NAID"].ToString();
                smry.MemId = row["MemId"].ToString();
                smry.Days = row["Days"].ToString();
                // PrincipalLoan keeps the stored LoanAmount column, while LoanAmount below holds
                // the recomputed total from GetMultipleStrings, so the two differ when the
                // caller's loanamount differs from the stored one.
                smry.PrincipalLoan = row["LoanAmount"].ToString();
                // The "{0:0.00}" pattern gives two decimal places when the value is a numeric
                // type, e.g. 1500 becomes "1500.00"; a string value is passed through unchanged
                // because strings ignore format specifiers.
                smry.LoanAmount = String.Format("{0:0.00}", multiplestring.total_loan_amount);
                smry.Total_InterestAmount = String.Format("{0:0.00}", multiplestring.total);
                smry.NotarialFee = String.Format("{0:0.00}", multiplestring.total_notarial);
                smry.InterestRate = row["InterestRate"].ToString();
                smry.Savings = row["Savings"].ToString();
                smry.LoanBalance = String.Format("{0:0.00}", multiplestring.LoanBalance);
                smry.TotalSavingsAmount = row["TotalSavingsAmount"].ToString();
                smry.LoanInsurance = String.Format("{0:0.00}", multiplestring.total_loaninsurance);
                smry.LoanI_Type = row["LoanI_Type"].ToString();
                smry.Total_LoanReceivable = String.Format("{0:0.00}", multiplestring.loanreceivable);
                // These three results are assigned as returned, without the two-decimal pattern
                // applied to the totals above.
                smry.DailyCollectibles = multiplestring.daily_collectibles;
                smry.AdvancePayment = multiplestring.AdvancePayment;
                smry.LifeInsurance = multiplestring.LifeInsurance;
                smry.CI_ApprovedBy = row["CI_ApprovedBy"].ToString();
                smry.CI_ApprovedBy_UserId = row["CI_ApprovedBy_UserId"].ToString();
                // Unlike the yyyy-MM-dd strings built at the top of the loop, the audit date
                // fields are copied raw from the row. Their text therefore follows the server
                // culture's DateTime.ToString format, or is "" for NULL.
                smry.CI_ApprovalDate = row["CI_ApprovalDate"].ToString();
                smry.DeclinedBy = row["DeclinedBy"].ToString();
                smry.DeclinedBy_UserId = row["DeclinedBy_UserId"].ToString();
                smry.DeclineDate = row["DeclineDate"].ToString();
                smry.App_ApprovedBy_1 = row["App_ApprovedBy_1"].ToString();
                smry.App_ApprovedBy_1_UserId = row["App_ApprovedBy_1_UserId"].ToString();
                smry.App_ApprovalDate_1 = row["App_ApprovalDate_1"].ToString();
                smry.App_ApprovedBy_2 = row["App_ApprovedBy_2"].ToString();
                smry.App_ApprovedBy_2_UserId = row["App_ApprovedBy_2_UserId"].ToString();
                smry.App_ApprovalDate_2 = row["App_ApprovalDate_2"].ToString();
                smry.App_Notedby = row["App_Notedby"].ToString();
                smry.App_Notedby_UserId = row["App_Notedby_UserId"].ToString();
                smry.App_NotedDate = row["App_NotedDate"].ToString();
                smry.CreatedBy = row["CreatedBy"].ToString();
                smry.CreatedBy_UserId = row["CreatedBy_UserId"].ToString();
                smry.DateCreated = row["DateCreated"].ToString();
                smry.SubmittedBy = row["SubmittedBy"].ToString();
                smry.SubmittedBy_UserId = row["SubmittedBy_UserId"].ToString();
                smry.DateSubmitted = row["DateSubmitted"].ToString();
                smry.ReleasedBy = row["ReleasedBy"].ToString();
                smry.ReleasedBy_UserId = row["ReleasedBy_UserId"].ToString();
                smry.ReleasingDate = row["ReleasingDate"].ToString();
                smry.APFID = row["APFID"].ToString();

                smry.Co_Fname = row["Co_Fname"].ToString();
                smry.Co_Mname = row["Co_Mname"].ToString();
                smry.Co_Lname = row["Co_Lname"].ToString();
                smry.Co_Suffix = row["Co_Suffix"].ToString();
                smry.Co_Cno = row["Co_Cno"].ToString();

                smry.NoAdvancePayment = row["NoAdvancePayment"].ToString();
                smry.TypeOfCollection = row["TypeOfCollection"].ToString();

                smry.ApprovedNotarialFee = row["ApprovedNotarialFee"].ToString();
                smry.ApprovedAdvancePayment = row["ApprovedAdvancePayment"].ToString();
                smry.ApproveedInterest = row["ApproveedInterest"].ToString();
                smry.ApprovedReleasingAmount = row["ApprovedReleasingAmount"].ToString();
                smry.ApprovedDailyAmountDue = row["ApprovedDailyAmountDue"].ToString();
                smry.ApprovedTermsOfPayment = row["ApprovedTermsOfPayment"].ToString();
                smry.ApprovedLoanAmount = row["ApprovedLoanAmount"].ToString();

                item.Add(smry);
            }

            return item;
        }

        ////=========================================================Collection list==============================================================
        public List<CollectionController.CollectionVM> GetCollectionList(string AreaID)
        {
            // Maps each row of sp_collectionList for the given @AreaID to a CollectionVM. No value
            // is parsed here, so a NULL column simply becomes "" and never throws.
            List<CollectionController.CollectionVM> item = new List<CollectionController.CollectionVM>();
            IDataParameter[] param = {
                   new SqlParameter("@AreaID",AreaID)
                };
            var dt = db.SelectDb_SP("sp_collectionList", param).Tables[0];
            foreach (DataRow row in dt.Rows)
            {
                CollectionController.CollectionVM coll = new CollectionController.CollectionVM();
                coll.Fname = row["Fname"].ToString();
                coll.Mname = row["Mname"].ToString();
                coll.Lname = row["Lname"].ToString();
                coll.Suffix = row["Suffix"].ToString();
                coll.Cno = row["Cno"].ToString();
                coll.FilePath = row["FilePath"].ToString();
                coll.MemId = row["MemId"].ToString();
                coll.Borrower = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                coll.NAID = row["NAID"].ToString();
                coll.Co_Fname = row["Co_Fname"].ToString();
                coll.Co_Mname = row["Co_Mname"].ToString();
                coll.Co_Lname = row["Co_Lname"].ToString();
                coll.Co_Suffix = row["Co_Suffix"].ToString();
                // The co-borrower name is built with the same single-space joining as Borrower, so
                // missing parts leave extra spaces.
                coll.Co_Borrower = row["Co_Fname"].ToString() + " " + row["Co_Mname"].ToString() + " " + row["Co_Lname"].ToString() + " " + row["Co_Suffix"].ToString();
                coll.Co_Cno = row["Co_Cno"].ToString();

                // Money and date columns are copied as text in whatever form the procedure returns
                // them; any parsing is left to the caller.
                coll.DailyCollectibles = row["DailyCollectibles"].ToString();
                coll.AmountDue = row["AmountDue"].ToString();
                coll.DueDate = row["DueDate"].ToString();
                coll.DateOfFullPayment = row["DateOfFullPayment"].ToString();
                coll.TotalSavingsAmount = row["TotalSavingsAmount"].ToString();
                coll.ApprovedAdvancePayment = row["ApprovedAdvancePayment"].ToString();
                coll.LoanPrincipal = row["LoanPrincipal"].ToString();
                coll.ReleasingDate = row["ReleasingDate"].ToString();
                coll.TypeOfCollection = row["TypeOfCollection"].ToString();
                coll.CollectedAmount = row["CollectedAmount"].ToString();
                coll.LapsePayment = row["LapsePayment"].ToString();
                coll.AdvancePayment = row["AdvancePayment"].ToString();
                coll.Payment_Status_Id = row["Payment_Status_Id"].ToString();
                coll.Payment_Status = row["Payment_Status"].ToString();
                coll.Collection_Status = row["Collection_Status"].ToString();
                coll.Collection_Status_Id = row["Collection_Status_Id"].ToString();
                coll.Payment_Method = row["Payment_Method"].ToString();
                coll.AreaName = row["AreaName"].ToString();
                coll.AreaID = row["AreaID"].ToString();
                coll.Area_RefNo = row["Area_RefNo"].ToString();
                coll.Collection_RefNo = row["Collection_RefNo"].ToString();
                item.Add(coll);
            }
            return item;
        }


        /// <summary>
        /// Returns a one-element list holding area-wide totals for applications with Status 14
        /// whose member matches the given area. areaid is concatenated into the SQL text after its
        /// single quotes are doubled, and a null areaid is turned into "".
        /// </summary>
        public List<CollectionController.CollectionVM> getAmount(string areaid)
        {
            List<CollectionController.CollectionVM> item = new List<CollectionController.CollectionVM>();
            // Areas are matched to members by the area's City containing the member's Barangay, so
            // one member can fall in several areas and be summed in each; the collection join
            // repeats a loan once per collection row. Each loan joins its own history row.
            string getamount = @"select 
                        sum(tbl_LoanDetails_Model.ApprovedDailyAmountDue) as DailyCollectibles,
                        sum(tbl_LoanHistory_Model.OutstandingBalance) as AmountDue,
                        sum(tbl_Collection_AreaMember_Model.Savings) as Savings,
                        sum(tbl_Collection_AreaMember_Model.AdvancePayment) as AdvancePayment,
                        sum(tbl_Collection_AreaMember_Model.LapsePayment) as LapsePayment,
                        sum(tbl_Collection_AreaMember_Model.CollectedAmount) as CollectedAmount
                        from
                        tbl_Application_Model left join
                        tbl_Collection_AreaMember_Model on tbl_Collection_AreaMember_Model.NAID = tbl_Application_Model.NAID left join
                        tbl_Member_Model on tbl_Member_Model.MemId = tbl_Application_Model.MemId left join
                        tbl_Area_Model on tbl_Area_Model.City LIKE '%' + tbl_Member_Model.Barangay + '%' and tbl_Area_Model.FOID is not null left join
                        tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join
                        tbl_LoanHistory_Model on tbl_Application_Model.NAID = tbl_LoanHistory_Model.NAID

                                where tbl_Application_Model.Status =14 and tbl_Area_Model.AreaID='" + (areaid ?? "").Replace("'", "''") + "'";
            // The WHERE test on tbl_Area_Model.AreaID drops rows where the area join found
            // nothing, so that left join acts like an inner join. An aggregate query with no GROUP
            // BY returns exactly one row even when nothing matches, so Rows[0] exists; with no
            // matches every SUM is NULL and the fields below become "".
            var result = db.SelectDb(getamount).Tables[0];
            CollectionController.CollectionVM coll1 = new CollectionController.CollectionVM();
            coll1.DailyCollectibles = result.Rows[0]["DailyCollectibles"].ToString();
            coll1.AmountDue = result.Rows[0]["AmountDue"].ToString();
            coll1.TotalSavingsAmount = result.Rows[0]["Savings"].ToString();
            coll1.CollectedAmount = result.Rows[0]["CollectedAmount"].ToString();
            coll1.LapsePayment = result.Rows[0]["LapsePayment"].ToString();
            // Only AdvancePayment is defaulted to "0" when its sum is NULL; the other fields can
            // still be "", and callers that parse them must allow for that.
            coll1.AdvancePayment = result.Rows[0]["AdvancePayment"].ToString() == "" ? "0" : result.Rows[0]["AdvancePayment"].ToString();
            item.Add(coll1);
            return item;
        }


        /// <summary>
        /// Builds one AreaDetailsVM per row of sp_fieldarealist. The collectible and penalty totals
        /// come from the procedure, and the member count comes from an extra query per area. The
        /// remaining totals are fixed at 0, and the reference and date fields are set to "".
        /// </summary>
        public List<AreaDetailsVM> getMAkeCollectionList()
        {

            // An empty parameter array is passed because the procedure is called without
            // arguments.
            var dt = db.SelectDb_SP("sp_fieldarealist", new IDataParameter[0]).Tables[0];
            List<CollectionController.AreaDetailsVM> a = new List<CollectionController.AreaDetailsVM>();
            foreach (DataRow item in dt.Rows)
            {
                CollectionController.AreaDetailsVM coll1 = new CollectionController.AreaDetailsVM();
                // double.Parse throws FormatException on "" (a NULL column) and parses with the
                // current culture, so every row must carry numeric DailyCollectibles and Penalty
                // values.
                coll1.TotalCollectible = double.Parse(item["DailyCollectibles"].ToString());
                coll1.Total_Balance = 0;
                coll1.Total_savings = 0;
                coll1.Total_advance = 0;
                coll1.Total_lapses = double.Parse(item["Penalty"].ToString());
                coll1.Total_collectedAmount = 0;
                coll1.AreaName = item["AreaName"].ToString();
                coll1.AreaID = item["AreaID"].ToString();
                // The field officer's name is written as "First, Middle, Last Suffix", with commas
                // after the first and middle names, unlike the space-joined borrower names
                // elsewhere in this class.
                coll1.FieldOfficer = item["Fname"].ToString() + ", " + item["Mname"].ToString() + ", " + item["Lname"].ToString() + " " + item["Suffix"].ToString();
                coll1.FOID = item["FOID"].ToString();
                coll1.Area_RefNo = "";
                coll1.Collection_RefNo = "";
                coll1.DateCreated = "";


                // One extra query per area counts the distinct members of its released
                // applications.
                string getcount = @"
                                        select distinct
                                        tbl_Member_Model.MemId,
                                        tbl_Area_Model.AreaID
                                        from
                                        tbl_Application_Model inner join
                                        tbl_Member_Model on tbl_Application_Model.MemId = tbl_Member_Model.MemId left join
                                        tbl_LoanDetails_Model on tbl_Application_Model.NAID = tbl_LoanDetails_Model.NAID inner join
                                        tbl_Area_Model on tbl_Area_Model.City LIKE '%' + tbl_Member_Model.Barangay + '%' and tbl_Area_Model.FOID is not null left join
                                        tbl_LoanHistory_Model on tbl_LoanHistory_Model.MemId = tbl_Application_Model.MemId inner join
                                        tbl_FieldOfficer_Model on tbl_FieldOfficer_Model.FOID = tbl_Area_Model.FOID
                                    where tbl_Application_Model.Status =14 and tbl_Area_Model.AreaID='" + item["AreaID"].ToString().Replace("'", "''") + "'";
                // The inner joins to members, areas and field officers drop any application whose
                // member matches no area, or whose area's FOID has no field officer row. Because
                // AreaID is fixed, each distinct (MemId, AreaID) row stands for one member.
                var result = db.SelectDb(getcount).Tables[0];
                // e.g. three members with two loans each give "3", because distinct removes the
                // repeats the loan-details and loan-history joins produce.
                coll1.TotalItems = result.Rows.Count.ToString();
                coll1.ExpectedCollection = 0;
                coll1.AdvancePayment = 0;
                coll1.Total_FieldExpenses = 0;

                a.Add(coll1);
            }

            return a;
        }

        /// <summary>
        /// Rolls the per-member lines from Collection_PrintedResult into one CollectionPrintedVM
        /// for each distinct combination of area, field officer, reference numbers, creation date
        /// and collection status. The money columns are summed and each total is rounded up.
        /// </summary>
        public List<CollectionPrintedVM> CollectionGroupby()
        {
            // The anonymous-type key compares all eight members by value, so lines that differ in
            // any one of them, for example DateCreated down to the second, land in separate
            // groups.
            var item = Collection_PrintedResult().GroupBy(a => new
            {
                a.AreaID,
                a.AreaName,
                a.FieldOfficer,
                a.FOID,
                a.Area_RefNo,
                a.RefNo,
                a.DateCreated,
                a.Collection_Status
            }).ToList();

            // The grouped rows, as one list.
            List<CollectionPrintedVM> b = item.SelectMany(g => g).ToList();
            // This compares each whole record's ToString() with a date string. Any never calls
            // the predicate on an empty list, so b[0] is read only when a row exists.
            bool dataexist = b.Any(dt => dt.ToString() == ((Convert.ToDateTime(b[0].DateCreated)).Date).ToString());

            List<CollectionPrintedVM> smry = new List<CollectionPrintedVM>();
            foreach (var group in item)
            {
                // Each sum covers this group's own rows.
                double totalAdvancePayment = group.Where(a => a.AdvancePayment != null && a.AdvancePayment != "").Select(a => double.Parse(a.AdvancePayment)).Sum();
                // Empty strings are filtered out before double.Parse, since
                // Collection_PrintedResult turns NULL into ""; any other non-numeric text would
                // still throw.
                double totalCollectible = group.Where(a => a.ApprovedDailyAmountDue != "").Select(a => double.Parse(a.ApprovedDailyAmountDue)).Sum();
                double totalsavings = group.Where(a => a.Savings != "").Select(a => double.Parse(a.Savings)).Sum();
                double totalOutstanding = group.Where(a => a.OutstandingBalance != "").Select(a => double.Parse(a.OutstandingBalance)).Sum();
                double totaladvance = group.Where(a => a.ApprovedAdvancePayment != "").Select(a => double.Parse(a.ApprovedAdvancePayment)).Sum();
                double totalapenalty = group.Where(a => a.LapsePayment != "").Select(a => double.Parse(a.LapsePayment)).Sum();
                double totalcollectamount = group.Where(a => a.CollectedAmount != "").Select(a => double.Parse(a.CollectedAmount)).Sum();
                double totalfieldexp = group.Where(a => a.FieldExpenses != "").Select(a => double.Parse(a.FieldExpenses)).Sum();

                CollectionPrintedVM m1 = new CollectionPrintedVM();
                // Math.Ceiling rounds each total up to a whole number, e.g. 1234.10 becomes 1235.
                // Each string field gets the same rounded value as text.
                m1.TotalCollectible = Math.Ceiling(totalCollectible);
                m1.Total_Balance = Math.Ceiling(totalOutstanding);
                m1.OutstandingBalance = Math.Ceiling(totalOutstanding).ToString();
                m1.Total_savings = Math.Ceiling(totalsavings);
                m1.Savings = Math.Ceiling(totalsavings).ToString();
                // Total_advance sums the approved advance payment from the loan details, while
                // AdvancePayment further down sums the amounts on the collection lines, so the two
                // come from different columns.
                m1.Total_advance = Math.Ceiling(totaladvance);
                m1.FieldExpenses = Math.Ceiling(totalfieldexp).ToString();
                m1.Total_lapses = Math.Ceiling(totalapenalty);
                m1.LapsePayment = Math.Ceiling(totalapenalty).ToString();
                m1.Total_collectedAmount = Math.Ceiling(totalcollectamount);
                m1.CollectedAmount = Math.Ceiling(totalcollectamount).ToString();
                m1.AreaName = group.Key.AreaName;
                m1.AreaID = group.Key.AreaID;
                m1.FieldOfficer = group.Key.FieldOfficer;
                m1.FOID = group.Key.FOID;
                m1.Collection_Status = group.Key.Collection_Status;
                m1.Area_RefNo = group.Key.Area_RefNo;
                m1.RefNo = group.Key.RefNo;
                m1.DateCreated = group.Key.DateCreated;
                // TotalItems is the count of the rows in this group.
                m1.TotalItems = group.Count().ToString();
                // ExpectedCollection is the same rounded daily amount due as TotalCollectible.
                m1.ExpectedCollection = Math.Ceiling(totalCollectible);
                m1.AdvancePayment = Math.Ceiling(totalAdvancePayment).ToString();
                smry.Add(m1);
            }

            return smry;
        }

        /// <summary>
        /// Lists one entry per member line of the printed collection sheets, that is the member
        /// lines whose collection area row has a Printed_Status. NULL columns come back as "".
        /// </summary>
        public List<CollectionPrintedVM> Collection_PrintedResult()
        {
            // Only the join to the collection area is inner, so every row has both a member line
            // and an area row. All other joins are left joins, and a missing match shows up as ""
            // in the mapped fields.
            string query = @"select tbl_CollectionArea_Model.AreaId as AreaID, tbl_Area_Model.Area as AreaName,
                tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix, tbl_Area_Model.FOID,
                tbl_Collection_AreaMember_Model.Area_RefNo, tbl_CollectionModel.RefNo, tbl_CollectionModel.DateCreated, tbl_Collection_AreaMember_Model.DateCollected,
                col_stats.[Status] as Collection_Status, tbl_Collection_AreaMember_Model.AdvancePayment, tbl_LoanDetails_Model.ApprovedDailyAmountDue,
                tbl_Collection_AreaMember_Model.Savings, tbl_LoanHistory_Model.OutstandingBalance, tbl_LoanDetails_Model.ApprovedAdvancePayment,
                tbl_Collection_AreaMember_Model.LapsePayment, tbl_Collection_AreaMember_Model.CollectedAmount, tbl_CollectionArea_Model.FieldExpenses
                from tbl_Collection_AreaMember_Model inner join
                tbl_CollectionArea_Model on tbl_CollectionArea_Model.Area_RefNo = tbl_Collection_AreaMember_Model.Area_RefNo left join
                tbl_CollectionModel on tbl_CollectionModel.RefNo = tbl_CollectionArea_Model.CollectionRefNo left join
                tbl_CollectionStatus_Model as col_stats on col_stats.Id = tbl_CollectionArea_Model.Collection_Status left join
                tbl_Area_Model on tbl_Area_Model.AreaID = tbl_CollectionArea_Model.AreaId left join
                tbl_FieldOfficer_Model on tbl_FieldOfficer_Model.FOID = tbl_Area_Model.FOID left join
                tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Collection_AreaMember_Model.NAID left join
                tbl_LoanHistory_Model on tbl_LoanHistory_Model.NAID = tbl_Collection_AreaMember_Model.NAID
                where tbl_CollectionArea_Model.Printed_Status is not null";
            DataTable dt = db.SelectDb(query).Tables[0];
            List<CollectionPrintedVM> list = new List<CollectionPrintedVM>();
            foreach (DataRow row in dt.Rows)
            {
                CollectionPrintedVM printed = new CollectionPrintedVM();
                printed.AreaID = row["AreaID"].ToString();
                printed.AreaName = row["AreaName"].ToString();
                // Officer name parts are joined with single spaces, so missing parts, or a missing
                // officer row, leave runs of spaces.
                printed.FieldOfficer = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                printed.FOID = row["FOID"].ToString();
                printed.Area_RefNo = row["Area_RefNo"].ToString();
                printed.RefNo = row["RefNo"].ToString();
                // Non-empty dates are parsed with Convert.ToDateTime and rewritten as yyyy-MM-dd
                // HH:mm:ss, a 24-hour format that keeps seconds; CollectionGroupby groups on this
                // text.
                printed.DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                printed.DateCollected = row["DateCollected"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCollected"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                printed.Collection_Status = row["Collection_Status"].ToString();
                // The money columns stay as raw strings here; CollectionGroupby parses them later
                // and skips those that are "".
                printed.AdvancePayment = row["AdvancePayment"].ToString();
                printed.ApprovedDailyAmountDue = row["ApprovedDailyAmountDue"].ToString();
                printed.Savings = row["Savings"].ToString();
                printed.OutstandingBalance = row["OutstandingBalance"].ToString();
                printed.ApprovedAdvancePayment = row["ApprovedAdvancePayment"].ToString();
                printed.LapsePayment = row["LapsePayment"].ToString();
                printed.CollectedAmount = row["CollectedAmount"].ToString();
                printed.FieldExpenses = row["FieldExpenses"].ToString();
                list.Add(printed);
            }
            return list;
        }

        
    }
}
