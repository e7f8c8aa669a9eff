/*
 * Part of the DBMethods partial class. It reads loan applications, collection areas and collection
 * data through the shared db helper, which runs SQL text with SelectDb and stored procedures with
 * SelectDb_SP. Each result row becomes a controller view-model object, with nearly every value
 * kept as a string. GetApplicationList runs one application query for each barangay/city entry
 * listed on an area. The two dashboard methods total "No Payment" entries per area or per member.
 * GetCollectionsList builds a nested tree of collections, their areas, each area's members and
 * each member's payment for that collection's day.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {



        /// <summary>
        /// Returns applications grouped by area. It reads every area together with its field
        /// officer. It then runs a separate application query for each barangay/city entry in the
        /// area's City column. Each application row found is tagged with that area's name. The
        /// number of database round trips is one, plus one for each entry across all areas.
        /// </summary>
        public List<Controllers.ApplicationController.ApplicationVM> GetApplicationList() {
            var list = new List<Controllers.ApplicationController.ApplicationVM>();
            // The INNER JOIN drops any area whose FOID has no matching field-officer row, so that
            // area's applications are never queried. The officer name columns are selected here
            // but not read below.
            string sqlArea = @"SELECT   tbl_Area_Model.Id, tbl_Area_Model.Area, tbl_Area_Model.City, tbl_Area_Model.FOID, tbl_Area_Model.Status, tbl_Area_Model.DateCreated, tbl_Area_Model.DateUpdated, tbl_Area_Model.AreaID, 
                         tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix
FROM            tbl_Area_Model INNER JOIN
                         tbl_FieldOfficer_Model ON tbl_Area_Model.FOID = tbl_FieldOfficer_Model.FOID";
            DataTable dt_area = db.SelectDb(sqlArea).Tables[0];
            foreach (DataRow areaRow in dt_area.Rows)
            {
                // City holds entries separated by "|", each written as "barangay,city". The whole
                // value is lowercased before it is split. For example, "Poblacion,Metro|San
                // Jose,Metro" gives two entries.
                List<string> areaEntries = areaRow["City"].ToString().ToLower().Split("|").ToList();
                for (int i = 0; i < areaEntries.Count; i++)
                {

                    // Only the first two comma-separated parts are used. An entry with no comma,
                    // including the single empty entry produced by an empty City value, has no
                    // parts[1] and throws IndexOutOfRangeException.
                    var parts = areaEntries[i].Split(",");

                    var brgy = parts[0];
                    var city = parts[1];

                    // Both values are trimmed and their single quotes doubled before being placed
                    // in the literal. Only members whose Barangay and City equal the entry and
                    // whose Status is not 0 are returned. The LEFT JOINs to co-makers and to
                    // type-1 file uploads are keyed on the member. A member with several co-makers
                    // or several type-1 uploads therefore yields one row per combination for the
                    // same application.
                    string sql = @"  SELECT 
                            tbl_Application_Model.Id,
                            tbl_Application_Model.MemId,
                            tbl_Application_Model.DateCreated,
                            tbl_Application_Model.DateApproval,
                            tbl_Application_Model.Remarks,
                            tbl_Application_Model.NAID,
                            tbl_Status_Model.Name AS Status,
                            tbl_LoanDetails_Model.LoanAmount,
                            tbl_Member_Model.Cno AS BorrowerCno,
                            tbl_CoMaker_Model.Cno AS Co_Cno,
                            tbl_LoanType_Model.LoanTypeName,
                            tbl_Member_Model.Cno AS BorrowerCno,
                            tbl_CoMaker_Model.Cno AS Co_Cno,
                            tbl_Status_Model.Id AS StatusId,
                            tbl_Application_Model.RefNo,
                            tbl_TermsOfPayment_Model.NameOfTerms AS TermsOfPayment,
                            tbl_TermsOfPayment_Model.Days,
                            tbl_TermsOfPayment_Model.InterestRate,
                            tbl_TermsOfPayment_Model.InterestType,
                            tbl_LoanDetails_Model.LDID,
                            tbl_Application_Model.CI_ApprovalDate,
                            tbl_Application_Model.ReleasingDate,
                            tbl_Application_Model.DeclineDate,
                            tbl_Application_Model.DeclinedBy,
                            tbl_Application_Model.App_ApprovalDate_1,
                            tbl_Application_Model.App_ApprovalDate_2,
                            tbl_Application_Model.App_Note,
                            tbl_Application_Model.App_NotedDate,
                            tbl_Application_Model.DateSubmitted,
                            CI_ApprovedBy.Username as CI_ApprovedBy,
                            CI_ApprovedBy.Username as CI_ApprovedBy,
                            App_ApprovedBy_1.Username as App_ApprovedBy_1,
                            App_ApprovedBy_2.Username as App_ApprovedBy_2,
                            App_Notedby.Username as App_Notedby,
                            CreatedBy.Username as CreatedBy,
                            SubmittedBy.Username as SubmittedBy,
                            ReleasedBy.Username as ReleasedBy,
                            Concat(tbl_CoMaker_Model.Lnam, ', ', tbl_CoMaker_Model.Fname, ', ', tbl_CoMaker_Model.Mname) CoBorrower,
                            Concat(tbl_Member_Model.Lname, ', ', tbl_Member_Model.Fname, ', ', tbl_Member_Model.Mname) as Borrower,
                            tbl_LoanDetails_Model.ModeOfRelease,
                            tbl_LoanDetails_Model.ModeOfReleaseReference,
                            tbl_LoanDetails_Model.Courerier,
                            tbl_LoanDetails_Model.CourierCNo,
                            tbl_LoanDetails_Model.CourerierName,
                            tbl_LoanDetails_Model.Denomination,
                            tbl_LoanDetails_Model.LoanTypeID,
                            tbl_LoanType_Model.LoanTypeName,
                            tbl_LoanDetails_Model.ApprovedLoanAmount,
                            tbl_LoanDetails_Model.ApprovedTermsOfPayment,
                            tbl_TermsOfPayment_Model.Days,
                            tbl_TermsOfPayment_Model.NameOfTerms,
                            Mem_Status.Name as Mem_status,
                            file_.FilePath as ProfilePath,
                            tbl_LoanDetails_Model.GroupId,
                            tbl_Group_Model.GroupName
                        FROM  
                            tbl_Application_Model
                        INNER JOIN
                            tbl_LoanDetails_Model ON tbl_Application_Model.NAID = tbl_LoanDetails_Model.NAID
                        LEFT JOIN
                            tbl_Member_Model ON tbl_Application_Model.MemId = tbl_Member_Model.MemId
                        LEFT JOIN 
                            tbl_Status_Model ON tbl_Application_Model.Status = tbl_Status_Model.Id
                        LEFT JOIN
                            tbl_Status_Model as Mem_Status ON Mem_Status.Id = tbl_Member_Model.Status
                        LEFT JOIN
                            tbl_LoanType_Model ON tbl_LoanDetails_Model.LoanTypeID = tbl_LoanType_Model.LoanTypeID
                        LEFT JOIN
                            tbl_CoMaker_Model ON tbl_Member_Model.MemId = tbl_CoMaker_Model.MemId
                        LEFT JOIN
                            tbl_TermsOfPayment_Model ON tbl_TermsOfPayment_Model.TopId = tbl_LoanDetails_Model.TermsOfPayment
                        LEFT JOIN
                            tbl_User_Model as CI_ApprovedBy ON tbl_Application_Model.CI_ApprovedBy = CI_ApprovedBy.UserId
                        LEFT JOIN
                            tbl_User_Model as App_ApprovedBy_1 ON tbl_Application_Model.App_ApprovedBy_1 = App_ApprovedBy_1.UserId
                        LEFT JOIN
                            tbl_User_Model as App_ApprovedBy_2 ON tbl_Application_Model.App_ApprovedBy_2 = App_ApprovedBy_2.UserId
                        LEFT JOIN
                            tbl_User_Model as App_Notedby ON tbl_Application_Model.App_Notedby = App_Notedby.UserId
                        LEFT JOIN
                            tbl_User_Model as CreatedBy ON tbl_Application_Model.CreatedBy = CreatedBy.UserId
                        LEFT JOIN
                            tbl_User_Model as ReleasedBy ON tbl_Application_Model.ReleasedBy = ReleasedBy.UserId
                        LEFT JOIN
                            tbl_User_Model as SubmittedBy ON tbl_Application_Model.SubmittedBy = SubmittedBy.UserId
                        LEFT JOIN
                            tbl_Group_Model ON tbl_Group_Model.GroupID = tbl_LoanDetails_Model.GroupId
                        LEFT JOIN
                            (SELECT FilePath, MemId FROM tbl_fileupload_Model WHERE tbl_fileupload_Model.[Type] = 1) as file_ ON file_.MemId = tbl_Member_Model.MemId

                        where tbl_Member_Model.Barangay = '"+ brgy.Trim().Replace("'", "''") + "' and tbl_Member_Model.City = '"+ city.Trim().Replace("'", "''") + "' and tbl_Member_Model.Status <> 0";
                    // Only the first table of the returned DataSet is read. An entry matching no
                    // members adds nothing to the list.
                    DataTable dr = db.SelectDb(sql).Tables[0];
                    foreach (DataRow o in dr.Rows)
                    {
                        // Each date column becomes "" when the cell is empty or DBNull, since
                        // DBNull.ToString() is "". Otherwise the cell's text is parsed back with
                        // Convert.ToDateTime under the current culture and rewritten as
                        // "yyyy-MM-dd HH:mm:ss", for example "2024-03-05 14:07:00".
                        var o_DateCreated = o["DateCreated"].ToString() == ""? "": Convert.ToDateTime(o["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_DateApproval = o["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(o["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_CI_ApprovalDate = o["CI_ApprovalDate"].ToString() == "" ? "" : Convert.ToDateTime(o["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_ReleasingDate = o["ReleasingDate"].ToString() == "" ? "" : Convert.ToDateTime(o["ReleasingDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_DeclineDate = o["DeclineDate"].ToString() == "" ? "" : Convert.ToDateTime(o["DeclineDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_App_ApprovalDate_1 = o["App_ApprovalDate_1"].ToString() == "" ? "" : Convert.ToDateTime(o["App_ApprovalDate_1"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_App_ApprovalDate_2 = o["App_ApprovalDate_2"].ToString() == "" ? "" : Convert.ToDateTime(o["App_ApprovalDate_2"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_App_NotedDate = o["App_NotedDate"].ToString() == "" ? "" : Convert.ToDateTime(o["App_NotedDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var o_DateSubmitted = o["DateSubmitted"].ToString() == "" ? "" : Convert.ToDateTime(o["DateSubmitted"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");


                        Controllers.ApplicationController.ApplicationVM obj = new Controllers.ApplicationController.ApplicationVM();
                        obj.MemId = o["MemId"].ToString();
                        obj.DateCreated = o_DateCreated;
                        obj.DateApproval = o_DateApproval;
                        obj.Remarks = o["Remarks"].ToString();
                        obj.NAID = o["NAID"].ToString();
                        obj.Status = o["Status"].ToString();
                        obj.StatusId = o["StatusId"].ToString();
                        obj.Mem_status = o["Mem_status"].ToString();
                        // Borrower is built in SQL as "Lname, Fname, Mname". A missing part leaves
                        // an empty slot between commas rather than being dropped.
                        obj.Borrower = o["Borrower"].ToString();
                        obj.GroupId = o["GroupId"].ToString();
                        obj.GroupName = o["GroupName"].ToString();

                        obj.RefNo = o["RefNo"].ToString();
                        // AreaName comes from the outer area row, not from the application. If two
                        // areas list the same barangay/city entry, or one area lists it twice, the
                        // same application is added once per occurrence, each copy carrying the
                        // area name it was found under.
                        obj.AreaName = areaRow["Area"].ToString();


                        // Cno is read from the BorrowerCno alias, not from a column named Cno.
                        obj.Cno = o["BorrowerCno"].ToString();
                        obj.CoBorrower = o["CoBorrower"].ToString();
                        obj.Co_Cno = o["Co_Cno"].ToString();

                        obj.CI_ApprovalDate = o_CI_ApprovalDate;
                        obj.CI_ApprovedBy = o["CI_ApprovedBy"].ToString();

                        obj.ReleasingDate = o_ReleasingDate;

                        obj.DeclineDate = o_DeclineDate;
                        obj.DeclinedBy = o["DeclinedBy"].ToString();

                        obj.App_ApprovedBy_1 = o["App_ApprovedBy_1"].ToString();
                        obj.App_ApprovalDate_1 = o_App_ApprovalDate_1;

                        obj.App_ApprovedBy_2 = o["App_ApprovedBy_2"].ToString();
                        obj.App_ApprovalDate_2 = o_App_ApprovalDate_2;

                        obj.App_Note = o["App_Note"].ToString();
                        obj.App_Notedby = o["App_Notedby"].ToString();
                        obj.App_NotedDate = o_App_NotedDate;

                        obj.CreatedBy = o["CreatedBy"].ToString();
                        obj.SubmittedBy = o["SubmittedBy"].ToString();
                        obj.DateSubmitted = o_DateSubmitted;
                        obj.ReleasedBy = o["ReleasedBy"].ToString();

                        // An empty or NULL InterestRate is treated as 0. Parsing uses Double.Parse
                        // with the current culture, so non-numeric text throws FormatException.
                        var interestDecimal = Double.Parse(o["InterestRate"].ToString() == "" ? "0" : o["InterestRate"].ToString());
                        string interest;
                        // The rate is a fraction, shown here as a percentage. 1 and 0.2 get fixed
                        // text because 0.2 × 100 in double arithmetic is 20.000000000000004, not
                        // 20.
                        if (interestDecimal == 1)
                        {
                            interest = "100 %";
                        }
                        else if (interestDecimal == 0.2)
                        {
                            interest = "20 %";
                        }
                        else
                        {
                            // Any other rate is multiplied by 100 and printed with the default
                            // double formatting. For example, 0.25 gives "25 %" and 0 gives "0 %".
                            interest = (interestDecimal * 100).ToString() + " %";
                        }
                        obj.LDID = o["LDID"].ToString();
                        obj.LoanAmount = o["LoanAmount"].ToString();
                        obj.LoanType = o["LoanTypeName"].ToString();
                        obj.LoanTypeID = o["LoanTypeID"].ToString();

                        var interestType = o["InterestType"].ToString();
                        obj.Interest = interest;
                        // The displayed terms join the term name, the day count and the word
                        // "Days". For example, NameOfTerms "Weekly" with Days 90 gives "Weekly 90
                        // Days". An empty Days still yields " Days".
                        obj.TermsOfPayment = o["TermsOfPayment"].ToString() + " " + o["Days"].ToString() + " Days";
                        obj.ModeOfRelease = o["ModeOfRelease"].ToString();
                        obj.NameOfTerms = o["NameOfTerms"].ToString();
                        obj.ModeOfReleaseReference = o["ModeOfReleaseReference"].ToString();
                        obj.Courerier = o["Courerier"].ToString();
                        obj.CourierCNo = o["CourierCNo"].ToString();
                        obj.CourerierName = o["CourerierName"].ToString();
                        obj.Denomination = o["Denomination"].ToString();
                        obj.ApprovedLoanAmount = o["ApprovedLoanAmount"].ToString();
                        obj.ApprovedTermsOfPayment = o["ApprovedTermsOfPayment"].ToString();
                        obj.Days = o["Days"].ToString();

                        list.Add(obj);
                    }

                }
            }
            // The list is flat, with no grouping by area. Order follows the area rows first, then
            // the entries inside each area's City value, then the query's row order.
            return list; 
        }
        /// <summary>
        /// Returns one entry for every collection-area record. Each entry carries its area name and
        /// two status labels resolved from the same status table.
        /// </summary>
        public List<Controllers.CollectionController.ColAreaVM> GetAreaListCollection()
        {
            var list = new List<Controllers.CollectionController.ColAreaVM>();
            // Both status columns look up tbl_CollectionStatus_Model. It is joined twice under
            // different aliases, once for the printed status and once for the collection status.
            // All joins are LEFT JOINs, so a missing area or status leaves an empty string instead
            // of dropping the record.
            string sqlArea = @"
            SELECT tbl_Area_Model.[AreaId],
                    tbl_Area_Model.Area as AreaName
                                      ,[Area_RefNo]
                                      ,tbl_CollectionStatus_Model.[Status] as Printed_Status
                                      ,Collection_Status.[Status] as Collection_Status
                                      ,[Denomination]
                                      ,[FieldExpenses]
                                      ,[CollectionRefNo]
                                      ,[Remarks]
                                  FROM [JalbeBex].[dbo].[tbl_CollectionArea_Model] left join 
                                  tbl_Area_Model on tbl_Area_Model.AreaID = tbl_CollectionArea_Model.AreaId left join
                                  tbl_CollectionStatus_Model on tbl_CollectionStatus_Model.Id = tbl_CollectionArea_Model.Printed_Status left join 
                                  tbl_CollectionStatus_Model as Collection_Status on tbl_CollectionArea_Model.Collection_Status = Collection_Status.Id 
                                 ";
            // Every column is copied as text. NULL values become "" through DBNull.ToString().
            DataTable dt_area = db.SelectDb(sqlArea).Tables[0];
            foreach (DataRow areaRow in dt_area.Rows)
            {
                Controllers.CollectionController.ColAreaVM obj = new Controllers.CollectionController.ColAreaVM();
                obj.AreaId = areaRow["AreaId"].ToString();
                obj.Area_RefNo = areaRow["Area_RefNo"].ToString();
                obj.AreaName = areaRow["AreaName"].ToString();
                obj.Printed_Status = areaRow["Printed_Status"].ToString();
                obj.Collection_Status = areaRow["Collection_Status"].ToString();
                obj.Denomination = areaRow["Denomination"].ToString();
                obj.FieldExpenses = areaRow["FieldExpenses"].ToString();
                obj.CollectionRefNo = areaRow["CollectionRefNo"].ToString();
                obj.Remarks = areaRow["Remarks"].ToString();
                
                list.Add(obj);

            }
            return list; 
        }

        /// <summary>
        /// Returns, per area, the count and totals of "No Payment" member entries on status-14
        /// applications created in the last 30 days. The day and areaid arguments do not affect the
        /// query.
        /// </summary>
        public List<Controllers.DashbaordController.AreaActiveCollection> GetActiveCollectionDashboard(int day, string areaid)
        {
            var list = new List<Controllers.DashbaordController.AreaActiveCollection>();
            // The WHERE clause keeps only Payment_Method 'No Payment', so grouping by
            // Payment_Method and AreaId gives exactly one row per AreaId. NoPayment counts those
            // entries. ActiveCollection sums the loans' ApprovedDailyAmountDue, and PastDue sums
            // LapsePayment. The 30-day window is measured back from the server's getdate().
            string sqlArea = @"select Count(*) as NoPayment,AreaId, sum(tbl_LoanDetails_Model.ApprovedDailyAmountDue) as ActiveCollection, sum(tbl_Collection_AreaMember_Model.LapsePayment) as PastDue
            from tbl_Collection_AreaMember_Model inner join
            tbl_CollectionArea_Model on tbl_Collection_AreaMember_Model.Area_RefNo = tbl_CollectionArea_Model.Area_RefNo inner join
            tbl_Application_Model on tbl_Collection_AreaMember_Model.NAID = tbl_Application_Model.NAID left join
            tbl_Member_Model on tbl_Application_Model.MemId = tbl_Member_Model.MemId inner join
            tbl_LoanDetails_Model on tbl_Application_Model.NAID	 = tbl_LoanDetails_Model.NAID

            where Payment_Method='No Payment' and tbl_Application_Model.Status= 14 and tbl_Application_Model.DateCreated >= (DATEADD(day,-30,getdate())) 
            group by Payment_Method ,AreaId";
            DataTable dt_area = db.SelectDb(sqlArea).Tables[0];
            foreach (DataRow areaRow in dt_area.Rows)
            {

                Controllers.DashbaordController.AreaActiveCollection obj = new Controllers.DashbaordController.AreaActiveCollection();
                // int.Parse reads COUNT(*), which is always a number. The two SUMs are NULL when
                // every summed value is NULL; they then read as "" and make double.Parse throw
                // FormatException.
                obj.NoPayment = int.Parse(areaRow["NoPayment"].ToString());
                obj.AreaId = areaRow["AreaId"].ToString();
                obj.ActiveCollection = double.Parse(areaRow["ActiveCollection"].ToString());
                obj.PastDueCollection = double.Parse(areaRow["PastDue"].ToString());

                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Per-member version of the dashboard query. It is limited to one area through areaid and
        /// returns one row per member in that area. The day argument does not affect the query, and
        /// unlike the area version there is no 30-day window.
        /// </summary>
        public List<Controllers.DashbaordController.AreaActiveCollection> GetActiveCollectionMemberDashboard(int day, string areaid)
        {
            var list = new List<Controllers.DashbaordController.AreaActiveCollection>();
            // A null areaid becomes an empty string and single quotes in it are doubled. An area
            // with no matching entries returns an empty list. Applications whose member row is
            // missing share a single group with a NULL MemId.
            string sqlArea = @"
            select Count(*) as NoPayment,AreaId,tbl_Member_Model.MemId, sum(tbl_LoanDetails_Model.ApprovedDailyAmountDue) as ActiveCollection, sum(tbl_Collection_AreaMember_Model.LapsePayment) as PastDue
            from tbl_Collection_AreaMember_Model inner join
            tbl_CollectionArea_Model on tbl_Collection_AreaMember_Model.Area_RefNo = tbl_CollectionArea_Model.Area_RefNo inner join
            tbl_Application_Model on tbl_Collection_AreaMember_Model.NAID = tbl_Application_Model.NAID left join
            tbl_Member_Model on tbl_Application_Model.MemId = tbl_Member_Model.MemId inner join
            tbl_LoanDetails_Model on tbl_Application_Model.NAID	 = tbl_LoanDetails_Model.NAID

            where Payment_Method='No Payment' and tbl_Application_Model.Status= 14  and tbl_CollectionArea_Model.AreaID ='" + (areaid ?? "").Replace("'", "''") + "' group by Payment_Method ,AreaId,tbl_Member_Model.MemId ";
            DataTable dt_area = db.SelectDb(sqlArea).Tables[0];
            foreach (DataRow areaRow in dt_area.Rows)
            {

                Controllers.DashbaordController.AreaActiveCollection obj = new Controllers.DashbaordController.AreaActiveCollection();
                obj.NoPayment = int.Parse(areaRow["NoPayment"].ToString());
                obj.AreaId = areaRow["AreaId"].ToString();
                // MemId comes from the LEFT-JOINed member table. For the group with no member it
                // is "".
                obj.MemId = areaRow["MemId"].ToString();
                obj.ActiveCollection = double.Parse(areaRow["ActiveCollection"].ToString());
                obj.PastDueCollection = double.Parse(areaRow["PastDue"].ToString());

                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Builds a three-level result for every collection header. Its areas come from a
        /// CollectionRefNo lookup. Each area's members come from the sp_colelction_memberinfo
        /// procedure. Each member's payment entry is the one dated on the collection's day. Queries
        /// run are one per header, plus one per area, plus one per member listed.
        /// </summary>
        public List<Controllers.CollectionController.ColVM> GetCollectionsList()
        {
            var list = new List<Controllers.CollectionController.ColVM>();
            // The header table is referenced with a fully qualified database and schema name, so
            // it is read from that named database regardless of the connection's default.
            string sqlArea = @"SELECT RefNo,DateCreated
                          FROM [JalbeBex].[dbo].[tbl_CollectionModel]";
            DataTable dt_area = db.SelectDb(sqlArea).Tables[0];
            foreach (DataRow areaRow in dt_area.Rows)
            {
                Controllers.CollectionController.ColVM obj = new Controllers.CollectionController.ColVM();
                obj.CollectionRef = areaRow["RefNo"].ToString();
                // DateCreated is kept as the raw DataRow text, not reformatted like the
                // application dates. Its day, as yyyy-MM-dd, is used below to match payment
                // entries.
                obj.DateCreated = areaRow["DateCreated"].ToString();

                // The area query matches CollectionRefNo against the header's RefNo, with single
                // quotes doubled. The printed and collection status labels come from the same
                // status table, joined twice.
                string sqlColArea = @"SELECT [AreaId]
                                      ,[Area_RefNo]
                                      ,tbl_CollectionStatus_Model.[Status] as Printed_Status
                                      ,Collection_Status.[Status] as Collection_Status
                                      ,[Denomination]
                                      ,[FieldExpenses]
                                      ,[CollectionRefNo]
                                      ,[Remarks]
                                  FROM [JalbeBex].[dbo].[tbl_CollectionArea_Model] left join 
                                  tbl_CollectionStatus_Model on tbl_CollectionStatus_Model.Id = tbl_CollectionArea_Model.Printed_Status left join 
                                  tbl_CollectionStatus_Model as Collection_Status on tbl_CollectionArea_Model.Collection_Status = Collection_Status.Id
                                  where CollectionRefNo ='"+areaRow["RefNo"].ToString().Replace("'", "''")+"'";
                DataTable dt_colArea = db.SelectDb(sqlColArea).Tables[0];

                var col_list = new List<Controllers.CollectionController.ColAreaVM>();

                foreach (DataRow dr in dt_colArea.Rows)
                {
                    Controllers.CollectionController.ColAreaVM colrea = new Controllers.CollectionController.ColAreaVM();
                    colrea.AreaId = dr["AreaId"].ToString();
                    colrea.Area_RefNo = dr["Area_RefNo"].ToString();
                    colrea.Printed_Status = dr["Printed_Status"].ToString();
                    colrea.Collection_Status = dr["Collection_Status"].ToString();
                    colrea.Denomination = dr["Denomination"].ToString();
                    colrea.FieldExpenses = dr["FieldExpenses"].ToString();
                    colrea.CollectionRefNo = dr["CollectionRefNo"].ToString();
                    colrea.Remarks = dr["Remarks"].ToString();

                    //collection sp
                    IDataParameter[] sqlcol =
                        {
                            new SqlParameter("@AreaId", dr["AreaId"].ToString()),
                        };

                    // The procedure receives only the area ID as @AreaId. It supplies every
                    // member, loan, co-borrower and field-officer column read below.
                    DataTable dt_col = db.SelectDb_SP("sp_colelction_memberinfo", sqlcol).Tables[0];
                    var collectionlist = new List<Controllers.CollectionController.CollectionVM2>();
                    // When the procedure returns no rows the loop is skipped. The area still gets
                    // an empty, non-null Collection list.
                    if (dt_col.Rows.Count != 0)
                    {
                        foreach (DataRow data in dt_col.Rows)
                        {
                            Controllers.CollectionController.CollectionVM2 collection = new Controllers.CollectionController.CollectionVM2();
                            // Names here are joined as "Fname, Mname, Lname", unlike the "Lname,
                            // Fname, Mname" order in GetApplicationList. An empty middle name
                            // leaves ", , " between first and last names.
                            collection.Borrower = data["Fname"].ToString() + ", " + data["Mname"].ToString() + ", " + data["Lname"].ToString();
                            collection.Cno = data["Cno"].ToString();
                            collection.MemId = data["MemId"].ToString();
                            collection.FilePath = data["ProfilePath"].ToString();
                            collection.NAID = data["NAID"].ToString();
                            collection.Co_Borrower = data["Co_Fname"].ToString() + ", " + data["Co_Mname"].ToString() + ", " + data["Co_Lname"].ToString();
                            collection.Co_Cno = data["Co_Cno"].ToString();
                            collection.DailyCollectibles = data["DailyCollectibles"].ToString();
                            collection.AmountDue = data["AmountDue"].ToString();
                            collection.PastDue = data["PastDue"].ToString();
                            collection.DueDate = data["DueDate"].ToString();
                            collection.DateOfFullPayment = data["DateOfFullPayment"].ToString();
                            collection.TotalSavingsAmount = data["TotalSavingsAmount"].ToString();
                            collection.ApprovedAdvancePayment = data["ApprovedAdvancePayment"].ToString();

                            var interestAmount = double.Parse(data["LoanAmount"].ToString()) * double.Parse(data["InterestRate"].ToString());
                            // When DeductInterest is "1", the principal shown is the loan amount
                            // less its interest, rounded up. For example, 5000 - 5000 × 0.2 = 4000,
                            // and 3333 - 3333 × 0.15 = 2833.05 becomes 2834. Otherwise the stored
                            // LoanAmount is shown as is. An empty LoanAmount or InterestRate makes
                            // double.Parse throw even when DeductInterest is not "1".
                            collection.LoanPrincipal = data["DeductInterest"].ToString() == "1" ? Math.Ceiling(double.Parse(data["LoanAmount"].ToString()) - interestAmount).ToString():data["LoanAmount"].ToString();
                            collection.ReleasingDate = data["ReleasingDate"].ToString();
                            collection.AreaName = data["AreaName"].ToString();
                            collection.AreaID = data["AreaID"].ToString();
                            collection.FOID = data["FOID"].ToString();
                            // The field officer's name uses the same first-middle-last order with
                            // ", " separators.
                            collection.FieldOfficer = data["FO_Fname"].ToString() + ", " + data["FO_Mname"].ToString() + ", " + data["FO_Lname"].ToString();
                            collection.DateCreated = data["DateCreated"].ToString();
                            collection.TypeOfCollection = data["TypeOfCollection"].ToString();

                            // These defaults are used when the member has no entry on that day.
                            // Amounts then read "0" and status, method and date read "".
                            Double o_CollectedAmount = 0;
                            Double o_LapsePayment = 0;
                            Double o_AdvancePayment = 0;
                            String o_Payment_Status = "";
                            String o_Payment_Method = "";
                            String o_DateCollected = "";
                            String o_Payment_StatusId = "";

                            //collection per date entry
                            string sqlEntry = @"SELECT [NAID]
                                      ,[AdvancePayment]
                                      ,[LapsePayment]
                                      ,[CollectedAmount]
                                      ,[Savings]
                                      ,tbl_CollectionStatus_Model.[Status] as [Payment_Status]
                                      ,tbl_Collection_AreaMember_Model.Payment_Status as Payment_StatusId
                                      ,[Payment_Method]
                                      ,[DateCollected]
                                      ,[Area_RefNo]
                                  FROM [JalbeBex].[dbo].[tbl_Collection_AreaMember_Model] left JOIN
                                  tbl_CollectionStatus_Model on tbl_Collection_AreaMember_Model.Payment_Status = tbl_CollectionStatus_Model.Id 
                                where tbl_Collection_AreaMember_Model.NAID = '" + data["NAID"].ToString().Replace("'", "''")+ "' and tbl_Collection_AreaMember_Model.DateCollected = '" + (areaRow["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(areaRow["DateCreated"].ToString()).ToString("yyyy-MM-dd")) + "'";

                            // The entry must match the member's NAID and a DateCollected equal to
                            // the header's DateCreated day. When that date is empty, the
                            // comparison is against an empty string. If several entries match,
                            // only the first returned row is used.
                            DataTable dt_collection_entry = db.SelectDb(sqlEntry).Tables[0];
                            if (dt_collection_entry.Rows.Count != 0)
                            {
                                // Once an entry exists, its three amount columns must hold
                                // numbers. An empty or NULL amount reads as "" and makes
                                // Double.Parse throw FormatException.
                                o_CollectedAmount = Double.Parse(dt_collection_entry.Rows[0]["CollectedAmount"].ToString());
                                o_LapsePayment = Double.Parse(dt_collection_entry.Rows[0]["LapsePayment"].ToString());
                                o_AdvancePayment = Double.Parse(dt_collection_entry.Rows[0]["AdvancePayment"].ToString());
                                o_Payment_Status = dt_collection_entry.Rows[0]["Payment_Status"].ToString();
                                o_Payment_Method = dt_collection_entry.Rows[0]["Payment_Method"].ToString();
                                o_DateCollected = dt_collection_entry.Rows[0]["DateCollected"].ToString();
                                o_Payment_StatusId = dt_collection_entry.Rows[0]["Payment_StatusId"].ToString();
                            }
                            // The parsed amounts are turned back into strings, so "150.00" from
                            // the database is returned as "150".
                            collection.CollectedAmount = o_CollectedAmount.ToString();
                            collection.LapsePayment = o_LapsePayment.ToString();
                            collection.AdvancePayment = o_AdvancePayment.ToString();
                            collection.Payment_Status_Id = o_Payment_StatusId;
                            collection.Payment_Status = o_Payment_Status;
                            collection.Payment_Method = o_Payment_Method;
                            collection.DateCollected = o_DateCollected;

                            collectionlist.Add(collection);
                        }
                    }
                    // Each area carries its own member list. The area is then added to the
                    // header's ColArea list.
                    colrea.Collection = collectionlist;
                    col_list.Add(colrea);
                }
                obj.ColArea = col_list;

                list.Add(obj);

            }
            // Headers come back in table order, each holding all of its areas and their members.
            return list;
        }




    }
}
