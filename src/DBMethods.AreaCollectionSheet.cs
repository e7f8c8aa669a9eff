/*
 * Builds the collection sheet for one area. It loads the area and its field officer, then reads
 * one collection header for that area to get the shared status, reference numbers, field expenses
 * and collection date. For each barangay and city pair in the area's City column, it loads active
 * borrowers with their loans and turns each qualifying row into a
 * CollectionController.CollectionVM. With no arearefno the payment fields get placeholder values;
 * with one, the per-member collection rows for that reference number are joined and copied. Daily
 * loans are listed while they carry a balance, other loans only when their term end is near today.
 */
using System.Data;
using System.Data.SqlClient;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Returns the sheet entries for areas whose AreaID equals areaid, optionally narrowed to
        /// the collection whose Area_RefNo equals arearefno. The list is empty when no area
        /// matches, or when every borrower found has a zero balance or falls outside the term-end
        /// window. Parse failures are not caught here and leave the method by exception. These
        /// include dates, numbers, or a City entry without a comma.
        /// </summary>
        public List<Controllers.CollectionController.CollectionVM> getAreaLoanSummary_2(string areaid, string arearefno)
        {
            // Today's date as text. Each later use parses it back with Convert.ToDateTime, which
            // gives midnight of the current day. So every date comparison below measures from the
            // start of today on the server clock, not from the current time.
            string datenow = DateTime.Now.ToString("yyyy-MM-dd");
            // Collects one view model per qualifying loan row across all area rows and all
            // barangay and city pairs. It is the method's only result and is not cleared between
            // iterations.
            List<Controllers.CollectionController.CollectionVM> borrowerlist = new List<Controllers.CollectionController.CollectionVM>();
            // WHERE fragments for the header query and the member queries. They stay empty unless
            // arearefno is non-empty. Because they are declared outside the loop, they carry the
            // same text for every area row.
            string area_rf = "";
            string arearefer = "";
            // Header values start at their defaults and are overwritten only when the header query
            // returns a row. They live outside the area loop, so an area row that finds no header
            // keeps whatever the previous area row stored. collection_rf receives the header's
            // Collection_Status_Id, not a reference number.
            string collection_rf = "";
            // Holds the header's DateCreated as yyyy-MM-dd, or an empty string when the joined
            // collection has no creation date. It becomes DateCreated on every entry built for the
            // area row.
            string datecollected = "";
            // Kept as text, not a number, and copied unchanged into each entry's FieldExpenses. So
            // "0" is what callers see when no header row exists.
            string fieldExpenses = "0";
            // PENDING and NO PAYMENT mirror the defaults the header query substitutes for NULL
            // columns. A missing header and a header with NULL links therefore look the same to
            // the caller.
            string arearef_ = "PENDING";
            string colref_ = "PENDING";
            string col_status = "NO PAYMENT";
            // Loads the area together with its field officer's name parts. The INNER JOIN drops an
            // area whose FOID has no field officer row, which leaves the result list empty. Quotes
            // in areaid are doubled so the value stays inside one SQL string literal.
            string sqlSyntax_2 = "SELECT   tbl_Area_Model.Id, tbl_Area_Model.Area, tbl_Area_Model.City, tbl_Area_Model.FOID, tbl_Area_Model.Status, tbl_Area_Model.DateCreated, tbl_Area_Model.DateUpdated, tbl_Area_Model.AreaID, \r\n                         tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix\r\nFROM            tbl_Area_Model INNER JOIN\r\n                         tbl_FieldOfficer_Model ON tbl_Area_Model.FOID = tbl_FieldOfficer_Model.FOID\r\n                        where tbl_Area_Model.AreaID ='" + areaid?.Replace("'", "''") + "'";
            DataTable dt1 = new DataTable();
            // Only the first table of the DataSet returned by SelectDb is read.
            dt1 = db.SelectDb(sqlSyntax_2).Tables[0];
            // Each area row matched by AreaID runs the whole pipeline and appends to the same
            // list. If several rows share one AreaID, their borrowers are added once per row.
            foreach (DataRow dr1_ in dt1.Rows)
            {
                // A null arearefno, like an empty one, adds no filter.
                if (!string.IsNullOrEmpty(arearefno))
                {
                    // Restricts the header query to one collection of this area. The surrounding
                    // spaces keep the fragment separated from the text before and after it.
                    area_rf = " and tbl_CollectionArea_Model.Area_RefNo = '" + arearefno?.Replace("'", "''") + "'  ";
                    // The same restriction, aimed at tbl_Collection_AreaMember_Model and used only
                    // by the member queries of the reference-number branch. It tests a left-joined
                    // table in the WHERE clause, so loans without a member collection row for this
                    // reference number drop out of those results.
                    arearefer = " and tbl_Collection_AreaMember_Model.Area_RefNo = '" + arearefno?.Replace("'", "''") + "'  ";
                }
                // Reads the area's collection header with a default for each NULL column. The
                // columns are the collection status text and id, the area and collection reference
                // numbers, the collection creation date, and field expenses. The left joins keep a
                // header whose collection or status row is missing. The AreaID comes from the area
                // row. Without area_rf, any collection of the area can match.
                string subsql_2 = "select\r\n                CASE \r\n                WHEN col_stats.[Status] IS NULL THEN 'NO PAYMENT' \r\n                ELSE col_stats.[Status] END as Collection_Status ,\r\n                CASE \r\n                WHEN tbl_CollectionArea_Model.Collection_Status IS NULL THEN '0'\r\n                ELSE tbl_CollectionArea_Model.Collection_Status END as Collection_Status_Id,\r\n                CASE \r\n                WHEN tbl_CollectionArea_Model.Area_RefNo IS NULL THEN 'PENDING'\r\n                ELSE tbl_CollectionArea_Model.Area_RefNo END AS Area_RefNo,\r\n                CASE\r\n                WHEN tbl_CollectionModel.RefNo IS NULL THEN 'PENDING' \r\n                ELSE  tbl_CollectionModel.RefNo  END as Collection_RefNo,\r\n                CASE \r\n                WHEN col_stats.[Status] IS NULL THEN 'NO PAYMENT' \r\n                ELSE col_stats.[Status] END as Collection_Status,tbl_CollectionModel.DateCreated,\r\n\t\t\t\t CASE \r\n                WHEN tbl_CollectionArea_Model.FieldExpenses IS NULL THEN '0'\r\n                ELSE tbl_CollectionArea_Model.FieldExpenses END as FieldExpenses\r\n                from \r\n                tbl_CollectionArea_Model left join\r\n                tbl_CollectionModel on tbl_CollectionArea_Model.CollectionRefNo = tbl_CollectionModel.RefNo left join\r\n                tbl_CollectionStatus_Model as col_stats on col_stats.Id = tbl_CollectionArea_Model.Collection_Status \r\n                where tbl_CollectionArea_Model.AreaID = '" + dr1_["AreaID"].ToString() + "' " + area_rf + " ";
                DataTable dt4_ = new DataTable();
                // Only the first returned row is read below. The query has no ORDER BY, so when
                // several headers match, the database decides which one supplies the values.
                dt4_ = db.SelectDb(subsql_2).Tables[0];
                if (dt4_.Rows.Count != 0)
                {
                    // A NULL DateCreated from the left join comes back as DBNull, whose ToString
                    // is empty. The date then stays empty instead of reaching Convert.ToDateTime.
                    // Any other value is reformatted to yyyy-MM-dd, dropping the time of day.
                    datecollected = (dt4_.Rows[0]["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dt4_.Rows[0]["DateCreated"].ToString()).ToString("yyyy-MM-dd"));
                    // These header values are shared by every entry built later for this area row.
                    // All borrowers on one sheet therefore show the same collection status, status
                    // id, reference numbers and field expenses.
                    collection_rf = dt4_.Rows[0]["Collection_Status_Id"].ToString();
                    // NULL reference numbers arrive from the query as PENDING, matching the
                    // defaults set before the loop.
                    arearef_ = dt4_.Rows[0]["Area_RefNo"].ToString();
                    colref_ = dt4_.Rows[0]["Collection_RefNo"].ToString();
                    // col_status later picks between the Collected branch and the other branch
                    // when entries are built. With no header row it stays NO PAYMENT.
                    col_status = dt4_.Rows[0]["Collection_Status"].ToString() ;
                    // FieldExpenses arrives as the text 0 when the column is NULL. It is stored
                    // without being parsed.
                    fieldExpenses = dt4_.Rows[0]["FieldExpenses"].ToString();
                }

                // The area's City column holds a list of barangay and city pairs: entries are
                // separated by |, and each entry splits on a comma into barangay, then city. The
                // whole string is lowercased first. So the values sent to SQL are lowercase, and
                // matching against the member's Barangay and City relies on the database collation
                // for case. For example, "north,alpha|south, beta" gives the entries "north,alpha"
                // and "south, beta".
                List<string> arr = dr1_["City"].ToString().ToLower().Split("|").ToList();

                // Each pair triggers its own member query. A pair listed twice, or members matched
                // by two entries, are added once per entry.
                for (int x = 0; x < arr.Count; x++)
                {
                    // An entry without a comma leaves arr2 with one element, and reading arr2[1]
                    // then throws IndexOutOfRangeException. A trailing | gives an empty entry that
                    // fails the same way. Extra commas are ignored, since only the first two
                    // pieces are read.
                    string[] arr2 = arr[x].Split(",");
                    // cmd is the barangay and cts the city. Both are trimmed and quote-doubled
                    // where they enter the SQL text, so " beta" from the example above is sent as
                    // beta.
                    string cmd = arr2[0];
                    string cts = arr2[1];

                    // Chooses the query shape for this pair. Without a reference number, members
                    // are listed from their loans alone with placeholder payment fields. With one,
                    // the per-member collection rows of that reference number are joined in and
                    // their payment values are copied.
                    if (arearefno == null || arearefno == "")
                    {
                        // Lists members with Status 1 in this barangay and city whose application
                        // Status is 14, with name, co-maker, loan balance, dates, savings, terms
                        // and upload path. NULL balances and daily amounts become 0. NULL dates
                        // become a fixed early date, so Convert.ToDateTime below can parse them. A
                        // member with no upload row of Type 1 gets NO FILE FOUND. Because the
                        // WHERE clause tests tbl_Member_Model columns, applications without a
                        // member row drop out despite the left joins.
                        string subsql = "\r\n                \r\n                                 select \r\n                                tbl_Member_Model.Fname,\r\n                                tbl_Member_Model.Mname,\r\n                                tbl_Member_Model.Lname,\r\n                                tbl_Member_Model.Suffix,\r\n                                tbl_Member_Model.Cno,\r\n                                tbl_Member_Model.MemId,\r\n                                tbl_Application_Model.NAID,\r\n                                tbl_CoMaker_Model.Fname as Co_Fname,\r\n                                tbl_CoMaker_Model.Mname as Co_Mname,\r\n                                tbl_CoMaker_Model.lnam  as Co_Lname,\r\n                                tbl_CoMaker_Model.Suffi as Co_Suffix,\r\n                                tbl_CoMaker_Model.Cno as Co_Cno,\r\n                                tbl_Application_Model.Remarks ,\r\n\r\n                                tbl_LoanHistory_Model.Penalty,\r\n                                Case when tbl_LoanDetails_Model.ApprovedDailyAmountDue  IS NULL then 0 \r\n                                else tbl_LoanDetails_Model.ApprovedDailyAmountDue end\r\n                                as DailyCollectibles,\r\n                                case when tbl_LoanHistory_Model.OutstandingBalance IS NULL THEN 0\r\n                                ELSE tbl_LoanHistory_Model.OutstandingBalance end as AmountDue ,\r\n                                CASE WHEN tbl_LoanHistory_Model.DueDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                                ELSE tbl_LoanHistory_Model.DueDate END AS DueDate,\r\n                                case when tbl_LoanHistory_Model.DateOfFullPayment  IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                                ELSE tbl_LoanHistory_Model.DateOfFullPayment END AS  DateOfFullPayment,\r\n                                CASE WHEN tbl_MemberSavings_Model.TotalSavingsAmount IS NULL THEN 0 \r\n                                ELSE tbl_MemberSavings_Model.TotalSavingsAmount END AS TotalSavingsAmount,\r\n                              -- CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0 \r\n                   -- ELSE tbl_Collection_AreaMember_Model.AdvancePayment  END AS ApprovedAdvancePayment,\r\n                                tbl_LoanDetails_Model.ApprovedLoanAmount as LoanPrincipal,\r\n                                CASE WHEN tbl_Application_Model.ReleasingDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                                ELSE tbl_Application_Model.ReleasingDate  END AS ReleasingDate, \r\n                                tbl_TermsTypeOfCollection_Model.TypeOfCollection,\r\n                            ---    CASE WHEN tbl_Collection_AreaMember_Model.CollectedAmount IS NULL THEN 0\r\n                         ----       ELSE tbl_Collection_AreaMember_Model.CollectedAmount END AS CollectedAmount,\r\n                        -- --       CASE WHEN tbl_Collection_AreaMember_Model.LapsePayment IS NULL THEN 0\r\n                        --        ELSE tbl_Collection_AreaMember_Model.LapsePayment END AS LapsePayment,\r\n                        --        CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0\r\n                        --        ELSE tbl_Collection_AreaMember_Model.AdvancePayment END AS AdvancePayment,\r\n                         --       tbl_Collection_AreaMember_Model.Payment_Status as Payment_Status_Id,\r\n                       ---             CASE\r\n                        --                WHEN tbl_CollectionStatus_Model.[Status] IS NULL THEN 'PENDING'\r\n                         --               ELSE tbl_CollectionStatus_Model.[Status]\r\n                             --       END as Payment_Status,\r\n\r\n\r\n                        --    CASE \r\n                         --   WHEN tbl_Collection_AreaMember_Model.Payment_Method IS NULL THEN 'NO PAYMENT'\r\n                         --   WHEN tbl_Collection_AreaMember_Model.Payment_Method = '' THEN 'NO PAYMENT'\r\n                       --     ELSE tbl_Collection_AreaMember_Model.Payment_Method END AS Payment_Method,\r\n\r\n\r\n\r\n\r\n                          --  CASE WHEN tbl_Collection_AreaMember_Model.DateCollected IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                        --    ELSE tbl_Collection_AreaMember_Model.DateCollected  END AS DateCollected,\r\n\r\n                            CASE WHEN file_.FilePath IS NULL THEN 'NO FILE FOUND'\r\n                            ELSE file_.FilePath END AS FilePath,\r\n\r\n                            tbl_LoanDetails_Model.ModeOfRelease,\r\n                            tbl_LoanDetails_Model.ModeOfReleaseReference,\r\n                            tbl_TermsOfPayment_Model.LoanInsuranceAmount,\r\n\t\t                    tbl_TermsOfPayment_Model.InterestRate,\r\n                            tbl_TermsOfPayment_Model.LifeInsuranceAmount, tbl_TermsTypeOfCollection_Model.Value\r\n                            from\r\n                            tbl_Application_Model left join \r\n                            tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join \r\n                            tbl_Member_Model on tbl_LoanDetails_Model.MemId  = tbl_Member_Model.MemId left join \r\n                            tbl_LoanHistory_Model on tbl_LoanDetails_Model.NAID= tbl_LoanHistory_Model.NAID left JOIN \r\n                            tbl_CoMaker_Model on tbl_CoMaker_Model.MemId = tbl_Member_Model.MemId left JOIN\r\n                            tbl_MemberSavings_Model on tbl_Member_Model.MemId = tbl_MemberSavings_Model.MemId left JOIN\r\n                            tbl_TermsOfPayment_Model on tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId left JOIN\r\n                            tbl_TermsTypeOfCollection_Model on tbl_TermsTypeOfCollection_Model.Id = tbl_TermsOfPayment_Model.CollectionTypeId left JOIN\r\n                            (select  FilePath,MemId from tbl_fileupload_Model where tbl_fileupload_Model.[Type] = 1)  as file_ on file_.MemId = tbl_Member_Model.MemId\r\n                            where tbl_Member_Model.Barangay = '" + cmd.Trim().Replace("'", "''") + "' and tbl_Member_Model.City = '" + cts.Trim().Replace("'", "''") + "' and tbl_Member_Model.Status=1 and tbl_Application_Model.Status = 14 ";

                        DataTable dt2_ = new DataTable();
                        // The query returns one row per combination of matches in the left-joined
                        // tables. A member with two co-maker rows, for instance, yields two rows
                        // and so two entries.
                        dt2_ = db.SelectDb(subsql).Tables[0];

                        // An empty result adds nothing for this pair. This branch has no fallback
                        // query.
                        if (dt2_.Rows.Count != 0)
                        {

                            // Each row is classified by its own TypeOfCollection, which must equal
                            // Daily exactly. Anything else, including the empty value from a
                            // missing collection type row, goes to the term-end check.
                            foreach (DataRow dr2 in dt2_.Rows)
                            {
                                if (dr2["TypeOfCollection"].ToString() == "Daily")
                                {
                                    // InterestRate has no NULL default in the query, so a missing
                                    // terms row gives an empty string here and double.Parse throws
                                    // FormatException. The value is parsed with the current
                                    // culture and used as a fraction, as the arithmetic below
                                    // shows.
                                    double interest = double.Parse(dr2["InterestRate"].ToString());
                                    double principal = double.Parse((dr2["LoanPrincipal"].ToString() == "" ? "0" : dr2["LoanPrincipal"].ToString()));

                                    double penalty_amount = 0;
                                    double collectibles = 0;
                                    double amount_due_temp = 0;
                                    double penalty_pile = 0;

                                    // Past due means midnight today is strictly later than
                                    // DueDate. A DueDate of yesterday qualifies; a DueDate later
                                    // today does not. The early date that replaces a NULL DueDate
                                    // is in the past, so a loan without a due date counts as past
                                    // due.
                                    if (Convert.ToDateTime(datenow.ToString()) > Convert.ToDateTime(dr2["DueDate"].ToString()))
                                    {
                                        // The past-due collectible is the balance plus one
                                        // interest charge. With AmountDue 1000 and InterestRate
                                        // 0.05 this gives 1000 + 50 = 1050. The charge is added
                                        // once per call, not once per day overdue.
                                        collectibles = double.Parse(dr2["AmountDue"].ToString()) + (double.Parse(dr2["AmountDue"].ToString()) * interest);
                                        // PastDue carries only the added charge, 50 in the example
                                        // above, so AmountDue minus PastDue recovers the stored
                                        // balance.
                                        penalty_amount = double.Parse(dr2["AmountDue"].ToString()) * interest;
                                    }
                                    else
                                    {
                                        // Not past due: the collectible is the stored balance
                                        // unchanged and no charge is shown.
                                        collectibles = double.Parse(dr2["AmountDue"].ToString());
                                        penalty_amount = 0;
                                    }

                                    // A zero balance is skipped. This also drops loans without a
                                    // history row, whose NULL balance the query turned into 0. The
                                    // test reads the stored balance, not collectibles.
                                    if (double.Parse(dr2["AmountDue"].ToString()) != 0)
                                    {
                                        // Without a reference number there are no collection rows
                                        // to read, so this entry fills the payment fields with
                                        // fixed defaults. These are zero amounts, PENDING payment
                                        // status and reference numbers, and NO PAYMENT collection
                                        // status and method. Of the header values read earlier,
                                        // only DateCreated and FieldExpenses are used.
                                        Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                        // DailySavings, LoanAmount and AdvanceStatus are "0"
                                        // because the no-reference query selects no collection
                                        // member or loan amount columns.
                                        member.DailySavings = "0";
                                        member.LoanAmount = "0";
                                        member.AdvanceStatus = "0";
                                        member.Fname = dr2["Fname"].ToString();
                                        member.Mname = dr2["Mname"].ToString();
                                        member.Lname = dr2["Lname"].ToString();
                                        // DataRow lookup by name falls back to a case-insensitive
                                        // match, so "suffix" finds the Suffix column.
                                        member.Suffix = dr2["suffix"].ToString();
                                        member.Remarks = dr2["Remarks"].ToString();
                                        member.Penalty = dr2["Penalty"].ToString();
                                        // Every entry of the same area row gets the header's
                                        // collection date, not a per-member value.
                                        member.DateCreated = datecollected;
                                        member.MemId = dr2["MemId"].ToString();
                                        member.Cno = dr2["Cno"].ToString();
                                        // The display name takes the form Lname, Fname Mname
                                        // Suffix. Missing parts keep their separating spaces, so a
                                        // borrower with no middle name or suffix ends with extra
                                        // spaces.
                                        member.Borrower = dr2["Lname"].ToString() + ", " + dr2["Fname"].ToString() + " " + dr2["Mname"].ToString() + " " + dr2["Suffix"].ToString();
                                        member.NAID = dr2["NAID"].ToString();
                                        member.Co_Fname = dr2["Co_Fname"].ToString();
                                        member.Co_Mname = dr2["Co_Mname"].ToString();
                                        member.Co_Lname = dr2["Co_Lname"].ToString();
                                        member.Co_Suffix = dr2["Co_Suffix"].ToString();
                                        // The co-maker name runs first name first, unlike
                                        // Borrower. It is only spaces when no co-maker row joined,
                                        // since each NULL part turns into an empty string.
                                        member.Co_Borrower = dr2["Co_Fname"].ToString() + " " + dr2["Co_Mname"].ToString() + " " + dr2["Co_Lname"].ToString() + " " + dr2["Co_Suffix"].ToString();
                                        member.Co_Cno = dr2["Co_Cno"].ToString();
                                        member.DailyCollectibles = dr2["DailyCollectibles"].ToString();
                                        // AmountDue holds the computed collectible, so it includes
                                        // the past-due charge when one applies. DailyCollectibles
                                        // above is the stored daily amount.
                                        member.AmountDue = collectibles.ToString();
                                        // Dates are passed as DataRow text in the current
                                        // culture's default DateTime format. A NULL due date
                                        // therefore shows the fixed early date rather than an
                                        // empty string.
                                        member.DueDate = dr2["DueDate"].ToString();
                                        member.DateOfFullPayment = dr2["DateOfFullPayment"].ToString();
                                        member.TotalSavingsAmount = dr2["TotalSavingsAmount"].ToString();
                                        // Advance, collected and lapse amounts are fixed at zero
                                        // because this query has no collection member columns. The
                                        // reference-number branch reads them instead.
                                        member.ApprovedAdvancePayment = "0";
                                        member.LoanPrincipal = dr2["LoanPrincipal"].ToString();
                                        member.ReleasingDate = dr2["ReleasingDate"].ToString();
                                        member.TypeOfCollection = dr2["TypeOfCollection"].ToString();
                                        member.CollectedAmount = "0";
                                        member.LapsePayment = "0";
                                        member.AdvancePayment = "0";
                                        // Without a reference number, every entry reports PENDING
                                        // payment and NO PAYMENT collection, whatever the header
                                        // query found.
                                        member.Payment_Status_Id = "0";
                                        member.Payment_Status = "PENDING";
                                        member.Collection_Status = "NO PAYMENT";
                                        member.Collection_Status_Id = "0";
                                        member.Payment_Method = "NO PAYMENT";
                                        // Area, area id, field officer name and FOID come from the
                                        // outer area row, so they are the same for every entry on
                                        // the sheet.
                                        member.AreaName = dr1_["Area"].ToString();
                                        member.AreaID = dr1_["AreaID"].ToString();
                                        // FieldExpenses from the header is kept even in this
                                        // placeholder entry.
                                        member.FieldExpenses = fieldExpenses;
                                        // PENDING is written directly, even when a header row
                                        // supplied an Area_RefNo in arearef_.
                                        member.Area_RefNo = "PENDING";
                                        // PastDue is the charge computed above, turned into text.
                                        // It is 0 when the loan is not past due.
                                        member.PastDue = penalty_amount.ToString();
                                        member.Collection_RefNo = "PENDING";
                                        // The field officer name is joined with single spaces and,
                                        // like the co-maker name, keeps empty slots for missing
                                        // parts.
                                        member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                        member.FOID = dr1_["FOID"].ToString();
                                        // FilePath is NO FILE FOUND when the member has no upload
                                        // row of Type 1.
                                        member.FilePath = dr2["FilePath"].ToString();
                                        // DateCollected is empty here because this query reads no
                                        // collection date.
                                        member.DateCollected ="";
                                        member.LoanInsurance = dr2["LoanInsuranceAmount"].ToString();
                                        // Entries are appended in query order. Nothing sorts or
                                        // removes duplicates from the list afterwards.
                                        borrowerlist.Add(member);
                                    }


                                }
                                else
                                {
                                    // For non-daily loans, Value from the collection type row is
                                    // taken as a number of days and must parse as an integer. A
                                    // missing collection type row gives an empty Value, and
                                    // int.Parse then throws FormatException.
                                    int numOfDays_ = int.Parse(dr2["Value"].ToString());
                                    DateTime start_releasingdate = Convert.ToDateTime(datenow.ToString());
                                    // The term end is ReleasingDate plus that many days.
                                    // ReleasingDate keeps its time of day, while the start is
                                    // midnight today.
                                    DateTime end_releasingdate = Convert.ToDateTime(dr2["ReleasingDate"].ToString()).AddDays(numOfDays_);
                                    // The difference is positive when the term end is still ahead
                                    // and negative when it has passed.
                                    TimeSpan diff = end_releasingdate - start_releasingdate;
                                    // TimeSpan.Days is the whole-day part truncated toward zero.
                                    // So any difference under 24 hours in either direction gives
                                    // 0.
                                    int diffInDays = diff.Days;
                                    // The loan is listed only when its term end lies within 24
                                    // hours of midnight today. Take a loan released 30 days ago at
                                    // 15:00. With Value 30 the end is today 15:00, the difference
                                    // is 15 hours, Days is 0, and it is listed. With Value 31 the
                                    // difference is 1 day 15 hours, Days is 1, and it is skipped.
                                    // With Value 29 the difference is minus 9 hours, Days is 0,
                                    // and it is listed.
                                    if (diffInDays == 0)
                                    {
                                        
                                        // From here the steps repeat the Daily case: the same
                                        // interest parsing, past-due charge and zero-balance
                                        // filter, then the same placeholder entry.
                                        double interest = double.Parse(dr2["InterestRate"].ToString());
                                        double principal = double.Parse((dr2["LoanPrincipal"].ToString() == "" ? "0" : dr2["LoanPrincipal"].ToString()));

                                        double penalty_amount = 0;
                                        double collectibles = 0;

                                        double amount_due_temp = 0;
                                        double penalty_pile = 0;

                                        // This is the same strict test against midnight today. A
                                        // loan whose term ends today is still marked past due when
                                        // its DueDate is earlier.
                                        if (Convert.ToDateTime(datenow.ToString()) > Convert.ToDateTime(dr2["DueDate"].ToString()))
                                        {
                                            collectibles = double.Parse(dr2["AmountDue"].ToString()) + (double.Parse(dr2["AmountDue"].ToString()) * interest);
                                            penalty_amount = double.Parse(dr2["AmountDue"].ToString()) * interest;
                                        }
                                        else
                                        {
                                            collectibles = double.Parse(dr2["AmountDue"].ToString());
                                            penalty_amount = 0;
                                        }

                                        // Zero balances are skipped here too, even when the term
                                        // ends today.
                                        if (double.Parse(dr2["AmountDue"].ToString()) != 0)
                                        {

                                            // This entry sets the same fields from the same
                                            // sources as the Daily placeholder entry. The two are
                                            // built separately, so both need the same change when
                                            // a field is added.
                                            Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                            member.LoanAmount = "0";
                                            member.DailySavings = "0";
                                            member.AdvanceStatus = "0";
                                            member.Fname = dr2["Fname"].ToString();
                                            member.Mname = dr2["Mname"].ToString();
                                            member.Lname = dr2["Lname"].ToString();
                                            member.Suffix = dr2["suffix"].ToString();
                                            member.Remarks = dr2["Remarks"].ToString();
                                            member.Penalty = dr2["Penalty"].ToString();
                                            member.DateCreated = datecollected;
                                            member.MemId = dr2["MemId"].ToString();
                                            member.Cno = dr2["Cno"].ToString();
                                            member.Borrower = dr2["Lname"].ToString() + ", " + dr2["Fname"].ToString() + " " + dr2["Mname"].ToString() + " " + dr2["Suffix"].ToString();
                                            member.NAID = dr2["NAID"].ToString();
                                            member.Co_Fname = dr2["Co_Fname"].ToString();
                                            member.Co_Mname = dr2["Co_Mname"].ToString();
                                            member.Co_Lname = dr2["Co_Lname"].ToString();
                                            member.Co_Suffix = dr2["Co_Suffix"].ToString();
                                            member.Co_Borrower = dr2["Co_Fname"].ToString() + " " + dr2["Co_Mname"].ToString() + " " + dr2["Co_Lname"].ToString() + " " + dr2["Co_Suffix"].ToString();
                                            member.Co_Cno = dr2["Co_Cno"].ToString();
                                            member.DailyCollectibles = dr2["DailyCollectibles"].ToString();
                                            member.AmountDue = collectibles.ToString();
                                            member.DueDate = dr2["DueDate"].ToString();
                                            member.DateOfFullPayment = dr2["DateOfFullPayment"].ToString();
                                            member.TotalSavingsAmount = dr2["TotalSavingsAmount"].ToString();
                                            member.ApprovedAdvancePayment = "0";
                                            member.LoanPrincipal = dr2["LoanPrincipal"].ToString();
                                            member.ReleasingDate = dr2["ReleasingDate"].ToString();
                                            member.TypeOfCollection = dr2["TypeOfCollection"].ToString();
                                            member.CollectedAmount = "0";
                                            member.LapsePayment = "0";
                                            member.AdvancePayment = "0";
                                            member.PastDue = penalty_amount.ToString();
                                            member.Payment_Status_Id = "0";
                                            member.Payment_Status = "PENDING";
                                            member.Collection_Status = "NO PAYMENT";
                                            member.Collection_Status_Id = "0";
                                            member.Payment_Method = "NO PAYMENT";
                                            member.AreaName = dr1_["Area"].ToString();
                                            member.AreaID = dr1_["AreaID"].ToString();
                                            member.FieldExpenses = fieldExpenses;
                                            member.Area_RefNo = "PENDING";
                                            member.Collection_RefNo = "PENDING";
                                            member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                            member.FOID = dr1_["FOID"].ToString();
                                            member.FilePath = dr2["FilePath"].ToString();
                                            member.DateCollected = "";
                                            member.LoanInsurance = dr2["LoanInsuranceAmount"].ToString();
                                            borrowerlist.Add(member);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The member query extended with the per-member collection rows and the
                        // history LoanAmount, all with NULL defaults. These rows supply advance
                        // status, daily savings, collected, lapse and advance amounts, and payment
                        // status, method and date. An empty Payment_Method also becomes NO
                        // PAYMENT. TotalSavingsAmount sums Savings over every collection member
                        // row of the application, not only this reference number. ReleasingDate
                        // has no NULL default here. arearefer keeps only member rows of the
                        // requested Area_RefNo.
                        string subsql = "\r\n                \r\n                    select \r\n                    tbl_Member_Model.Fname,\r\n                    tbl_Member_Model.Mname,\r\n                    tbl_Member_Model.Lname,\r\n                    tbl_Member_Model.Suffix,\r\n                    tbl_Member_Model.Cno,\r\n                    tbl_Member_Model.MemId,\r\n                    tbl_Application_Model.NAID,\r\n                    tbl_CoMaker_Model.Fname as Co_Fname,\r\n                    tbl_CoMaker_Model.Mname as Co_Mname,\r\n                    tbl_CoMaker_Model.lnam  as Co_Lname,\r\n                    tbl_CoMaker_Model.Suffi as Co_Suffix,\r\n                    tbl_CoMaker_Model.Cno as Co_Cno,\r\n                    tbl_Application_Model.Remarks ,\r\n                    case when tbl_Collection_AreaMember_Model.AdvanceStatus is null then 0\r\n\t\t\t\t\telse  tbl_Collection_AreaMember_Model.AdvanceStatus end as AdvanceStatus,\r\n                    case when tbl_Collection_AreaMember_Model.Savings is null then 0 else  tbl_Collection_AreaMember_Model.Savings end  as DailySavings,\r\n                    tbl_LoanHistory_Model.Penalty,\r\n                    Case when tbl_LoanDetails_Model.ApprovedDailyAmountDue  IS NULL then 0 \r\n                    else tbl_LoanDetails_Model.ApprovedDailyAmountDue end\r\n                    as DailyCollectibles,\r\n                    case when tbl_LoanHistory_Model.OutstandingBalance IS NULL THEN 0\r\n                    ELSE tbl_LoanHistory_Model.OutstandingBalance end as AmountDue ,\r\n                    CASE WHEN tbl_LoanHistory_Model.DueDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                    ELSE tbl_LoanHistory_Model.DueDate END AS DueDate,\r\n                    case when tbl_LoanHistory_Model.DateOfFullPayment  IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                    ELSE tbl_LoanHistory_Model.DateOfFullPayment END AS  DateOfFullPayment,\r\n                    case when \r\n\t\t\t\t\t(Select  Sum(Savings) from tbl_Collection_AreaMember_Model where tbl_Collection_AreaMember_Model.NAID=tbl_Application_Model.NAID) is null then 0 else\r\n\t\t\t\t\t(Select  Sum(Savings) from tbl_Collection_AreaMember_Model where tbl_Collection_AreaMember_Model.NAID=tbl_Application_Model.NAID) end as TotalSavingsAmount,\r\n                    \r\n                    CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0 \r\n                    ELSE tbl_Collection_AreaMember_Model.AdvancePayment  END AS ApprovedAdvancePayment,\r\n                    tbl_LoanDetails_Model.ApprovedLoanAmount as LoanPrincipal,\r\n                    tbl_Application_Model.ReleasingDate , \r\n                    tbl_TermsTypeOfCollection_Model.TypeOfCollection,\r\n                    CASE WHEN tbl_Collection_AreaMember_Model.CollectedAmount IS NULL THEN 0\r\n                    ELSE tbl_Collection_AreaMember_Model.CollectedAmount END AS CollectedAmount,\r\n                    CASE WHEN tbl_Collection_AreaMember_Model.LapsePayment IS NULL THEN 0\r\n                    ELSE tbl_Collection_AreaMember_Model.LapsePayment END AS LapsePayment,\r\n                    CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0\r\n                    ELSE tbl_Collection_AreaMember_Model.AdvancePayment END AS AdvancePayment,\r\n                    tbl_Collection_AreaMember_Model.Payment_Status as Payment_Status_Id,\r\n                        CASE\r\n                            WHEN tbl_CollectionStatus_Model.[Status] IS NULL THEN 'PENDING'\r\n                            ELSE tbl_CollectionStatus_Model.[Status]\r\n                        END as Payment_Status,\r\n\r\n\r\n                CASE \r\n                WHEN tbl_Collection_AreaMember_Model.Payment_Method IS NULL THEN 'NO PAYMENT'\r\n                WHEN tbl_Collection_AreaMember_Model.Payment_Method = '' THEN 'NO PAYMENT'\r\n                ELSE tbl_Collection_AreaMember_Model.Payment_Method END AS Payment_Method,\r\n\r\n\r\n\r\n\r\n                CASE WHEN tbl_Collection_AreaMember_Model.DateCollected IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                ELSE tbl_Collection_AreaMember_Model.DateCollected  END AS DateCollected,\r\n\r\n                CASE WHEN file_.FilePath IS NULL THEN 'NO FILE FOUND'\r\n                ELSE file_.FilePath END AS FilePath,\r\n\r\n                tbl_LoanDetails_Model.ModeOfRelease,\r\n                tbl_LoanDetails_Model.ModeOfReleaseReference,\r\n                tbl_TermsOfPayment_Model.LoanInsuranceAmount,\r\n                tbl_TermsOfPayment_Model.InterestRate,\r\n                tbl_TermsOfPayment_Model.LifeInsuranceAmount, tbl_TermsTypeOfCollection_Model.Value,\r\n                case when tbl_LoanHistory_Model.LoanAmount is null then 0 else tbl_LoanHistory_Model.LoanAmount end as LoanAmount\r\n                from\r\n                tbl_Application_Model left join \r\n                tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join \r\n                tbl_Member_Model on tbl_LoanDetails_Model.MemId  = tbl_Member_Model.MemId left join \r\n       tbl_LoanHistory_Model on tbl_LoanDetails_Model.NAID= tbl_LoanHistory_Model.NAID left JOIN \r\n                tbl_Collection_AreaMember_Model on tbl_Collection_AreaMember_Model.NAID = tbl_Application_Model.NAID left join \r\n                tbl_CoMaker_Model on tbl_CoMaker_Model.MemId = tbl_Member_Model.MemId left JOIN\r\n                tbl_MemberSavings_Model on tbl_Member_Model.MemId = tbl_MemberSavings_Model.MemId left JOIN\r\n                tbl_TermsOfPayment_Model on tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId left JOIN\r\n                tbl_TermsTypeOfCollection_Model on tbl_TermsTypeOfCollection_Model.Id = tbl_TermsOfPayment_Model.CollectionTypeId left JOIN\r\n                tbl_CollectionStatus_Model on tbl_CollectionStatus_Model.Id = tbl_Collection_AreaMember_Model.Payment_Status left join \r\n                (select  FilePath,MemId from tbl_fileupload_Model where tbl_fileupload_Model.[Type] = 1)  as file_ on file_.MemId = tbl_Member_Model.MemId\r\n                where tbl_Member_Model.Barangay = '" + cmd.Trim().Replace("'", "''") + "' and tbl_Member_Model.City = '" + cts.Trim().Replace("'", "''") + "' and tbl_Member_Model.Status=1 and tbl_Application_Model.Status = 14 " + arearefer + "";

                        DataTable dt2_ = new DataTable();
                        // Each collection member row of this reference number that joins the
                        // application adds a result row. Several rows for one NAID under the same
                        // reference number therefore give several entries.
                        dt2_ = db.SelectDb(subsql).Tables[0];

                        // An empty result does not end the pair: the else branch below runs a
                        // second query.
                        if (dt2_.Rows.Count != 0)
                        {

                            // Each row adds at most one entry.
                            foreach (DataRow dr2 in dt2_.Rows)
                            {
                                // As in the no-reference branch, the Daily test is made per row.
                                if (dr2["TypeOfCollection"].ToString() == "Daily")
                                {

                                    // An empty InterestRate throws here as well.
                                    double interest = double.Parse(dr2["InterestRate"].ToString());
                                    double principal = double.Parse((dr2["LoanPrincipal"].ToString() == "" ? "0" : dr2["LoanPrincipal"].ToString()));

                                    double penalty_amount = 0;
                                    double collectibles = 0;
                                    double amount_due_temp = 0;
                                    double penalty_pile = 0;

                                    // Same past-due rule and charge: when midnight today is
                                    // strictly after DueDate, AmountDue times InterestRate is
                                    // added once.
                                    if (Convert.ToDateTime(datenow.ToString()) > Convert.ToDateTime(dr2["DueDate"].ToString()))
                                    {
                                        collectibles = double.Parse(dr2["AmountDue"].ToString()) + (double.Parse(dr2["AmountDue"].ToString()) * interest);
                                        penalty_amount = double.Parse(dr2["AmountDue"].ToString()) * interest;
                                    }
                                    else
                                    {
                                        collectibles = double.Parse(dr2["AmountDue"].ToString());
                                        penalty_amount = 0;
                                    }

                                    // col_status comes from this area's header row, so every
                                    // borrower on the sheet takes the same branch. Both branches
                                    // skip zero balances and fill their entries from the same
                                    // sources.
                                    if (col_status == "Collected")
                                    {
                                        if (double.Parse(dr2["AmountDue"].ToString()) != 0)
                                        {
                                            Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                            // Unlike the placeholder entries, these fields come
                                            // from the joined collection member row and the loan
                                            // history. The query has already turned NULL into 0.
                                            member.LoanAmount = dr2["LoanAmount"].ToString();
                                            // DailySavings is the joined collection member row's
                                            // Savings, 0 when NULL.
                                            member.DailySavings = dr2["DailySavings"].ToString();
                                            // AdvanceStatus is copied as text, 0 when NULL.
                                            member.AdvanceStatus = dr2["AdvanceStatus"].ToString();
                                            member.Fname = dr2["Fname"].ToString();
                                            member.Mname = dr2["Mname"].ToString();
                                            member.Lname = dr2["Lname"].ToString();
                                            member.Suffix = dr2["suffix"].ToString();
                                            member.Remarks = dr2["Remarks"].ToString();
                                            member.Penalty = dr2["Penalty"].ToString();
                                            member.DateCreated = datecollected;
                                            member.PastDue = penalty_amount.ToString();
                                            member.MemId = dr2["MemId"].ToString();
                                            member.Cno = dr2["Cno"].ToString();
                                            member.Borrower = dr2["Lname"].ToString() + ", " + dr2["Fname"].ToString() + " " + dr2["Mname"].ToString() + " " + dr2["Suffix"].ToString();
                                            member.NAID = dr2["NAID"].ToString();
                                            member.Co_Fname = dr2["Co_Fname"].ToString();
                                            member.Co_Mname = dr2["Co_Mname"].ToString();
                                            member.Co_Lname = dr2["Co_Lname"].ToString();
                                            member.Co_Suffix = dr2["Co_Suffix"].ToString();
                                            member.Co_Borrower = dr2["Co_Fname"].ToString() + " " + dr2["Co_Mname"].ToString() + " " + dr2["Co_Lname"].ToString() + " " + dr2["Co_Suffix"].ToString();
                                            member.Co_Cno = dr2["Co_Cno"].ToString();
                                            member.DailyCollectibles = dr2["DailyCollectibles"].ToString();
                                            member.AmountDue = collectibles.ToString();
                                            member.DueDate = dr2["DueDate"].ToString();
                                            member.DateOfFullPayment = dr2["DateOfFullPayment"].ToString();
                                            // TotalSavingsAmount is the query's summed Savings for
                                            // the whole application, 0 when there are none.
                                            member.TotalSavingsAmount = dr2["TotalSavingsAmount"].ToString();
                                            member.ApprovedAdvancePayment = dr2["ApprovedAdvancePayment"].ToString();
                                            member.LoanPrincipal = dr2["LoanPrincipal"].ToString();
                                            member.ReleasingDate = dr2["ReleasingDate"].ToString();
                                            member.TypeOfCollection = dr2["TypeOfCollection"].ToString();
                                            member.CollectedAmount = dr2["CollectedAmount"].ToString();
                                            member.LapsePayment = dr2["LapsePayment"].ToString();
                                            // Falls back to "0" when the value text is empty.
                                            // Payment_Status_Id above is copied as is and is empty
                                            // when no collection member row is joined.
                                            member.AdvancePayment = (dr2["AdvancePayment"].ToString() == "" ?"0" :  dr2["AdvancePayment"].ToString());
                                            member.Payment_Status_Id = dr2["Payment_Status_Id"].ToString();
                                            member.Payment_Status = dr2["Payment_Status"].ToString();
                                            // Collection status, its id and the two reference
                                            // numbers come from the area header, not the member
                                            // row, so all entries of the sheet share them.
                                            member.Collection_Status = col_status;
                                            member.Collection_Status_Id = collection_rf;
                                            member.Payment_Method = dr2["Payment_Method"].ToString();
                                            member.AreaName = dr1_["Area"].ToString();
                                            member.AreaID = dr1_["AreaID"].ToString();
                                            member.FieldExpenses = fieldExpenses;
                                            // These are the header's reference numbers, or PENDING
                                            // when the header had none.
                                            member.Area_RefNo = arearef_;
                                            member.Collection_RefNo = colref_;
                                            member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                            member.FOID = dr1_["FOID"].ToString();
                                            member.FilePath = dr2["FilePath"].ToString();
                                            // DateCollected is the member row's collection date as
                                            // text, or the fixed early date when the member has
                                            // none.
                                            member.DateCollected = dr2["DateCollected"].ToString(); ;
                                            member.LoanInsurance = dr2["LoanInsuranceAmount"].ToString();
                                            borrowerlist.Add(member);
                                        }
                                    }
                                    else
                                    {
                                        // This builds the same entry as the Collected branch. The
                                        // col_status test does not change which fields are set.
                                        if (double.Parse(dr2["AmountDue"].ToString()) != 0)
                                        {
                                            Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                            member.LoanAmount = dr2["LoanAmount"].ToString();
                                            member.DailySavings = dr2["DailySavings"].ToString();
                                            member.AdvanceStatus = dr2["AdvanceStatus"].ToString();
                                            member.Fname = dr2["Fname"].ToString();
                                            member.Mname = dr2["Mname"].ToString();
                                            member.Lname = dr2["Lname"].ToString();
                                            member.Suffix = dr2["suffix"].ToString();
                                            member.Remarks = dr2["Remarks"].ToString();
                                            member.Penalty = dr2["Penalty"].ToString();
                                            member.DateCreated = datecollected;
                                            member.PastDue = penalty_amount.ToString();
                                            member.MemId = dr2["MemId"].ToString();
                                            member.Cno = dr2["Cno"].ToString();
                                            member.Borrower = dr2["Lname"].ToString() + ", " + dr2["Fname"].ToString() + " " + dr2["Mname"].ToString() + " " + dr2["Suffix"].ToString();
                                            member.NAID = dr2["NAID"].ToString();
                                            member.Co_Fname = dr2["Co_Fname"].ToString();
                                            member.Co_Mname = dr2["Co_Mname"].ToString();
                                            member.Co_Lname = dr2["Co_Lname"].ToString();
                                            member.Co_Suffix = dr2["Co_Suffix"].ToString();
                                            member.Co_Borrower = dr2["Co_Fname"].ToString() + " " + dr2["Co_Mname"].ToString() + " " + dr2["Co_Lname"].ToString() + " " + dr2["Co_Suffix"].ToString();
                                            member.Co_Cno = dr2["Co_Cno"].ToString();
                                            member.DailyCollectibles = dr2["DailyCollectibles"].ToString();
                                            member.AmountDue = collectibles.ToString();
                                            member.DueDate = dr2["DueDate"].ToString();
                                            member.DateOfFullPayment = dr2["DateOfFullPayment"].ToString();
                                            member.TotalSavingsAmount = dr2["TotalSavingsAmount"].ToString();
                                            member.ApprovedAdvancePayment = dr2["ApprovedAdvancePayment"].ToString();
                                            member.LoanPrincipal = dr2["LoanPrincipal"].ToString();
                                            member.ReleasingDate = dr2["ReleasingDate"].ToString();
                                            member.TypeOfCollection = dr2["TypeOfCollection"].ToString();
                                            member.CollectedAmount = dr2["CollectedAmount"].ToString();
                                            member.LapsePayment = dr2["LapsePayment"].ToString();
                                            member.AdvancePayment = (dr2["AdvancePayment"].ToString() == "" ? "0" : dr2["AdvancePayment"].ToString());
                                            member.Payment_Status_Id = dr2["Payment_Status_Id"].ToString();
                                            member.Payment_Status = dr2["Payment_Status"].ToString();
                                            member.Collection_Status = col_status;
                                            member.Collection_Status_Id = collection_rf;
                                            member.Payment_Method = dr2["Payment_Method"].ToString();
                                           
                                            member.AreaName = dr1_["Area"].ToString();
                                            member.AreaID = dr1_["AreaID"].ToString();
                                            member.FieldExpenses = fieldExpenses;
                                            member.Area_RefNo = arearef_;
                                            member.Collection_RefNo = colref_;
                                            member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                            member.FOID = dr1_["FOID"].ToString();
                                            member.FilePath = dr2["FilePath"].ToString();
                                            member.DateCollected = dr2["DateCollected"].ToString(); ;
                                            member.LoanInsurance = dr2["LoanInsuranceAmount"].ToString();
                                            borrowerlist.Add(member);
                                        }
                                    }
                                }
                                else
                                {
                                    // Non-daily rows here use the same term-end window.
                                    // ReleasingDate is not defaulted by this query, so a NULL
                                    // value gives an empty string and Convert.ToDateTime throws
                                    // FormatException.
                                    int numOfDays_ = int.Parse(dr2["Value"].ToString());
                                    DateTime start_releasingdate = Convert.ToDateTime(datenow.ToString());
                                    DateTime end_releasingdate = Convert.ToDateTime(dr2["ReleasingDate"].ToString()).AddDays(numOfDays_);
                                    TimeSpan diff = end_releasingdate - start_releasingdate;
                                    int diffInDays = diff.Days;
                                    // Only rows whose term end is within 24 hours of midnight
                                    // today are listed, as in the no-reference branch.
                                    if (diffInDays == 0)
                                    {
                                            double interest = double.Parse(dr2["InterestRate"].ToString());
                                            double principal = double.Parse((dr2["LoanPrincipal"].ToString() == "" ? "0" : dr2["LoanPrincipal"].ToString()));

                                            double penalty_amount = 0;
                                            double collectibles = 0;

                                            double amount_due_temp = 0;
                                            double penalty_pile = 0;

                                            // The past-due test is repeated per row with the same
                                            // AmountDue times InterestRate charge.
                                            if (Convert.ToDateTime(datenow.ToString()) > Convert.ToDateTime(dr2["DueDate"].ToString()))
                                            {
                                                collectibles = double.Parse(dr2["AmountDue"].ToString()) + (double.Parse(dr2["AmountDue"].ToString()) * interest);
                                                penalty_amount = double.Parse(dr2["AmountDue"].ToString()) * interest;
                                            }
                                            else
                                            {
                                                collectibles = double.Parse(dr2["AmountDue"].ToString());
                                                penalty_amount = 0;
                                            }
                                            // Both branches again assign the same fields, so the
                                            // shared header status does not filter these rows.
                                            if (col_status == "Collected")
                                            {
                                                if (double.Parse(dr2["AmountDue"].ToString()) != 0)
                                                {

                                                    Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                                    member.LoanAmount = dr2["LoanAmount"].ToString();
                                                    member.DailySavings = dr2["DailySavings"].ToString();
                                                    member.AdvanceStatus = dr2["AdvanceStatus"].ToString();
                                                    member.Fname = dr2["Fname"].ToString();
                                                    member.Mname = dr2["Mname"].ToString();
                                                    member.Lname = dr2["Lname"].ToString();
                                                    member.Suffix = dr2["suffix"].ToString();
                                                    member.Remarks = dr2["Remarks"].ToString();
                                                    member.Penalty = dr2["Penalty"].ToString();
                                                    member.DateCreated = datecollected;
                                                    member.PastDue = penalty_amount.ToString();
                                                    member.MemId = dr2["MemId"].ToString();
                                                    member.Cno = dr2["Cno"].ToString();
                                                    member.Borrower = dr2["Lname"].ToString() + ", " + dr2["Fname"].ToString() + " " + dr2["Mname"].ToString() + " " + dr2["Suffix"].ToString();
                                                    member.NAID = dr2["NAID"].ToString();
                                                    member.Co_Fname = dr2["Co_Fname"].ToString();
                                                    member.Co_Mname = dr2["Co_Mname"].ToString();
                                                    member.Co_Lname = dr2["Co_Lname"].ToString();
                                                    member.Co_Suffix = dr2["Co_Suffix"].ToString();
                                                    member.Co_Borrower = dr2["Co_Fname"].ToString() + " " + dr2["Co_Mname"].ToString() + " " + dr2["Co_Lname"].ToString() + " " + dr2["Co_Suffix"].ToString();
                                                    member.Co_Cno = dr2["Co_Cno"].ToString();
                                                    member.DailyCollectibles = dr2["DailyCollectibles"].ToString();
                                                    member.AmountDue = collectibles.ToString();
                                                    member.DueDate = dr2["DueDate"].ToString();
                                                    member.DateOfFullPayment = dr2["DateOfFullPayment"].ToString();
                                                    member.TotalSavingsAmount = dr2["TotalSavingsAmount"].ToString();
                                                    member.ApprovedAdvancePayment = dr2["ApprovedAdvancePayment"].ToString();
                                                    member.LoanPrincipal = dr2["LoanPrincipal"].ToString();
                                                    member.ReleasingDate = dr2["ReleasingDate"].ToString();
                                                    member.TypeOfCollection = dr2["TypeOfCollection"].ToString();
                                                    member.CollectedAmount = dr2["CollectedAmount"].ToString();
                                                    member.LapsePayment = dr2["LapsePayment"].ToString();
                                                    member.AdvancePayment = (dr2["AdvancePayment"].ToString() == "" ? "0" : dr2["AdvancePayment"].ToString());
                                                    member.Payment_Status_Id = dr2["Payment_Status_Id"].ToString();
                                                    member.Payment_Status = dr2["Payment_Status"].ToString();
                                                    member.Collection_Status = col_status;
                                                    member.Collection_Status_Id = collection_rf;
                                                    member.Payment_Method = dr2["Payment_Method"].ToString();
                                                    member.AreaName = dr1_["Area"].ToString();
                                                    member.AreaID = dr1_["AreaID"].ToString();
                                                    member.FieldExpenses = fieldExpenses;
                                                    member.Area_RefNo = arearef_;
                                                    member.Collection_RefNo = colref_;
                                                    member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                                    member.FOID = dr1_["FOID"].ToString();
                                                    member.FilePath = dr2["FilePath"].ToString();
                                                    member.DateCollected = dr2["DateCollected"].ToString();
                                                    member.LoanInsurance = dr2["LoanInsuranceAmount"].ToString();
                                                    borrowerlist.Add(member);
                                                }
                                            }
                                            else
                                            {
                                                // Built like the entry in the Collected branch
                                                // above.
                                                if (double.Parse(dr2["AmountDue"].ToString()) != 0)
                                                {

                                                    Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                                    member.LoanAmount = dr2["LoanAmount"].ToString();
                                                    member.DailySavings = dr2["DailySavings"].ToString();
                                                    member.AdvanceStatus = dr2["AdvanceStatus"].ToString();
                                                    member.Fname = dr2["Fname"].ToString();
                                                    member.Mname = dr2["Mname"].ToString();
                                                    member.Lname = dr2["Lname"].ToString();
                                                    member.Suffix = dr2["suffix"].ToString();
                                                    member.Remarks = dr2["Remarks"].ToString();
                                                    member.Penalty = dr2["Penalty"].ToString();
                                                    member.DateCreated = datecollected;
                                                    member.PastDue = penalty_amount.ToString();
                                                    member.MemId = dr2["MemId"].ToString();
                                                    member.Cno = dr2["Cno"].ToString();
                                                    member.Borrower = dr2["Lname"].ToString() + ", " + dr2["Fname"].ToString() + " " + dr2["Mname"].ToString() + " " + dr2["Suffix"].ToString();
                                                    member.NAID = dr2["NAID"].ToString();
                                                    member.Co_Fname = dr2["Co_Fname"].ToString();
                                                    member.Co_Mname = dr2["Co_Mname"].ToString();
                                                    member.Co_Lname = dr2["Co_Lname"].ToString();
                                                    member.Co_Suffix = dr2["Co_Suffix"].ToString();
                                                    member.Co_Borrower = dr2["Co_Fname"].ToString() + " " + dr2["Co_Mname"].ToString() + " " + dr2["Co_Lname"].ToString() + " " + dr2["Co_Suffix"].ToString();
                                                    member.Co_Cno = dr2["Co_Cno"].ToString();
                                                    member.DailyCollectibles = dr2["DailyCollectibles"].ToString();
                                                    member.AmountDue = collectibles.ToString();
                                                    member.DueDate = dr2["DueDate"].ToString();
                                                    member.DateOfFullPayment = dr2["DateOfFullPayment"].ToString();
                                                    member.TotalSavingsAmount = dr2["TotalSavingsAmount"].ToString();
                                                    member.ApprovedAdvancePayment = dr2["ApprovedAdvancePayment"].ToString();
                                                    member.LoanPrincipal = dr2["LoanPrincipal"].ToString();
                                                    member.ReleasingDate = dr2["ReleasingDate"].ToString();
                                                    member.TypeOfCollection = dr2["TypeOfCollection"].ToString();
                                                    member.CollectedAmount = dr2["CollectedAmount"].ToString();
                                                    member.LapsePayment = dr2["LapsePayment"].ToString();
                                                    member.AdvancePayment = (dr2["AdvancePayment"].ToString() == "" ? "0" : dr2["AdvancePayment"].ToString());
                                                    member.Payment_Status_Id = dr2["Payment_Status_Id"].ToString();
                                                    member.Payment_Status = dr2["Payment_Status"].ToString();
                                                    member.Collection_Status = col_status;
                                                    member.Collection_Status_Id = collection_rf;
                                                    member.Payment_Method = dr2["Payment_Method"].ToString();
                                                    
                                                    member.AreaName = dr1_["Area"].ToString();
                                                    member.AreaID = dr1_["AreaID"].ToString();
                                                    member.FieldExpenses = fieldExpenses;
                                                    member.Area_RefNo = arearef_;
                                                    member.Collection_RefNo = colref_;
                                                    member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                                    member.FOID = dr1_["FOID"].ToString();
                                                    member.FilePath = dr2["FilePath"].ToString();
                                                    member.DateCollected = dr2["DateCollected"].ToString();
                                                    member.LoanInsurance = dr2["LoanInsuranceAmount"].ToString();
                                                    borrowerlist.Add(member);
                                                }
                                            }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Runs when the reference-filtered query returns nothing for this
                            // pair. It selects the same columns through the same joins and applies
                            // the same filters, including arearefer, with the status conditions in
                            // a different order.
                            string subsql_3 = "\r\n                \r\n                    select \r\n                    tbl_Member_Model.Fname,\r\n                    tbl_Member_Model.Mname,\r\n                    tbl_Member_Model.Lname,\r\n                    tbl_Member_Model.Suffix,\r\n                    tbl_Member_Model.Cno,\r\n                    tbl_Member_Model.MemId,\r\n                    tbl_Application_Model.NAID,\r\n                    tbl_CoMaker_Model.Fname as Co_Fname,\r\n                    tbl_CoMaker_Model.Mname as Co_Mname,\r\n                    tbl_CoMaker_Model.lnam  as Co_Lname,\r\n                    tbl_CoMaker_Model.Suffi as Co_Suffix,\r\n                    tbl_CoMaker_Model.Cno as Co_Cno,\r\n                    tbl_Application_Model.Remarks ,\r\ncase when tbl_Collection_AreaMember_Model.AdvanceStatus is null then 0\r\n\t\t\t\t\telse  tbl_Collection_AreaMember_Model.AdvanceStatus end as AdvanceStatus,\r\ncase when tbl_Collection_AreaMember_Model.Savings is null then 0 else  tbl_Collection_AreaMember_Model.Savings end  as DailySavings,\r\n                    tbl_LoanHistory_Model.Penalty,\r\n                    Case when tbl_LoanDetails_Model.ApprovedDailyAmountDue  IS NULL then 0 \r\n                    else tbl_LoanDetails_Model.ApprovedDailyAmountDue end\r\n                    as DailyCollectibles,\r\n                    case when tbl_LoanHistory_Model.OutstandingBalance IS NULL THEN 0\r\n                    ELSE tbl_LoanHistory_Model.OutstandingBalance end as AmountDue ,\r\n                    CASE WHEN tbl_LoanHistory_Model.DueDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                    ELSE tbl_LoanHistory_Model.DueDate END AS DueDate,\r\n                    case when tbl_LoanHistory_Model.DateOfFullPayment  IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                    ELSE tbl_LoanHistory_Model.DateOfFullPayment END AS  DateOfFullPayment,\r\n                   case when \r\n\t\t\t\t\t(Select  Sum(Savings) from tbl_Collection_AreaMember_Model where tbl_Collection_AreaMember_Model.NAID=tbl_Application_Model.NAID) is null then 0 else\r\n\t\t\t\t\t(Select  Sum(Savings) from tbl_Collection_AreaMember_Model where tbl_Collection_AreaMember_Model.NAID=tbl_Application_Model.NAID) end as TotalSavingsAmount,\r\n                    \r\n              CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0 \r\n                    ELSE tbl_Collection_AreaMember_Model.AdvancePayment  END AS ApprovedAdvancePayment,\r\n                    tbl_LoanDetails_Model.ApprovedLoanAmount as LoanPrincipal,\r\n                    tbl_Application_Model.ReleasingDate , \r\n                    tbl_TermsTypeOfCollection_Model.TypeOfCollection,\r\n                    CASE WHEN tbl_Collection_AreaMember_Model.CollectedAmount IS NULL THEN 0\r\n                    ELSE tbl_Collection_AreaMember_Model.CollectedAmount END AS CollectedAmount,\r\n                    CASE WHEN tbl_Collection_AreaMember_Model.LapsePayment IS NULL THEN 0\r\n                    ELSE tbl_Collection_AreaMember_Model.LapsePayment END AS LapsePayment,\r\n                    CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0\r\n                    ELSE tbl_Collection_AreaMember_Model.AdvancePayment END AS AdvancePayment,\r\n                    tbl_Collection_AreaMember_Model.Payment_Status as Payment_Status_Id,\r\n                        CASE\r\n                            WHEN tbl_CollectionStatus_Model.[Status] IS NULL THEN 'PENDING'\r\n                            ELSE tbl_CollectionStatus_Model.[Status]\r\n                        END as Payment_Status,\r\n\r\n\r\n                CASE \r\n                WHEN tbl_Collection_AreaMember_Model.Payment_Method IS NULL THEN 'NO PAYMENT'\r\n                WHEN tbl_Collection_AreaMember_Model.Payment_Method = '' THEN 'NO PAYMENT'\r\n                ELSE tbl_Collection_AreaMember_Model.Payment_Method END AS Payment_Method,\r\n\r\n\r\n\r\n\r\n                CASE WHEN tbl_Collection_AreaMember_Model.DateCollected IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') \r\n                ELSE tbl_Collection_AreaMember_Model.DateCollected  END AS DateCollected,\r\n\r\n                CASE WHEN file_.FilePath IS NULL THEN 'NO FILE FOUND'\r\n                ELSE file_.FilePath END AS FilePath,\r\n\r\n                tbl_LoanDetails_Model.ModeOfRelease,\r\n                tbl_LoanDetails_Model.ModeOfReleaseReference,\r\n                tbl_TermsOfPayment_Model.LoanInsuranceAmount,\r\n                tbl_TermsOfPayment_Model.InterestRate,\r\n                tbl_TermsOfPayment_Model.LifeInsuranceAmount, tbl_TermsTypeOfCollection_Model.Value,\r\n                case when tbl_LoanHistory_Model.LoanAmount is null then 0 else tbl_LoanHistory_Model.LoanAmount end as LoanAmount\r\n                from\r\n                tbl_Application_Model left join \r\n                tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join \r\n                tbl_Member_Model on tbl_LoanDetails_Model.MemId  = tbl_Member_Model.MemId left join \r\n          tbl_LoanHistory_Model on tbl_LoanDetails_Model.NAID= tbl_LoanHistory_Model.NAID left JOIN \r\n                tbl_Collection_AreaMember_Model on tbl_Collection_AreaMember_Model.NAID = tbl_Application_Model.NAID left join \r\n                tbl_CoMaker_Model on tbl_CoMaker_Model.MemId = tbl_Member_Model.MemId left JOIN\r\n                tbl_MemberSavings_Model on tbl_Member_Model.MemId = tbl_MemberSavings_Model.MemId left JOIN\r\n                tbl_TermsOfPayment_Model on tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId left JOIN\r\n                tbl_TermsTypeOfCollection_Model on tbl_TermsTypeOfCollection_Model.Id = tbl_TermsOfPayment_Model.CollectionTypeId left JOIN\r\n                tbl_CollectionStatus_Model on tbl_CollectionStatus_Model.Id = tbl_Collection_AreaMember_Model.Payment_Status left join \r\n                (select  FilePath,MemId from tbl_fileupload_Model where tbl_fileupload_Model.[Type] = 1)  as file_ on file_.MemId = tbl_Member_Model.MemId\r\n                where tbl_Member_Model.Barangay = '" + cmd.Trim().Replace("'", "''") + "' and tbl_Member_Model.City = '" + cts.Trim().Replace("'", "''") + "'  and tbl_Application_Model.Status =14 and tbl_Member_Model.Status=1 " + arearefer;

                            DataTable dt3_ = new DataTable();
                            dt3_ = db.SelectDb(subsql_3).Tables[0];

                            // Nothing is added for this pair when this query is also empty.
                            if (dt3_.Rows.Count != 0)
                            {
                                // The collection type is read from the first row only and applied
                                // to every row of the result. The earlier branches test each row.
                                // There is no ORDER BY, so the database decides which row is
                                // first.
                                if (dt3_.Rows[0]["TypeOfCollection"].ToString() == "Daily")
                                {
                                    // In the Daily case, every row gets the past-due computation
                                    // and zero-balance filter, whatever its own TypeOfCollection.
                                    foreach (DataRow dr3 in dt3_.Rows)
                                    {
                                        double interest = double.Parse(dr3["InterestRate"].ToString());
                                        double principal = double.Parse((dr3["LoanPrincipal"].ToString() == "" ? "0" : dr3["LoanPrincipal"].ToString()));

                                        double penalty_amount = 0;
                                        double collectibles = 0;
                                        double amount_due_temp = 0;
                                        double penalty_pile = 0;

                                        // Same past-due rule: when midnight today is strictly
                                        // after DueDate, one interest charge is added.
                                        if (Convert.ToDateTime(datenow.ToString()) > Convert.ToDateTime(dr3["DueDate"].ToString()))
                                        {
                                            collectibles = double.Parse(dr3["AmountDue"].ToString()) + (double.Parse(dr3["AmountDue"].ToString()) * interest);
                                            penalty_amount = double.Parse(dr3["AmountDue"].ToString()) * interest;
                                        }
                                        else
                                        {
                                            collectibles = double.Parse(dr3["AmountDue"].ToString());
                                            penalty_amount = 0;
                                        }

                                        // Both branches set the same fields. The entries read from
                                        // dr3 use the same sources as those read from dr2, with
                                        // Suffix read under its exact column name.
                                        if (col_status == "Collected")
                                        {
                                            if (double.Parse(dr3["AmountDue"].ToString()) != 0)
                                            {
                                                Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                                member.LoanAmount = dr3["LoanAmount"].ToString();
                                                member.DailySavings = dr3["DailySavings"].ToString();
                                                member.AdvanceStatus = dr3["AdvanceStatus"].ToString();
                                                member.Fname = dr3["Fname"].ToString();
                                                member.Mname = dr3["Mname"].ToString();
                                                member.Lname = dr3["Lname"].ToString();
                                                member.Suffix = dr3["Suffix"].ToString();
                                                member.Remarks = dr3["Remarks"].ToString();
                                                member.Penalty = dr3["Penalty"].ToString();
                                                member.DateCreated = datecollected;
                                                member.PastDue = penalty_amount.ToString();
                                                member.MemId = dr3["MemId"].ToString();
                                                member.Cno = dr3["Cno"].ToString();
                                                member.Borrower = dr3["Lname"].ToString() + ", " + dr3["Fname"].ToString() + " " + dr3["Mname"].ToString() + " " + dr3["Suffix"].ToString();
                                                member.NAID = dr3["NAID"].ToString();
                                                member.Co_Fname = dr3["Co_Fname"].ToString();
                                                member.Co_Mname = dr3["Co_Mname"].ToString();
                                                member.Co_Lname = dr3["Co_Lname"].ToString();
                                                member.Co_Suffix = dr3["Co_Suffix"].ToString();
                                                member.Co_Borrower = dr3["Co_Fname"].ToString() + " " + dr3["Co_Mname"].ToString() + " " + dr3["Co_Lname"].ToString() + " " + dr3["Co_Suffix"].ToString();
                                                member.Co_Cno = dr3["Co_Cno"].ToString();
                                                member.DailyCollectibles = dr3["DailyCollectibles"].ToString();
                                                member.AmountDue = collectibles.ToString();
                                                member.DueDate = dr3["DueDate"].ToString();
                                                member.DateOfFullPayment = dr3["DateOfFullPayment"].ToString();
                                                member.TotalSavingsAmount = dr3["TotalSavingsAmount"].ToString();
                                                member.ApprovedAdvancePayment = dr3["ApprovedAdvancePayment"].ToString();
                                                member.LoanPrincipal = dr3["LoanPrincipal"].ToString();
                                                member.ReleasingDate = dr3["ReleasingDate"].ToString();
                                                member.TypeOfCollection = dr3["TypeOfCollection"].ToString();
                                                member.CollectedAmount = dr3["CollectedAmount"].ToString();
                                                member.LapsePayment = dr3["LapsePayment"].ToString();
                                                member.AdvancePayment = (dr3["AdvancePayment"].ToString() == "" ? "0" : dr3["AdvancePayment"].ToString());
                                                member.Payment_Status_Id = dr3["Payment_Status_Id"].ToString();
                                                member.Payment_Status = dr3["Payment_Status"].ToString();
                                                member.Collection_Status = col_status;
                                                member.Collection_Status_Id = collection_rf;
                                                member.Payment_Method = dr3["Payment_Method"].ToString();
                                                member.AreaName = dr1_["Area"].ToString();
                                                member.AreaID = dr1_["AreaID"].ToString();
                                                member.FieldExpenses = fieldExpenses;
                                                member.Area_RefNo = arearef_;
                                                member.Collection_RefNo = colref_;
                                                member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                                member.FOID = dr1_["FOID"].ToString();
                                                member.FilePath = dr3["FilePath"].ToString();
                                                member.DateCollected = dr3["DateCollected"].ToString();
                                                member.LoanInsurance = dr3["LoanInsuranceAmount"].ToString();
                                                borrowerlist.Add(member);
                                            }
                                        }
                                        else
                                        {
                                            if (double.Parse(dr3["AmountDue"].ToString()) != 0)
                                            {
                                                Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                                member.LoanAmount = dr3["LoanAmount"].ToString();
                                                member.DailySavings = dr3["DailySavings"].ToString();
                                                member.AdvanceStatus = dr3["AdvanceStatus"].ToString();
                                                member.Fname = dr3["Fname"].ToString();
                                                member.Mname = dr3["Mname"].ToString();
                                                member.Lname = dr3["Lname"].ToString();
                                                member.Suffix = dr3["Suffix"].ToString();
                                                member.Remarks = dr3["Remarks"].ToString();
                                                member.Penalty = dr3["Penalty"].ToString();
                                                member.DateCreated = datecollected;
                                                member.PastDue = penalty_amount.ToString();
                                                member.MemId = dr3["MemId"].ToString();
                                                member.Cno = dr3["Cno"].ToString();
                                                member.Borrower = dr3["Lname"].ToString() + ", " + dr3["Fname"].ToString() + " " + dr3["Mname"].ToString() + " " + dr3["Suffix"].ToString();
                                                member.NAID = dr3["NAID"].ToString();
                                                member.Co_Fname = dr3["Co_Fname"].ToString();
                                                member.Co_Mname = dr3["Co_Mname"].ToString();
                                                member.Co_Lname = dr3["Co_Lname"].ToString();
                                                member.Co_Suffix = dr3["Co_Suffix"].ToString();
                                                member.Co_Borrower = dr3["Co_Fname"].ToString() + " " + dr3["Co_Mname"].ToString() + " " + dr3["Co_Lname"].ToString() + " " + dr3["Co_Suffix"].ToString();
                                                member.Co_Cno = dr3["Co_Cno"].ToString();
                                                member.DailyCollectibles = dr3["DailyCollectibles"].ToString();
                                                member.AmountDue = collectibles.ToString();
                                                member.DueDate = dr3["DueDate"].ToString();
                                                member.DateOfFullPayment = dr3["DateOfFullPayment"].ToString();
                                                member.TotalSavingsAmount = dr3["TotalSavingsAmount"].ToString();
                                                member.ApprovedAdvancePayment = dr3["ApprovedAdvancePayment"].ToString();
                                                member.LoanPrincipal = dr3["LoanPrincipal"].ToString();
                                                member.ReleasingDate = dr3["ReleasingDate"].ToString();
                                                member.TypeOfCollection = dr3["TypeOfCollection"].ToString();
                                                member.CollectedAmount = dr3["CollectedAmount"].ToString();
                                                member.LapsePayment = dr3["LapsePayment"].ToString();
                                                member.AdvancePayment = (dr3["AdvancePayment"].ToString() == "" ? "0" : dr3["AdvancePayment"].ToString());
                                                member.Payment_Status_Id = dr3["Payment_Status_Id"].ToString();
                                                member.Payment_Status = dr3["Payment_Status"].ToString();
                                                member.Collection_Status = col_status;
                                                member.Collection_Status_Id = collection_rf;
                                                member.Payment_Method = dr3["Payment_Method"].ToString();
                                                member.AreaName = dr1_["Area"].ToString();
                                                member.AreaID = dr1_["AreaID"].ToString();
                                                member.FieldExpenses = fieldExpenses;
                                                member.Area_RefNo = arearef_;
                                                member.Collection_RefNo = colref_;
                                                member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                                member.FOID = dr1_["FOID"].ToString();
                                                member.FilePath = dr3["FilePath"].ToString();
                                                member.DateCollected = dr3["DateCollected"].ToString();
                                                member.LoanInsurance = dr3["LoanInsuranceAmount"].ToString();
                                                borrowerlist.Add(member);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // The term length and ReleasingDate also come from the first
                                    // row only, so one window decision admits or skips the whole
                                    // result. An empty ReleasingDate makes Convert.ToDateTime
                                    // throw.
                                    int numOfDays_ = int.Parse(dt3_.Rows[0]["Value"].ToString());
                                    DateTime start_releasingdate = Convert.ToDateTime(datenow.ToString());
                                    DateTime end_releasingdate = Convert.ToDateTime(dt3_.Rows[0]["ReleasingDate"].ToString()).AddDays(numOfDays_);
                                    TimeSpan diff = end_releasingdate - start_releasingdate;
                                    int diffInDays = diff.Days;
                                    // When the first row's term end is within 24 hours of midnight
                                    // today, every row is processed, even rows whose own releasing
                                    // date or term differs.
                                    if (diffInDays == 0)
                                    {
                                        foreach (DataRow dr3 in dt3_.Rows)
                                        {
                                            double interest = double.Parse(dr3["InterestRate"].ToString());
                                            double principal = double.Parse((dr3["LoanPrincipal"].ToString() == "" ? "0" : dr3["LoanPrincipal"].ToString()));

                                            double penalty_amount = 0;
                                            double collectibles = 0;
                                            double amount_due_temp = 0;
                                            double penalty_pile = 0;

                                            if (Convert.ToDateTime(datenow.ToString()) > Convert.ToDateTime(dr3["DueDate"].ToString()))
                                            {
                                                collectibles = double.Parse(dr3["AmountDue"].ToString()) + (double.Parse(dr3["AmountDue"].ToString()) * interest);
                                                penalty_amount = double.Parse(dr3["AmountDue"].ToString()) * interest;
                                            }
                                            else
                                            {
                                                collectibles = double.Parse(dr3["AmountDue"].ToString());
                                                penalty_amount = 0;
                                            }

                                            // This test also requires a non-zero principal. A row
                                            // with an empty or zero LoanPrincipal goes to the else
                                            // branch, which assigns the same fields, so the entry
                                            // comes out the same.
                                            if (principal != 0 && col_status == "Collected")
                                            {
                                                if (double.Parse(dr3["AmountDue"].ToString()) != 0)
                                                {
                                                    Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                                    member.LoanAmount = dr3["LoanAmount"].ToString();
                                                    member.DailySavings = dr3["DailySavings"].ToString();
                                                    member.AdvanceStatus = dr3["AdvanceStatus"].ToString();
                                                    member.Fname = dr3["Fname"].ToString();
                                                    member.Mname = dr3["Mname"].ToString();
                                                    member.Lname = dr3["Lname"].ToString();
                                                    member.Suffix = dr3["Suffix"].ToString();
                                                    member.Remarks = dr3["Remarks"].ToString();
                                                    member.Penalty = dr3["Penalty"].ToString();
                                                    member.DateCreated = datecollected;
                                                    member.PastDue = penalty_amount.ToString();
                                                    member.MemId = dr3["MemId"].ToString();
                                                    member.Cno = dr3["Cno"].ToString();
                                                    member.Borrower = dr3["Lname"].ToString() + ", " + dr3["Fname"].ToString() + " " + dr3["Mname"].ToString() + " " + dr3["Suffix"].ToString();
                                                    member.NAID = dr3["NAID"].ToString();
                                                    member.Co_Fname = dr3["Co_Fname"].ToString();
                                                    member.Co_Mname = dr3["Co_Mname"].ToString();
                                                    member.Co_Lname = dr3["Co_Lname"].ToString();
                                                    member.Co_Suffix = dr3["Co_Suffix"].ToString();
                                                    member.Co_Borrower = dr3["Co_Fname"].ToString() + " " + dr3["Co_Mname"].ToString() + " " + dr3["Co_Lname"].ToString() + " " + dr3["Co_Suffix"].ToString();
                                                    member.Co_Cno = dr3["Co_Cno"].ToString();
                                                    member.DailyCollectibles = dr3["DailyCollectibles"].ToString();
                                                    member.AmountDue = collectibles.ToString();
                                                    member.DueDate = dr3["DueDate"].ToString();
                                                    member.DateOfFullPayment = dr3["DateOfFullPayment"].ToString();
                                                    member.TotalSavingsAmount = dr3["TotalSavingsAmount"].ToString();
                                                    member.ApprovedAdvancePayment = dr3["ApprovedAdvancePayment"].ToString();
                                                    member.LoanPrincipal = dr3["LoanPrincipal"].ToString();
                                                    member.ReleasingDate = dr3["ReleasingDate"].ToString();
                                                    member.TypeOfCollection = dr3["TypeOfCollection"].ToString();
                                                    member.CollectedAmount = dr3["CollectedAmount"].ToString();
                                                    member.LapsePayment = dr3["LapsePayment"].ToString();
                                                    member.AdvancePayment = (dr3["AdvancePayment"].ToString() == "" ? "0" : dr3["AdvancePayment"].ToString());
                                                    member.Payment_Status_Id = dr3["Payment_Status_Id"].ToString();
                                                    member.Payment_Status = dr3["Payment_Status"].ToString();
                                                    member.Collection_Status = col_status;
                                                    member.Collection_Status_Id = collection_rf;
                                                    member.Payment_Method = dr3["Payment_Method"].ToString();
                                                    member.AreaName = dr1_["Area"].ToString();
                                                    member.AreaID = dr1_["AreaID"].ToString();
                                                    member.FieldExpenses = fieldExpenses;
                                                    member.Area_RefNo = arearef_;
                                                    member.Collection_RefNo = colref_;
                                                    member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                                    member.FOID = dr1_["FOID"].ToString();
                                                    member.FilePath = dr3["FilePath"].ToString();
                                                    member.DateCollected = dr3["DateCollected"].ToString();
                                                    member.LoanInsurance = dr3["LoanInsuranceAmount"].ToString();
                                                    borrowerlist.Add(member);
                                                }
                                            }
                                            else
                                            {
                                                // Same fields as the branch above; zero balances are
                                                // still skipped.
                                                if (double.Parse(dr3["AmountDue"].ToString()) != 0)
                                                {
                                                    Controllers.CollectionController.CollectionVM member = new Controllers.CollectionController.CollectionVM();
                                                    member.LoanAmount = dr3["LoanAmount"].ToString();
                                                    member.DailySavings = dr3["DailySavings"].ToString();
                                                    member.AdvanceStatus = dr3["AdvanceStatus"].ToString();
                                                    member.Fname = dr3["Fname"].ToString();
                                                    member.Mname = dr3["Mname"].ToString();
                                                    member.Lname = dr3["Lname"].ToString();
                                                    member.Suffix = dr3["Suffix"].ToString();
                                                    member.Remarks = dr3["Remarks"].ToString();
                                                    member.Penalty = dr3["Penalty"].ToString();
                                                    member.DateCreated = datecollected;
                                                    member.PastDue = penalty_amount.ToString();
                                                    member.MemId = dr3["MemId"].ToString();
                                                    member.Cno = dr3["Cno"].ToString();
                                                    member.Borrower = dr3["Lname"].ToString() + ", " + dr3["Fname"].ToString() + " " + dr3["Mname"].ToString() + " " + dr3["Suffix"].ToString();
                                                    member.NAID = dr3["NAID"].ToString();
                                                    member.Co_Fname = dr3["Co_Fname"].ToString();
                                                    member.Co_Mname = dr3["Co_Mname"].ToString();
                                                    member.Co_Lname = dr3["Co_Lname"].ToString();
                                                    member.Co_Suffix = dr3["Co_Suffix"].ToString();
                                                    member.Co_Borrower = dr3["Co_Fname"].ToString() + " " + dr3["Co_Mname"].ToString() + " " + dr3["Co_Lname"].ToString() + " " + dr3["Co_Suffix"].ToString();
                                                    member.Co_Cno = dr3["Co_Cno"].ToString();
                                                    member.DailyCollectibles = dr3["DailyCollectibles"].ToString();
                                                    member.AmountDue = collectibles.ToString();
                                                    member.DueDate = dr3["DueDate"].ToString();
                                                    member.DateOfFullPayment = dr3["DateOfFullPayment"].ToString();
                                                    member.TotalSavingsAmount = dr3["TotalSavingsAmount"].ToString();
                                                    member.ApprovedAdvancePayment = dr3["ApprovedAdvancePayment"].ToString();
                                                    member.LoanPrincipal = dr3["LoanPrincipal"].ToString();
                                                    member.ReleasingDate = dr3["ReleasingDate"].ToString();
                                                    member.TypeOfCollection = dr3["TypeOfCollection"].ToString();
                                                    member.CollectedAmount = dr3["CollectedAmount"].ToString();
                                                    member.LapsePayment = dr3["LapsePayment"].ToString();
                                                    member.AdvancePayment = (dr3["AdvancePayment"].ToString() == "" ? "0" : dr3["AdvancePayment"].ToString());
                                                    member.Payment_Status_Id = dr3["Payment_Status_Id"].ToString();
                                                    member.Payment_Status = dr3["Payment_Status"].ToString();
                                                    member.Collection_Status = col_status;
                                                    member.Collection_Status_Id = collection_rf;
                                                    member.Payment_Method = dr3["Payment_Method"].ToString();
                                                    member.AreaName = dr1_["Area"].ToString();
                                                    member.AreaID = dr1_["AreaID"].ToString();
                                                    member.FieldExpenses = fieldExpenses;
                                                    member.Area_RefNo = arearef_;
                                                    member.Collection_RefNo = colref_;
                                                    member.FieldOfficer = dr1_["Fname"].ToString() + " " + dr1_["Mname"].ToString() + " " + dr1_["Lname"].ToString() + " " + dr1_["Suffix"].ToString();
                                                    member.FOID = dr1_["FOID"].ToString();
                                                    member.FilePath = dr3["FilePath"].ToString();
                                                    member.DateCollected = dr3["DateCollected"].ToString();
                                                    member.LoanInsurance = dr3["LoanInsuranceAmount"].ToString();
                                                    borrowerlist.Add(member);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The list holds entries from every area row and every pair, in the order added. It is
            // empty, not null, when nothing qualified.
            return borrowerlist;
        }
    }
}
