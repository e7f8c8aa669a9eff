/*
 * Builds per-area and per-sheet money summaries from the records returned by
 * Collection_PrintedResult. ShowAreaReports reads the field areas from the sp_fieldareas stored
 * procedure and keeps the printed records whose DateCollected lies in an inclusive date range. For
 * each area it sums the string amount fields as doubles and counts the matching NO PAYMENT
 * entries, giving one Reports_Collection per area. ShowArea applies no date filter; it groups all
 * printed records by RefNo and DateCreated and returns one AreaDetailsVM per group. Both methods
 * skip empty amount strings and round each total up with Math.Ceiling.
 */
using System.Data;
using static ObsaVel.Controllers.ReportsController;
using static ObsaVel.Controllers.CollectionController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Both bounds are inclusive and compared as full DateTime values, so a dateto at midnight
        /// leaves out records stamped later that same day.
        /// </summary>
        public List<Reports_Collection> ShowAreaReports(DateTime datefrom, DateTime dateto)
        {
            DBMethods.dashdayresult result = dashdatecomputation();

            // Only the first table is read, and its rows must carry the AreaID, AreaName, Lname,
            // Fname and Mname columns used below.
            DataSet myDataSet = db.SelectDb_SP("sp_fieldareas");
            DataTable fieldarea = myDataSet.Tables[0];

            List<Reports_Collection> fieldreports= new List<Reports_Collection>();

            // int.Parse throws if result.totaldays is not an integer string, so that value must be
            // numeric before any area is processed.
            DateTime days = DateTime.Today.AddDays(-int.Parse(result.totaldays));

            // The date filter runs once and ToList materializes it, so every per-area sum below
            // scans this same list. Convert.ToDateTime throws on a DateCollected it cannot parse.
            var getcolsent = Collection_PrintedResult().Where(a => Convert.ToDateTime(a.DateCollected) >= datefrom && Convert.ToDateTime(a.DateCollected) <= dateto).ToList();

            // Each area row yields exactly one report entry, even when no record matches it; its
            // sums then come out as "0".
            foreach (DataRow dr in fieldarea.Rows)
            {
                // Each sum keeps this area's records whose field is not an empty string, parses
                // them as double and turns the total into a string that is parsed again when the
                // entry is built.
                var getapproveddaily = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.ApprovedDailyAmountDue != "").Select(a => double.Parse(a.ApprovedDailyAmountDue)).Sum().ToString();

                var getsavings = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.Savings != "").Select(a => double.Parse(a.Savings)).Sum().ToString();

                var getoutstanding = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.OutstandingBalance != "").Select(a => double.Parse(a.OutstandingBalance)).Sum().ToString();

                var getadcadvancepayment = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.ApprovedAdvancePayment != "").Select(a => double.Parse(a.ApprovedAdvancePayment)).Sum().ToString();

                var getlapses = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.LapsePayment != "").Select(a => double.Parse(a.LapsePayment)).Sum().ToString();

                var getcollamt = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.CollectedAmount != "").Select(a => double.Parse(a.CollectedAmount)).Sum().ToString();

                var getfieldexp = getcolsent.Where(a => a.AreaID == dr["AreaID"].ToString() && a.FieldExpenses != "").Select(a => double.Parse(a.FieldExpenses)).Sum().ToString();

                // Non-payments are filtered on DateCreated, not DateCollected; entries with no
                // DateCreated (no collection sheet yet) are left out. Only rows whose
                // Payment_Method is exactly "NO PAYMENT" are counted.
                var getnp = getAreaLoanSummary_2(dr["AreaID"].ToString(), "").Where(a => a.DateCreated != "" && Convert.ToDateTime(a.DateCreated) >= datefrom && Convert.ToDateTime(a.DateCreated) <= dateto && a.Payment_Method== "NO PAYMENT").ToList();

                double exp = double.Parse(getapproveddaily) * double.Parse(result.totaldays);
                
                // Amounts are rounded up, so a summed 1520.25 becomes "1521". TotalNP is a plain
                // count, not an amount.
                fieldreports.Add(new Reports_Collection()
                {
                    AreaName = dr["AreaName"].ToString(),
                    FieldOfficer = dr["Lname"].ToString() + ", " + dr["Fname"].ToString() + ", " + dr["Mname"].ToString(),
                    TotalCollection = Math.Ceiling(double.Parse(getapproveddaily)).ToString(),
                    TotalSavings = Math.Ceiling(double.Parse(getsavings)).ToString(),
                    TotalLapses = Math.Ceiling(double.Parse(getlapses)).ToString(),
                    CashRemit = Math.Ceiling(double.Parse(getcollamt)).ToString(),
                    TotalNP = getnp.Count().ToString(),
                    TotalAdvance = Math.Ceiling(double.Parse(getadcadvancepayment)).ToString()

                });
            }

            return fieldreports;
        }

        /// <summary>
        /// Each distinct pair of RefNo and DateCreated yields one entry, built from every printed
        /// record with no date range applied.
        /// </summary>
        public List<AreaDetailsVM> ShowArea()
        {
            // The anonymous-type key compares both strings by value, so the same RefNo with two
            // different DateCreated values forms two groups.
            var getlog = Collection_PrintedResult().GroupBy(a => new { a.RefNo, a.DateCreated }).ToList();

            var getprint = getlog.SelectMany(g => g).ToList();

            var compare = getprint.Any(dt => dt.ToString() == DateTime.Parse(Convert.ToDateTime(getprint[0].DateCreated).ToString("yyyy-MM-dd")).ToString());

            List<AreaDetailsVM> results = new List<AreaDetailsVM>();

            
            // These totals are declared once and overwritten in each pass, so no value carries
            // over from one group to the next.
            double totaladvance;
            double totalAC;
            double totalsavings;
            double totaloutstanding;
            double totaladcadvancepayment;
            double totallapses;
            double totalcollamt;
            double totalfieldexp;

            // The totals below sum each RefNo and DateCreated group's own records.
            foreach (var group in getlog)
            {
                // Only AdvancePayment also skips null values; the other fields skip just empty
                // strings.
                totaladvance = group.Where(a => a.AdvancePayment != null && a.AdvancePayment != "").Select(a => double.Parse(a.AdvancePayment)).Sum();

                totalAC = group.Where(a => a.ApprovedDailyAmountDue != "").Select(a => double.Parse(a.ApprovedDailyAmountDue)).Sum();

                totalsavings = group.Where(a => a.Savings != "").Select(a => double.Parse(a.Savings)).Sum();

                totaloutstanding = group.Where(a => a.OutstandingBalance != "").Select(a => double.Parse(a.OutstandingBalance)).Sum();

                totaladcadvancepayment = group.Where(a => a.ApprovedAdvancePayment != "").Select(a => double.Parse(a.ApprovedAdvancePayment)).Sum();

                totallapses = group.Where(a => a.LapsePayment != "").Select(a => double.Parse(a.LapsePayment)).Sum();

                totalcollamt = group.Where(a => a.CollectedAmount != "").Select(a => double.Parse(a.CollectedAmount)).Sum();

                totalfieldexp = group.Where(a => a.FieldExpenses != "").Select(a => double.Parse(a.FieldExpenses)).Sum();

                // TotalCollectible and ExpectedCollection hold the same rounded-up value.
                // TotalItems counts the records in this group.
                results.Add(new AreaDetailsVM()
                {
                    TotalCollectible = Math.Ceiling(double.Parse(totalAC.ToString())),
                    Total_Balance = Math.Ceiling(double.Parse(totaloutstanding.ToString())),
                    Total_savings = Math.Ceiling(double.Parse(totalsavings.ToString())),
                    Total_advance = Math.Ceiling(double.Parse(totaladcadvancepayment.ToString())),
                    Total_lapses = Math.Ceiling(totallapses),
                    Total_collectedAmount = Math.Ceiling(totalcollamt),
                    Collection_RefNo = group.Key.RefNo,
                    DateCreated = group.Key.DateCreated,
                    TotalItems = group.Count().ToString(),
                    ExpectedCollection = Math.Ceiling(double.Parse(totalAC.ToString())),
                    AdvancePayment= Math.Ceiling(double.Parse(totaladvance.ToString())),

                });
            }
           
            // GroupBy keeps the order in which each key first appears, so the entries follow the
            // order of Collection_PrintedResult.
            return results;
        }
    }
}
