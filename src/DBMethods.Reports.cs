/*
 * Builds the view-model lists behind the loan and collection reports from SQL Server data, reached
 * through the shared db helper. The per-area loan summary reads one stored-procedure result set
 * and runs each row through GetMultipleStrings, which supplies the computed amounts and the
 * due-date inputs. The area totals and the collection report do no SQL of their own; they regroup
 * and sum the lists returned by getAreaLoanSummary_3 and Collection_PrintedResult, whose numeric
 * fields arrive as strings and are parsed while summing. The release report first reads the areas
 * with their field officers, then runs one query for each barangay-city pair an area lists.
 */
using ObsaVel.Controllers;
using System.Data;
using System.Data.SqlClient;
using static ObsaVel.Controllers.CollectionController;
using static ObsaVel.Controllers.ReportsController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        #region CollectionLoanSummary_PerDate
        /// <summary>
        /// Returns one LoanSummaryVM per row that sp_CollectionDetails yields for the given area.
        /// Identity and approval fields are copied as text, while amounts, dues and the due date
        /// come from GetMultipleStrings.
        /// </summary>
        public List<LoanSummaryController.LoanSummaryVM> GetCollectionListbyArea(string AreaID)
        {
            List<LoanSummaryController.LoanSummaryVM> CollResult = new List<LoanSummaryController.LoanSummaryVM>();
            var sqlparam = new IDataParameter[]
            {
                    new SqlParameter("@AreaID", AreaID),
            };
            // Only the first result set is read. An area with no rows gives an empty list, not
            // null.
            DataTable dt = db.SelectDb_SP("sp_CollectionDetails", sqlparam).Tables[0];
            foreach (DataRow result in dt.Rows)
            {
                // Each date column gets the same treatment. A DBNull value turns into "" through
                // ToString and stays "", and any other value is parsed and rewritten as
                // yyyy-MM-dd. Text that Convert.ToDateTime cannot parse throws, which stops the
                // whole list from being built.
                string CI_ApprovalDate;
                if (result["CI_ApprovalDate"].ToString() != "")
                {
                    CI_ApprovalDate = Convert.ToDateTime(result["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    CI_ApprovalDate = "";
                }
                string DeclineDate;
                if (result["DeclineDate"].ToString() != "")
                {
                    DeclineDate = Convert.ToDateTime(result["DeclineDate"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    DeclineDate = "";
                }
                string App_ApprovalDate_1;
                if (result["App_ApprovalDate_1"].ToString() != "")
                {
                    App_ApprovalDate_1 = Convert.ToDateTime(result["App_ApprovalDate_1"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    App_ApprovalDate_1 = "";
                }
                string App_ApprovalDate_2;
                if (result["App_ApprovalDate_2"].ToString() != "")
                {
                    App_ApprovalDate_2 = Convert.ToDateTime(result["App_ApprovalDate_2"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    App_ApprovalDate_2 = "";
                }
                string App_NotedDate;
                if (result["App_NotedDate"].ToString() != "")
                {
                    App_NotedDate = Convert.ToDateTime(result["App_NotedDate"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    App_NotedDate = "";
                }
                string DateCreated;
                if (result["DateCreated"].ToString() != "")
                {
                    DateCreated = Convert.ToDateTime(result["DateCreated"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    DateCreated = "";
                }
                string DateSubmitted;
                if (result["DateSubmitted"].ToString() != "")
                {
                    DateSubmitted = Convert.ToDateTime(result["DateSubmitted"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    DateSubmitted = "";
                }
                string ReleasingDate;
                if (result["ReleasingDate"].ToString() != "")
                {
                    ReleasingDate = Convert.ToDateTime(result["ReleasingDate"].ToString()).ToString("yyyy-MM-dd");
                }
                else
                {
                    ReleasingDate = "";
                }

                var holder = new LoanSummaryController.LoanSummaryVM
                {
                    Fname = result["Fname"].ToString(),
                    Mname = result["Mname"].ToString(),
                    Lname = result["Lname"].ToString(),
                    Suffix = result["Suffix"].ToString(),
                    Cno = result["Cno"].ToString(),
                    Borrower = result["Fname"].ToString() + " " + result["Mname"].ToString() + " " + result["Lname"].ToString() + " " + result["Suffix"].ToString(),
                    AreaName = result["AreaName"].ToString(),
                    AreaID = result["AreaID"].ToString(),
                    City = result["City"].ToString(),

                };
                string strdateApproval = "";
                // The first approver's date takes precedence. The second approver's date is used
                // only when the first is empty, and if both are empty, "" is passed on.
                if (App_ApprovalDate_1 == "")
                {
                    strdateApproval = App_ApprovalDate_2;
                }
                else
                {
                    strdateApproval = App_ApprovalDate_1;
                }
                // Every argument is passed as text, including the chosen approval date. The
                // returned object supplies the due-date base, the term length and all formatted
                // totals used below.
                var applevel = GetMultipleStrings(strdateApproval, result["Days"].ToString(), result["MemId"].ToString(),
                                        result["InterestRate"].ToString(), result["LoanAmount"].ToString(),
                                        result["Loan_amount_GreaterEqual_Value"].ToString(), result["Loan_amount_GreaterEqual"].ToString(),
                                        result["LAGEF_Type"].ToString(), result["Loan_amount_Lessthan_Value"].ToString(),
                                        result["Loan_amount_Lessthan"].ToString(), result["LALV_Type"].ToString(),
                                        result["LoanInsurance"].ToString(), result["LoanI_Type"].ToString(),
                                        result["Formula"].ToString(), result["APFID"].ToString(),
                                        result["InterestType"].ToString(), result["OldFormula"].ToString(),
                                        result["NoAdvancePayment"].ToString(), result["InterestApplied"].ToString(),
                                        result["DeductInterest"].ToString(), result["TypeOfCollection"].ToString(),
                                        result["NotarialFeeOrigin"].ToString(), result["LifeInsurance"].ToString(),
                                        result["Savings"].ToString(), result["Value"].ToString());


                // Date is stamped with today's date in yyyy-MM-dd at the moment the list is built,
                // not with any stored date.
                holder.Date = Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd");
                // The due date is the base date plus the term length in days. For example, a
                // total_days of "60" moves it 60 days past add_dueday. A non-integer total_days
                // makes int.Parse throw.
                holder.DueDate = Convert.ToDateTime(applevel.add_dueday).AddDays(int.Parse(applevel.total_days)).ToString("yyyy-MM-dd");
                holder.NAID = result["NAID"].ToString();
                holder.MemId = result["MemId"].ToString();
                holder.Days = result["Days"].ToString();
                holder.PrincipalLoan = result["LoanAmount"].ToString();

                // The format pattern gives two decimals to numeric values, so 1234.5 is written as
                // 1234.50.
                holder.LoanAmount = string.Format("{0:0.00}", applevel.total_loan_amount);
                holder.Total_InterestAmount = string.Format("{0:0.00}", applevel.total);
                holder.NotarialFee = string.Format("{0:0.00}", applevel.total_notarial);
                holder.InterestRate = result["InterestRate"].ToString();
                holder.Savings = result["Savings"].ToString();
                holder.TotalSavingsAmount = result["TotalSavingsAmount"].ToString();
                holder.LoanInsurance = string.Format("{0:0.00}", applevel.total_loaninsurance);
                holder.LoanI_Type = result["LoanI_Type"].ToString();
                holder.Total_LoanReceivable = string.Format("{0:0.00}", applevel.loanreceivable);
                holder.DailyCollectibles = applevel.daily_collectibles;
                holder.AdvancePayment = applevel.AdvancePayment;
                holder.LifeInsurance = applevel.LifeInsurance;

                holder.CI_ApprovedBy = result["CI_ApprovedBy"].ToString();
                holder.CI_ApprovedBy_UserId = result["CI_ApprovedBy_UserId"].ToString();
                // Unlike the reformatted locals above, these audit fields take the raw column
                // text, so dates keep the database's own string form here.
                holder.CI_ApprovalDate = result["CI_ApprovalDate"].ToString();
                holder.DeclinedBy = result["DeclinedBy"].ToString();
                holder.DeclinedBy_UserId = result["DeclinedBy_UserId"].ToString();
                holder.DeclineDate = result["DeclineDate"].ToString();
                holder.App_ApprovedBy_1 = result["App_ApprovedBy_1"].ToString();
                holder.App_ApprovedBy_1_UserId = result["App_ApprovedBy_1_UserId"].ToString();
                holder.App_ApprovalDate_1 = result["App_ApprovalDate_1"].ToString();
                holder.App_ApprovedBy_2 = result["App_ApprovedBy_2"].ToString();
                holder.App_ApprovedBy_2_UserId = result["App_ApprovedBy_2_UserId"].ToString();
                holder.App_ApprovalDate_2 = result["App_ApprovalDate_2"].ToString();
                holder.App_Notedby = result["App_Notedby"].ToString();
                holder.App_Notedby_UserId = result["App_Notedby_UserId"].ToString();
                holder.App_NotedDate = result["App_NotedDate"].ToString();
                holder.CreatedBy = result["CreatedBy"].ToString();
                holder.CreatedBy_UserId = result["CreatedBy_UserId"].ToString();
                holder.DateCreated = result["DateCreated"].ToString();
                holder.SubmittedBy = result["SubmittedBy"].ToString();
                holder.SubmittedBy_UserId = result["SubmittedBy_UserId"].ToString();
                holder.DateSubmitted = result["DateSubmitted"].ToString();
                holder.ReleasedBy = result["ReleasedBy"].ToString();
                holder.ReleasedBy_UserId = result["ReleasedBy_UserId"].ToString();
                holder.ReleasingDate = result["ReleasingDate"].ToString();
                holder.APFID = result["APFID"].ToString();
                holder.Co_Fname = result["Co_Fname"].ToString();
                holder.Co_Mname = result["Co_Mname"].ToString();
                holder.Co_Lname = result["Co_Lname"].ToString();
                holder.Co_Suffix = result["Co_Suffix"].ToString();
                holder.Co_Cno = result["Co_Cno"].ToString();
                holder.NoAdvancePayment = result["NoAdvancePayment"].ToString();
                holder.TypeOfCollection = result["TypeOfCollection"].ToString();
               
                CollResult.Add(holder);

            }
            return (CollResult);
        }

        /// <summary>
        /// Evaluates an arithmetic string with DataTable's expression engine. A computed string
        /// column holds the result as text, which is then parsed back to a double, so "2*3+1" gives
        /// "7" and then 7.0. A result that is not numeric text throws FormatException.
        /// </summary>
        static double EvaluateExpression(string expression)  
        {  
            DataTable table = new DataTable();  
            table.Columns.Add("expression", typeof(string), expression);  
            DataRow row = table.NewRow();  
            table.Rows.Add(row);  
            return double.Parse((string)row["expression"]);
        } 
        #endregion

        /// <summary>
        /// Produces one AreaDetailsVM per distinct AreaID and AreaName pair in the loan summary,
        /// holding that area's summed daily collectibles and advance payments.
        /// </summary>
        public List<CollectionController.AreaDetailsVM> GetAreasCollection()
        {
            // Groups are keyed by the ID and name together. The sums below, however, filter by
            // AreaID alone, so they cover every summary row with that ID.
            var groupedList = getAreaLoanSummary_3().GroupBy(a => new { a.AreaID, a.AreaName }).ToList();
            List<AreaDetailsVM> AreaResult = new List<AreaDetailsVM>();

            foreach (var group in groupedList)
            {

                // DailyCollectibles and AdvancePayment are parsed with double.Parse, so an empty
                // or non-numeric value in any row throws instead of being skipped.
                var totaldaily = getAreaLoanSummary_3().Where(a => a.AreaID == group.Key.AreaID).Select(a => double.Parse(a.DailyCollectibles)).Sum();
                var totaladvance = getAreaLoanSummary_3().Where(a => a.AreaID == group.Key.AreaID).Select(a => double.Parse(a.AdvancePayment)).Sum();
                var holder_data = new AreaDetailsVM
                {
                   
                    AreaName = group.Key.AreaName,
                    AreaID = group.Key.AreaID,
                    ExpectedCollection = Math.Ceiling(double.Parse(totaldaily.ToString())),
                    AdvancePayment = totaladvance,


                };
                AreaResult.Add(holder_data);

            }

            return AreaResult;
        }
        /// <summary>
        /// Lists released-loan rows for every area that has a matching field officer. Each area
        /// contributes the applications whose member lives in one of the barangay-city pairs that
        /// the area lists.
        /// </summary>
        public List<ReportsController.Reports_Release> GetReport_ReleaseList()
        {
            // Because of the inner join, an area whose FOID has no field-officer row does not
            // appear in the result at all.
            string sqlstring = "SELECT   tbl_Area_Model.Id, tbl_Area_Model.Area, tbl_Area_Model.City, tbl_Area_Model.FOID, tbl_Area_Model.Status, tbl_Area_Model.DateCreated, tbl_Area_Model.DateUpdated, tbl_Area_Model.AreaID, \n                         tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix\nFROM            tbl_Area_Model INNER JOIN\n                         tbl_FieldOfficer_Model ON tbl_Area_Model.FOID = tbl_FieldOfficer_Model.FOID";
            DataTable dt = db.SelectDb(sqlstring).Tables[0];
            List<ReportsController.Reports_Release> result = new List<ReportsController.Reports_Release>();

            foreach(DataRow areaList in dt.Rows)
            {
                string Barangay = "";
                string City = "";
                // The City column holds "barangay,city" pairs separated by "|". They are
                // lowercased before splitting. A pair without a comma makes parts[1] throw.
                var areaEntries = areaList["City"].ToString().ToLower().Split("|").ToList();
                // Barangay and City are overwritten on each pass, and each pair runs its own
                // query, so an area listing three pairs issues three queries. If two areas list
                // the same pair, the same applications show up under both areas.
                for(int i=0; i < areaEntries.Count; i++)
                {
                    var parts = areaEntries[i].Split(",");
                    Barangay = parts[0];
                    City = parts[1];
                // Single quotes are doubled before the values are embedded in the text. Only
                // applications with status 14 are selected, and member barangay and city must
                // match the trimmed values. Each match is repeated for every joined co-maker of
                // the member, and carries its own loan's history row.
                var sql = "SELECT        tbl_Status_Model.Name AS ApplicationStatus, tbl_Application_Model.NAID, tbl_Status_Model.Id AS ApplicationStatusId, tbl_Member_Model.Fname, tbl_Member_Model.Lname, tbl_Member_Model.Mname, \n                         tbl_Member_Model.Suffix, tbl_CoMaker_Model.Fname AS Co_Fname, tbl_CoMaker_Model.Mname AS Co_Mname, tbl_CoMaker_Model.Suffi AS Co_Suffix, tbl_CoMaker_Model.Lnam AS Co_Lname, \n                         tbl_LoanDetails_Model.LoanAmount, tbl_LoanType_Model.LoanTypeName, tbl_LoanDetails_Model.ApprovedAdvancePayment, tbl_Member_Model.MemId, tbl_Member_Model.Barangay, tbl_Member_Model.City, \n                         tbl_Application_Model.ReleasingDate, tbl_LoanHistory_Model.DueDate, tbl_TermsOfPayment_Model.NameOfTerms\n                         FROM            tbl_Status_Model INNER JOIN\n                         tbl_Application_Model ON tbl_Status_Model.Id = tbl_Application_Model.Status INNER JOIN\n                         tbl_Member_Model ON tbl_Application_Model.MemId = tbl_Member_Model.MemId INNER JOIN\n                         tbl_CoMaker_Model ON tbl_Member_Model.MemId = tbl_CoMaker_Model.MemId INNER JOIN\n                         tbl_LoanDetails_Model ON tbl_Application_Model.NAID = tbl_LoanDetails_Model.NAID INNER JOIN\n                         tbl_LoanType_Model ON tbl_LoanDetails_Model.LoanTypeID = tbl_LoanType_Model.LoanTypeID INNER JOIN\n                         tbl_LoanHistory_Model ON tbl_Application_Model.NAID = tbl_LoanHistory_Model.NAID INNER JOIN\n                         tbl_TermsOfPayment_Model ON tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId\n                        WHERE        (tbl_Application_Model.Status = 14) and tbl_Member_Model.Barangay='" + Barangay.Trim().Replace("'", "''") + "' and tbl_Member_Model.City ='" + City.Trim().Replace("'", "''") + "'";
                DataTable dt2 = db.SelectDb(sql).Tables[0];

                    foreach(DataRow dtattrib in  dt2.Rows)
                    {
                        // Both names are joined with ", " regardless of empty parts, so a member
                        // with no middle name or suffix appears as "Cruz, Ana, , ". Area comes
                        // from the outer area row, and DueDate and TermofPayment come from the
                        // joined history and terms rows.
                        var holder = new ReportsController.Reports_Release
                        {
                            DueDate = dtattrib["DueDate"].ToString(),
                            TermofPayment = dtattrib["NameOfTerms"].ToString(),
                            NAID = dtattrib["NAID"].ToString(),
                            Borrower = dtattrib["Lname"].ToString() +", "+ dtattrib["Fname"].ToString() +", "+ dtattrib["Mname"].ToString() +", "+ dtattrib["Suffix"].ToString(),
                            Co_Borrower = dtattrib["Co_Lname"].ToString() + ", " + dtattrib["Co_Fname"].ToString() + ", " + dtattrib["Co_Mname"].ToString()+ ", " + dtattrib["Co_Suffix"].ToString(),
                            Area = areaList["Area"].ToString(), 
                            Status = dtattrib["ApplicationStatus"].ToString(),
                            LoanType = dtattrib["LoanTypeName"].ToString(),
                            LoanAmount = dtattrib["LoanAmount"].ToString(),
                            AdvancePayment = dtattrib["ApprovedAdvancePayment"].ToString(),
                            ReleasingDate = dtattrib["ReleasingDate"].ToString() == "" ? "":Convert.ToDateTime(dtattrib["ReleasingDate"].ToString()).ToString("yyyy-MM-dd"),
                            MemId = dtattrib["MemId"].ToString(),
                        };
                        result.Add(holder);
                    }
                
               
                }
            }
            
            // Rows follow the order of the area query and then each area's pair order. No
            // deduplication is done across pairs or areas.
            return result;
        }
        /// <summary>
        /// Builds one Reports_Collection summary for each area, field officer and collection date,
        /// using the printed collection records.
        /// </summary>
        public List<ReportsController.Reports_Collection> GetReport_CollectionList()
        {
            // The groups are keyed by area, officer and date collected, and each group's totals
            // cover its own records.
            var groupedLists = Collection_PrintedResult().GroupBy(a => new { a.AreaID, a.AreaName, a.FieldOfficer, a.DateCollected }).ToList();
            // Flattens the groups back into a single list of all records, ordered group by group.
            var gx = groupedLists.SelectMany(g => g).ToList();
            // Any never calls the predicate on an empty list, so gx[0] is read only when a row
            // exists.
            var checker = gx.Any(dt => dt.ToString() == DateTime.Parse(Convert.ToDateTime(gx[0].DateCreated).ToString("yyyy-MM-dd")).ToString());
            List<ReportsController.Reports_Collection> d = new List<ReportsController.Reports_Collection>();
           
     
            foreach (var group in groupedLists)
            {

                // Null and empty advance payments are left out of this sum. The later sums drop
                // only empty strings, so a null field there reaches double.Parse, which throws.
                var totalCollection = group.Where(a => a.AdvancePayment != null && a.AdvancePayment != "").Select(a => double.Parse(a.AdvancePayment)).Sum();

                var totalApproved = group.Where(a => a.ApprovedDailyAmountDue != "").Select(a => double.Parse(a.ApprovedDailyAmountDue)).Sum();

                var totalSavings = group.Where(a => a.Savings != "").Select(a => double.Parse(a.Savings)).Sum();

                var totalOutstanding = group.Where(a => a.OutstandingBalance != "").Select(a => double.Parse(a.OutstandingBalance)).Sum();

                var totalApprovedAdvance = group.Where(a => a.ApprovedAdvancePayment != "").Select(a => double.Parse(a.ApprovedAdvancePayment)).Sum();

                var totalApprovedLapses = group.Where(a => a.LapsePayment != "").Select(a => double.Parse(a.LapsePayment)).Sum();

                var totalCollected = group.Where(a => a.CollectedAmount != "").Select(a => double.Parse(a.CollectedAmount)).Sum();
                var totalFieldex = group.Where(a => a.FieldExpenses != "").Select(a => double.Parse(a.FieldExpenses)).Sum();

                // This counts rows whose status is exactly "NO PAYMENT", case included, per group.
                var totalNP= group.Where(a => a.Collection_Status == "NO PAYMENT").ToList();

                var holder_data = new ReportsController.Reports_Collection
                {

                    AreaName = group.Key.AreaName,
                    FieldOfficer = group.Key.FieldOfficer,
                    DateCollected = group.Key.DateCollected ,
                    TotalCollection = Math.Ceiling(totalApproved).ToString(),
                    TotalSavings = Math.Ceiling(double.Parse(totalSavings.ToString())).ToString(),
                    TotalLapses = Math.Ceiling(totalApprovedLapses).ToString(),
                    CashRemit = Math.Ceiling(totalCollected).ToString(),
                    TotalNP = totalNP.Count.ToString(),
                    TotalAdvance = Math.Ceiling(double.Parse(totalApprovedAdvance.ToString())).ToString(),
                };
                d.Add(holder_data);

            }


            return d;

        }



     

    }
}
