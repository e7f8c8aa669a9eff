/*
 * Builds the rows for a daily collection view, one view-model entry per member loan row, grouped
 * by area. getAreaLoanSummary_3 reads every area together with its field officer, then reads that
 * area's collection header once. It then queries members for each barangay and city pair packed
 * into the area's City column, so one header is copied onto every member row in that area. For
 * each pair it prefers members with a collection entry dated today and falls back to loans
 * released today, which get placeholder payment fields. getAreaLoanSummary2 maps rows from a
 * stored procedure into the same view model, with payment fields set to fixed defaults.
 */
using System.Data;
using ObsaVel.Controllers;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Returns a flat list ordered by area row, then by barangay and city pair within the area,
        /// then by query row order. An area whose pairs match no members adds nothing. The list is
        /// built fresh on each call, and db is the only outside state it touches.
        /// </summary>
        public List<CollectionController.CollectionVM> getAreaLoanSummary_3()
        {

            // Today's local date as yyyy-MM-dd. It is spliced as a string literal into both member
            // queries, once against DateCollected and once against ReleasingDate, so every pair in
            // every area is filtered by the same day.
            string DateCreated = DateTime.Now.ToString("yyyy-MM-dd");

            List< CollectionController.CollectionVM > collectionlist = new List<CollectionController.CollectionVM>();

            // The inner join drops any area whose FOID has no field officer row. An area also
            // repeats once for each officer row sharing its FOID, so duplicate officer rows
            // produce duplicate member entries.
            string query_arealist = @"SELECT   tbl_Area_Model.Id, tbl_Area_Model.Area, tbl_Area_Model.City, tbl_Area_Model.FOID, tbl_Area_Model.Status, tbl_Area_Model.DateCreated, tbl_Area_Model.DateUpdated, tbl_Area_Model.AreaID, 
                         tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix
FROM            tbl_Area_Model INNER JOIN
                         tbl_FieldOfficer_Model ON tbl_Area_Model.FOID = tbl_FieldOfficer_Model.FOID";
            // Only the first result set is read. The City column of each area row drives the inner
            // loop further down.
            DataTable dt_arealist = db.SelectDb(query_arealist).Tables[0];
            foreach (DataRow row in dt_arealist.Rows)
            {
                // The six header values below are the defaults kept when the area has no row in
                // tbl_CollectionArea_Model. Note that col_stats_id stays an empty string here,
                // while the query itself would return '0' for a header row with a null status.
                string dateCreated = "";
                string feildExpenses = "0";
                string area_refno = "PENDING";
                string collectionreno = "PENDING";
                string collection_status = "NO PAYMENT";
                string col_stats_id = "";


                // The area header query uses left joins to the collection and status tables, so a
                // header row with no matching collection still comes back, and its CASE branches
                // give 'PENDING', 'NO PAYMENT' or '0'. Collection_Status is selected twice with
                // identical expressions. The AreaID has each single quote doubled before it is
                // placed inside the SQL literal.
                string query_areacollection = @"select
                CASE 
                WHEN col_stats.[Status] IS NULL THEN 'NO PAYMENT' 
                ELSE col_stats.[Status] END as Collection_Status ,
                CASE 
                WHEN tbl_CollectionArea_Model.Collection_Status IS NULL THEN '0'
                ELSE tbl_CollectionArea_Model.Collection_Status END as Collection_Status_Id,
                CASE 
                WHEN tbl_CollectionArea_Model.Area_RefNo IS NULL THEN 'PENDING'
                ELSE tbl_CollectionArea_Model.Area_RefNo END AS Area_RefNo,
                CASE
                WHEN tbl_CollectionModel.RefNo IS NULL THEN 'PENDING' 
                ELSE  tbl_CollectionModel.RefNo  END as Collection_RefNo,
                CASE 
                WHEN col_stats.[Status] IS NULL THEN 'NO PAYMENT' 
                ELSE col_stats.[Status] END as Collection_Status,tbl_CollectionModel.DateCreated,
				 CASE 
                WHEN tbl_CollectionArea_Model.FieldExpenses IS NULL THEN '0'
                ELSE tbl_CollectionArea_Model.FieldExpenses END as FieldExpenses
                from 
                tbl_CollectionArea_Model left join
                tbl_CollectionModel on tbl_CollectionArea_Model.CollectionRefNo = tbl_CollectionModel.RefNo left join
                tbl_CollectionStatus_Model as col_stats on col_stats.Id = tbl_CollectionArea_Model.Collection_Status 
                where tbl_CollectionArea_Model.AreaID = '" + row["AreaID"].ToString().Replace("'", "''") + "' ";

                DataTable dt_areacollection = db.SelectDb(query_areacollection).Tables[0];
                // Only the first header row is used. With no ORDER BY, when an area has several
                // header rows the one taken is whatever the server returns first.
                if (dt_areacollection.Rows.Count != 0)
                {
                    // tbl_CollectionModel.DateCreated can be null through the left join, which
                    // ToString turns into "". That case keeps an empty date. Otherwise the value
                    // is parsed with the current culture and reformatted as yyyy-MM-dd.
                    dateCreated = dt_areacollection.Rows[0]["DateCreated"].ToString()=="" ? "" : Convert.ToDateTime(dt_areacollection.Rows[0]["DateCreated"].ToString()).ToString("yyyy-MM-dd");
                    // Comes back as '0' when the header has no status, by the query's CASE.
                    col_stats_id = dt_areacollection.Rows[0]["Collection_Status_Id"].ToString();
                    area_refno = dt_areacollection.Rows[0]["Area_RefNo"].ToString();
                    collectionreno = dt_areacollection.Rows[0]["Collection_RefNo"].ToString();
                    collection_status = dt_areacollection.Rows[0]["Collection_Status"].ToString();
                    feildExpenses = dt_areacollection.Rows[0]["FieldExpenses"].ToString();

                }






                // City holds pairs separated by "|", each written as barangay,city, and the whole
                // value is lowercased before splitting. For example "Brgy A,City B|Brgy C,City D"
                // becomes ["brgy a,city b", "brgy c,city d"], and each pair triggers its own
                // member query.
                List<string> brgy_city = row["City"].ToString().ToLower().Split("|").ToList();
                for (int i = 0; i < brgy_city.Count; i++)
                {
                    // Only the first two comma-separated pieces are used. A pair without a comma,
                    // including the single "" produced by an empty City, makes get[1] throw
                    // IndexOutOfRangeException, which aborts the whole call.
                    string[] get = brgy_city[i].Split(",");
                    string brgy = get[0];
                    string city = get[1];




                    // Lists members of this barangay and city whose application has Status 14 and
                    // who have a collection row dated today. Because the WHERE filters on
                    // tbl_Collection_AreaMember_Model, the left join to it acts as an inner join.
                    // Several co-makers or type-1 files for one member each multiply that
                    // member's rows; each loan joins its own loan-history row. Null dates come
                    // back as 2000-01-01, so that date marks a missing value further on.
                    string query_collection = @"
                
                    select 
                    tbl_Member_Model.Fname,
                    tbl_Member_Model.Mname,
                    tbl_Member_Model.Lname,
                    tbl_Member_Model.Suffix,
                    tbl_Member_Model.Cno,
                    tbl_Member_Model.MemId,
                    tbl_Application_Model.NAID,
                    tbl_CoMaker_Model.Fname as Co_Fname,
                    tbl_CoMaker_Model.Mname as Co_Mname,
                    tbl_CoMaker_Model.lnam  as Co_Lname,
                    tbl_CoMaker_Model.Suffi as Co_Suffix,
                    tbl_CoMaker_Model.Cno as Co_Cno,
                    tbl_Application_Model.Remarks ,

                    tbl_LoanHistory_Model.Penalty,
                    Case when tbl_LoanDetails_Model.ApprovedDailyAmountDue  IS NULL then 0 
                    else tbl_LoanDetails_Model.ApprovedDailyAmountDue end
                    as DailyCollectibles,
                    case when tbl_LoanHistory_Model.OutstandingBalance IS NULL THEN 0
                    ELSE tbl_LoanHistory_Model.OutstandingBalance end as AmountDue ,
                    CASE WHEN tbl_LoanHistory_Model.DueDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                    ELSE tbl_LoanHistory_Model.DueDate END AS DueDate,
                    case when tbl_LoanHistory_Model.DateOfFullPayment  IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                    ELSE tbl_LoanHistory_Model.DateOfFullPayment END AS  DateOfFullPayment,
                    CASE WHEN tbl_MemberSavings_Model.TotalSavingsAmount IS NULL THEN 0 
                    ELSE tbl_MemberSavings_Model.TotalSavingsAmount END AS TotalSavingsAmount,
                    CASE WHEN tbl_LoanDetails_Model.ApprovedAdvancePayment IS NULL THEN 0 
                    ELSE tbl_LoanDetails_Model.ApprovedAdvancePayment  END AS ApprovedAdvancePayment,
                    tbl_LoanDetails_Model.LoanAmount as LoanPrincipal,
                    CASE WHEN tbl_Application_Model.ReleasingDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                    ELSE tbl_Application_Model.ReleasingDate  END AS ReleasingDate, 
                    tbl_TermsTypeOfCollection_Model.TypeOfCollection,
                    CASE WHEN tbl_Collection_AreaMember_Model.CollectedAmount IS NULL THEN 0
                    ELSE tbl_Collection_AreaMember_Model.CollectedAmount END AS CollectedAmount,
                    CASE WHEN tbl_Collection_AreaMember_Model.LapsePayment IS NULL THEN 0
                    ELSE tbl_Collection_AreaMember_Model.LapsePayment END AS LapsePayment,
                    CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0
                    ELSE tbl_Collection_AreaMember_Model.AdvancePayment END AS AdvancePayment,
                    tbl_Collection_AreaMember_Model.Payment_Status as Payment_Status_Id,
                        CASE
                            WHEN tbl_CollectionStatus_Model.[Status] IS NULL THEN 'PENDING'
                            ELSE tbl_CollectionStatus_Model.[Status]
                        END as Payment_Status,


                CASE 
                WHEN tbl_Collection_AreaMember_Model.Payment_Method IS NULL THEN 'NO PAYMENT'
                WHEN tbl_Collection_AreaMember_Model.Payment_Method = '' THEN 'NO PAYMENT'
                ELSE tbl_Collection_AreaMember_Model.Payment_Method END AS Payment_Method,




                CASE WHEN tbl_Collection_AreaMember_Model.DateCollected IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                ELSE tbl_Collection_AreaMember_Model.DateCollected  END AS DateCollected,

                CASE WHEN file_.FilePath IS NULL THEN 'NO FILE FOUND'
                ELSE file_.FilePath END AS FilePath,

                tbl_LoanDetails_Model.ModeOfRelease,
                tbl_LoanDetails_Model.ModeOfReleaseReference,
                tbl_TermsOfPayment_Model.LoanInsuranceAmount,
                tbl_TermsOfPayment_Model.LifeInsuranceAmount
                from
                tbl_Application_Model left join 
                tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join 
                tbl_Member_Model on tbl_LoanDetails_Model.MemId  = tbl_Member_Model.MemId left join 
                tbl_LoanHistory_Model on tbl_LoanDetails_Model.NAID = tbl_LoanHistory_Model.NAID left JOIN 
                tbl_Collection_AreaMember_Model on tbl_Collection_AreaMember_Model.NAID = tbl_Application_Model.NAID left join 
                tbl_CoMaker_Model on tbl_CoMaker_Model.MemId = tbl_Member_Model.MemId left JOIN
                tbl_MemberSavings_Model on tbl_Member_Model.MemId = tbl_MemberSavings_Model.MemId left JOIN
                tbl_TermsOfPayment_Model on tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId left JOIN
                tbl_TermsTypeOfCollection_Model on tbl_TermsTypeOfCollection_Model.Id = tbl_TermsOfPayment_Model.CollectionTypeId left JOIN
                tbl_CollectionStatus_Model on tbl_CollectionStatus_Model.Id = tbl_Collection_AreaMember_Model.Payment_Status left join 
                (select  FilePath,MemId from tbl_fileupload_Model where tbl_fileupload_Model.[Type] = 1)  as file_ on file_.MemId = tbl_Member_Model.MemId
                where tbl_Member_Model.Barangay = '" + brgy.Trim().Replace("'", "''") + "' and tbl_Member_Model.City = '" + city.Trim().Replace("'", "''") + "' and tbl_Application_Model.Status = 14 and tbl_Collection_AreaMember_Model.DateCollected = '" + DateCreated + "' ";

                    // Member rows for this pair that have a collection entry dated today.
                    DataTable dt = db.SelectDb(query_collection).Tables[0];
                    // The branch is chosen per pair. If any member of this barangay and city was
                    // collected today, only those rows are listed. Otherwise the fallback lists
                    // loans released today. The two sets are never merged for the same pair.
                    if (dt.Rows.Count != 0)
                    {
                        foreach (DataRow row2 in dt.Rows)
                        {
                            // LoanAmount is the one money column not wrapped in a CASE. A null
                            // becomes "", and double.Parse then throws. Parsing follows the
                            // current culture.
                            double principal = double.Parse(row2["LoanPrincipal"].ToString());
                            double collected = double.Parse(row2["CollectedAmount"].ToString());
                            // The balance shown is principal minus collected, not the loan
                            // history's OutstandingBalance that the query returns as AmountDue.
                            // For example, 5000 - 1200 gives 3800. Math.Abs turns an overpayment
                            // positive, so 5000 - 6000 gives 1000.
                            double calcbal = Math.Abs(principal - collected);
                            CollectionController.CollectionVM collection = new CollectionController.CollectionVM();
                            collection.Fname = row2["Fname"].ToString();
                            collection.Mname = row2["Mname"].ToString();
                            collection.Lname = row2["Lname"].ToString();
                            collection.Suffix = row2["Suffix"].ToString();
                            collection.Remarks = row2["Remarks"].ToString();
                            collection.Penalty = row2["Penalty"].ToString();
                            // This is the area header's date, reformatted above, so every member
                            // in the area shows the same value, or "" when the header had none.
                            collection.DateCreated = dateCreated;

                            collection.MemId = row2["MemId"].ToString();
                            collection.Cno = row2["Cno"].ToString();
                            // The four name parts are joined with single spaces and no trimming.
                            // An empty middle name or suffix therefore leaves doubled or trailing
                            // spaces.
                            collection.Borrower = row2["Fname"].ToString() + " " + row2["Mname"].ToString() + " " + row2["Lname"].ToString() + " " + row2["Suffix"].ToString();
                            collection.NAID = row2["NAID"].ToString();
                            collection.Co_Fname = row2["Co_Fname"].ToString();
                            collection.Co_Mname = row2["Co_Mname"].ToString();
                            collection.Co_Lname = row2["Co_Lname"].ToString();
                            collection.Co_Suffix = row2["Co_Suffix"].ToString();
                            // With no co-maker, the left join gives empty parts here, so
                            // Co_Borrower becomes three spaces.
                            collection.Co_Borrower = row2["Co_Fname"].ToString() + " " + row2["Co_Mname"].ToString() + " " + row2["Co_Lname"].ToString() + " " + row2["Co_Suffix"].ToString();
                            collection.Co_Cno = row2["Co_Cno"].ToString();
                            collection.DailyCollectibles = row2["DailyCollectibles"].ToString();
                            // This assignment uses the computed balance from above.
                            collection.AmountDue = calcbal.ToString();
                            // DataRow ToString on a DateTime uses the current culture's format, so
                            // the 2000-01-01 placeholder also appears in that format here.
                            collection.DueDate = row2["DueDate"].ToString();
                            collection.DateOfFullPayment = row2["DateOfFullPayment"].ToString();
                            collection.TotalSavingsAmount = row2["TotalSavingsAmount"].ToString();
                            collection.ApprovedAdvancePayment = row2["ApprovedAdvancePayment"].ToString();
                            collection.LoanPrincipal = row2["LoanPrincipal"].ToString();
                            collection.ReleasingDate = row2["ReleasingDate"].ToString();
                            collection.TypeOfCollection = row2["TypeOfCollection"].ToString();
                            collection.CollectedAmount = row2["CollectedAmount"].ToString();
                            collection.LapsePayment = row2["LapsePayment"].ToString();
                            // An empty string becomes "0". The query's CASE already replaces a
                            // null with 0.
                            collection.AdvancePayment = row2["AdvancePayment"].ToString()=="" ? "0" : row2["AdvancePayment"].ToString();
                            collection.Payment_Status_Id = row2["Payment_Status_Id"].ToString();
                            collection.Payment_Status = row2["Payment_Status"].ToString();
                            // These header fields come from the area-level query, not from the
                            // member row, so they are identical for all members of the area.
                            collection.Collection_Status = collection_status;
                            collection.Collection_Status_Id = col_stats_id;
                            collection.Payment_Method = row2["Payment_Method"].ToString();
                            collection.AreaName = row["Area"].ToString();
                            collection.AreaID = row["AreaID"].ToString();
                            collection.FieldExpenses = feildExpenses;
                            collection.Area_RefNo = area_refno;
                            collection.Collection_RefNo = collectionreno;

                            // The officer name is built from the area row's joined officer
                            // columns, with the same unspaced joining as Borrower.
                            collection.FieldOfficer = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                            collection.FOID = row["FOID"].ToString();
                            collection.FilePath = row2["FilePath"].ToString();
                            // The culture-formatted value of the collection date. The fallback
                            // branch instead stores a fixed literal string.
                            collection.DateCollected = row2["DateCollected"].ToString();
                            // Only the loan insurance amount is copied onto the view model.
                            collection.LoanInsurance = row2["LoanInsuranceAmount"].ToString();
                          
                            // One entry is added per query row. A member with several co-makers or
                            // several type-1 files therefore appears several times with the same
                            // loan figures.
                            collectionlist.Add(collection);

                        }
                    }
                    else
                    {

                        // The fallback drops the join to tbl_Collection_AreaMember_Model and the
                        // status table, along with all of their columns. It filters on
                        // ReleasingDate being today instead of on DateCollected. The barangay,
                        // city and Status 14 filters are the same as in the first query, and the
                        // co-maker and file joins can still multiply rows.
                        string query_collection2 = @"
                
                     select 
                    tbl_Member_Model.Fname,
                    tbl_Member_Model.Mname,
                    tbl_Member_Model.Lname,
                    tbl_Member_Model.Suffix,
                    tbl_Member_Model.Cno,
                    tbl_Member_Model.MemId,
                    tbl_Application_Model.NAID,
                    tbl_CoMaker_Model.Fname as Co_Fname,
                    tbl_CoMaker_Model.Mname as Co_Mname,
                    tbl_CoMaker_Model.lnam  as Co_Lname,
                    tbl_CoMaker_Model.Suffi as Co_Suffix,
                    tbl_CoMaker_Model.Cno as Co_Cno,
                    tbl_Application_Model.Remarks ,

                    tbl_LoanHistory_Model.Penalty,
                    Case when tbl_LoanDetails_Model.ApprovedDailyAmountDue  IS NULL then 0 
                    else tbl_LoanDetails_Model.ApprovedDailyAmountDue end
                    as DailyCollectibles,
                    case when tbl_LoanHistory_Model.OutstandingBalance IS NULL THEN 0
                    ELSE tbl_LoanHistory_Model.OutstandingBalance end as AmountDue ,
                    CASE WHEN tbl_LoanHistory_Model.DueDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                    ELSE tbl_LoanHistory_Model.DueDate END AS DueDate,
                    case when tbl_LoanHistory_Model.DateOfFullPayment  IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                    ELSE tbl_LoanHistory_Model.DateOfFullPayment END AS  DateOfFullPayment,
                    CASE WHEN tbl_MemberSavings_Model.TotalSavingsAmount IS NULL THEN 0 
                    ELSE tbl_MemberSavings_Model.TotalSavingsAmount END AS TotalSavingsAmount,
                    CASE WHEN tbl_LoanDetails_Model.ApprovedAdvancePayment IS NULL THEN 0 
                    ELSE tbl_LoanDetails_Model.ApprovedAdvancePayment  END AS ApprovedAdvancePayment,
                    tbl_LoanDetails_Model.LoanAmount as LoanPrincipal,
                    CASE WHEN tbl_Application_Model.ReleasingDate IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
                    ELSE tbl_Application_Model.ReleasingDate  END AS ReleasingDate, 
                    tbl_TermsTypeOfCollection_Model.TypeOfCollection,
                ---    CASE WHEN tbl_Collection_AreaMember_Model.CollectedAmount IS NULL THEN 0
             ----       ELSE tbl_Collection_AreaMember_Model.CollectedAmount END AS CollectedAmount,
            -- --       CASE WHEN tbl_Collection_AreaMember_Model.LapsePayment IS NULL THEN 0
            --        ELSE tbl_Collection_AreaMember_Model.LapsePayment END AS LapsePayment,
            --        CASE WHEN tbl_Collection_AreaMember_Model.AdvancePayment IS NULL THEN 0
            --        ELSE tbl_Collection_AreaMember_Model.AdvancePayment END AS AdvancePayment,
             --       tbl_Collection_AreaMember_Model.Payment_Status as Payment_Status_Id,
           ---             CASE
            --                WHEN tbl_CollectionStatus_Model.[Status] IS NULL THEN 'PENDING'
             --               ELSE tbl_CollectionStatus_Model.[Status]
                 --       END as Payment_Status,


            --    CASE 
             --   WHEN tbl_Collection_AreaMember_Model.Payment_Method IS NULL THEN 'NO PAYMENT'
             --   WHEN tbl_Collection_AreaMember_Model.Payment_Method = '' THEN 'NO PAYMENT'
           --     ELSE tbl_Collection_AreaMember_Model.Payment_Method END AS Payment_Method,




              --  CASE WHEN tbl_Collection_AreaMember_Model.DateCollected IS NULL THEN CONVERT(DATETIME, '2000-01-01 00:00:00.000') 
            --    ELSE tbl_Collection_AreaMember_Model.DateCollected  END AS DateCollected,

                CASE WHEN file_.FilePath IS NULL THEN 'NO FILE FOUND'
                ELSE file_.FilePath END AS FilePath,

                tbl_LoanDetails_Model.ModeOfRelease,
                tbl_LoanDetails_Model.ModeOfReleaseReference,
                tbl_TermsOfPayment_Model.LoanInsuranceAmount,
                tbl_TermsOfPayment_Model.LifeInsuranceAmount
                from
                tbl_Application_Model left join 
                tbl_LoanDetails_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join 
                tbl_Member_Model on tbl_LoanDetails_Model.MemId  = tbl_Member_Model.MemId left join 
                tbl_LoanHistory_Model on tbl_LoanDetails_Model.NAID = tbl_LoanHistory_Model.NAID left JOIN 
                tbl_CoMaker_Model on tbl_CoMaker_Model.MemId = tbl_Member_Model.MemId left JOIN
                tbl_MemberSavings_Model on tbl_Member_Model.MemId = tbl_MemberSavings_Model.MemId left JOIN
                tbl_TermsOfPayment_Model on tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId left JOIN
                tbl_TermsTypeOfCollection_Model on tbl_TermsTypeOfCollection_Model.Id = tbl_TermsOfPayment_Model.CollectionTypeId left JOIN
                (select  FilePath,MemId from tbl_fileupload_Model where tbl_fileupload_Model.[Type] = 1)  as file_ on file_.MemId = tbl_Member_Model.MemId
                where tbl_Member_Model.Barangay = '" + brgy.Trim().Replace("'", "''") + "' and tbl_Member_Model.City = '" + city.Trim().Replace("'", "''") + "' and tbl_Application_Model.Status = 14 and tbl_Application_Model.ReleasingDate = '" + DateCreated + "'";

                        // No row-count check is needed here, because an empty table simply adds
                        // nothing for this pair.
                        DataTable dt2 = db.SelectDb(query_collection2).Tables[0];
                        foreach (DataRow row2 in dt2.Rows)
                        {

                            double principal = double.Parse(row2["LoanPrincipal"].ToString());
                            // Nothing has been collected on a loan released today, so the balance
                            // is the principal's absolute value. For example, a principal of 5000
                            // gives "5000".
                            double collected = double.Parse("0");
                            double calcbal = Math.Abs(principal - collected);
                            CollectionController.CollectionVM collection = new CollectionController.CollectionVM();
                            collection.Fname = row2["Fname"].ToString();
                            collection.Mname = row2["Mname"].ToString();
                            collection.Lname = row2["Lname"].ToString();
                            collection.Suffix = row2["Suffix"].ToString();
                            collection.Remarks = row2["Remarks"].ToString();
                            collection.Penalty = row2["Penalty"].ToString();
                            // The header date and field expenses still come from the area header.
                            // The reference numbers and statuses below are forced to placeholders
                            // even when the header has real values.
                            collection.DateCreated = dateCreated;

                            collection.MemId = row2["MemId"].ToString();
                            collection.Cno = row2["Cno"].ToString();
                            collection.Borrower = row2["Fname"].ToString() + " " + row2["Mname"].ToString() + " " + row2["Lname"].ToString() + " " + row2["Suffix"].ToString();
                            collection.NAID = row2["NAID"].ToString();
                            collection.Co_Fname = row2["Co_Fname"].ToString();
                            collection.Co_Mname = row2["Co_Mname"].ToString();
                            collection.Co_Lname = row2["Co_Lname"].ToString();
                            collection.Co_Suffix = row2["Co_Suffix"].ToString();
                            collection.Co_Borrower = row2["Co_Fname"].ToString() + " " + row2["Co_Mname"].ToString() + " " + row2["Co_Lname"].ToString() + " " + row2["Co_Suffix"].ToString();
                            collection.Co_Cno = row2["Co_Cno"].ToString();
                            collection.DailyCollectibles = row2["DailyCollectibles"].ToString();
                            collection.AmountDue = calcbal.ToString();
                            collection.DueDate = row2["DueDate"].ToString();
                            collection.DateOfFullPayment = row2["DateOfFullPayment"].ToString();
                            collection.TotalSavingsAmount = row2["TotalSavingsAmount"].ToString();
                            collection.ApprovedAdvancePayment = row2["ApprovedAdvancePayment"].ToString();
                            collection.LoanPrincipal = row2["LoanPrincipal"].ToString();
                            collection.ReleasingDate = row2["ReleasingDate"].ToString();
                            collection.TypeOfCollection = row2["TypeOfCollection"].ToString();
                            // These fixed values mirror what the first query's CASE branches
                            // return when a collection-member row has nulls. For example,
                            // "PENDING" here matches the first query's default for Payment_Status.
                            collection.CollectedAmount = "0";
                            collection.LapsePayment = "0";
                            collection.AdvancePayment = "0";
                            collection.Payment_Status_Id = "0";
                            collection.Payment_Status = "PENDING";
                            // In this branch the collection status is "NO PAYMENT", while
                            // getAreaLoanSummary2 uses "PENDING" for the same field.
                            collection.Collection_Status = "NO PAYMENT";
                            collection.Collection_Status_Id = "0";
                            collection.Payment_Method = "NO PAYMENT";
                            collection.AreaName = row["Area"].ToString();
                            collection.AreaID = row["AreaID"].ToString();
                            collection.FieldExpenses = feildExpenses;
                            // The reference numbers are forced to "PENDING", regardless of
                            // area_refno and collectionreno read from the header.
                            collection.Area_RefNo = "PENDING";
                            collection.Collection_RefNo = "PENDING";

                            collection.FieldOfficer = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                            collection.FOID = row["FOID"].ToString();
                            collection.FilePath = row2["FilePath"].ToString();
                            // No payment yet: the 2000-01-01 value that the first query uses
                            // for a missing date.
                            collection.DateCollected = "2000-01-01 00:00:00.000";
                            collection.LoanInsurance = row2["LoanInsuranceAmount"].ToString();
    
                            collectionlist.Add(collection);

                        }

                    }
                }



            }

            // The list is empty when there are no areas, or when no pair matched anything.
            return collectionlist;


    }


        /// <summary>
        /// Maps every row returned by the stored procedure sp_collection_arealistnull into the view
        /// model. Which loans and areas appear is decided entirely by the procedure, since no date
        /// or location filter is applied here. All payment and status fields are set to fixed
        /// defaults. AmountDue is taken as the procedure returns it rather than computed from
        /// principal and collected amount. DateCreated, FieldExpenses, DateCollected and
        /// LoanInsurance are not assigned here.
        /// </summary>
        public List<CollectionController.CollectionVM> getAreaLoanSummary2()
        {

            List<CollectionController.CollectionVM> collectionlist = new List<CollectionController.CollectionVM>();

           

            // Only the first result set of the procedure is read.
            DataTable dt = db.SelectDb_SP("sp_collection_arealistnull").Tables[0];
            // When the procedure returns no rows, the method returns an empty list rather than
            // null.
            if (dt.Rows.Count != 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                   

                    CollectionController.CollectionVM collection = new CollectionController.CollectionVM();
                    collection.Fname = row["Fname"].ToString();
                    collection.Mname = row["Mname"].ToString();
                    collection.Lname = row["Lname"].ToString();
                    collection.Suffix = row["Suffix"].ToString();
                    collection.Remarks = row["Remarks"].ToString();
                    collection.Penalty = row["Penalty"].ToString();
                    collection.MemId = row["MemId"].ToString();
                    collection.Cno = row["Cno"].ToString();
                    // The same space-joined name building as in getAreaLoanSummary_3, so missing
                    // parts leave extra spaces.
                    collection.Borrower = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                    collection.NAID = row["NAID"].ToString();
                    collection.Co_Fname = row["Co_Fname"].ToString();
                    collection.Co_Mname = row["Co_Mname"].ToString();
                    collection.Co_Lname = row["Co_Lname"].ToString();
                    collection.Co_Suffix = row["Co_Suffix"].ToString();
                    collection.Co_Borrower = row["Co_Fname"].ToString() + " " + row["Co_Mname"].ToString() + " " + row["Co_Lname"].ToString() + " " + row["Co_Suffix"].ToString();
                    collection.Co_Cno = row["Co_Cno"].ToString();
                    collection.DailyCollectibles = row["DailyCollectibles"].ToString();
                    // Copied directly from the procedure's column with no recalculation.
                    collection.AmountDue = row["AmountDue"].ToString();
                    collection.DueDate = row["DueDate"].ToString();
                    collection.DateOfFullPayment = row["DateOfFullPayment"].ToString();
                    collection.TotalSavingsAmount = row["TotalSavingsAmount"].ToString();
                    collection.ApprovedAdvancePayment = row["ApprovedAdvancePayment"].ToString();
                    collection.LoanPrincipal = row["LoanPrincipal"].ToString();
                    collection.ReleasingDate = row["ReleasingDate"].ToString();
                    collection.TypeOfCollection = row["TypeOfCollection"].ToString();
                    // These defaults match the fallback branch of getAreaLoanSummary_3, except
                    // Collection_Status, which is "PENDING" here.
                    collection.CollectedAmount = "0";
                    collection.LapsePayment = "0";
                    collection.AdvancePayment = "0";
                    collection.Payment_Status_Id = "0";
                    collection.Payment_Status = "PENDING";
                    collection.Collection_Status = "PENDING";
                    collection.Collection_Status_Id = "0";
                    collection.Payment_Method = "NO PAYMENT";
                    // The procedure names its columns AreaName and FO_ prefixed officer fields,
                    // unlike the Area, Fname and similar columns read in getAreaLoanSummary_3.
                    collection.AreaName = row["AreaName"].ToString();
                    collection.AreaID = row["AreaID"].ToString();
                    collection.Area_RefNo = "PENDING";
                    collection.Collection_RefNo = "PENDING";

                    // The officer's four name parts are joined with single spaces, as elsewhere in
                    // this file.
                    collection.FieldOfficer = row["FO_Fname"].ToString() + " " + row["FO_Mname"].ToString() + " " + row["FO_Lname"].ToString() + " " + row["FO_Suffix"].ToString();
                    collection.FOID = row["FOID"].ToString();
                    collection.FilePath = row["FilePath"].ToString();
                  


                    // One entry is added per procedure row, with no removal of duplicates.
                    collectionlist.Add(collection);
                }
            }

            // Returns the mapped rows in the order the procedure produced them.
            return collectionlist;


        }
       
    }
}
