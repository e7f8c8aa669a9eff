/*
 * Reads loan, member, user, notification and collection data from SQL Server through the shared
 * `db` helper and turns each `DataRow` into a view model, with display formatting such as fixed
 * date formats, "0" for missing amounts and readable status labels. It also inserts notification
 * rows and has small helpers for counting Sundays, prepending log text to a file, inserting
 * strings at offsets and making random strings. `GetCollectionDetailList` builds on
 * `getAreaLoanSummary_3()`. It filters that summary to one area, sums its money columns into
 * rounded totals, and copies each row into a `CollectionVM` with a payment status and past-due
 * amount worked out against today's date.
 */
using AuthSystem;
using AuthSystem.Models;
using ObsaVel.Controllers;
using Microsoft.AspNetCore.Http.HttpResults;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using static ObsaVel.Controllers.CollectionController;
using static ObsaVel.Controllers.DashbaordController;
using static ObsaVel.Controllers.MemberController;
using static ObsaVel.Controllers.NotificationController;
using static ObsaVel.Controllers.TypeController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// One `DbManager` is created per `DBMethods` instance and shared by every query and insert
        /// method in the class.
        /// </summary>
        DbManager db = new DbManager();
        string sql;
        /// <summary>
        /// Counts every day from `startDate` up to and including `endDate`, one day at a time, so a
        /// range from one Sunday to the next Sunday returns 2. If `startDate` is after `endDate`,
        /// the loop never runs and the result is 0. The loop compares full `DateTime` values, so if
        /// the end's time of day is earlier than the start's, the final calendar day is not
        /// visited.
        /// </summary>
        public int CountSundaysBetweenDates(DateTime startDate, DateTime endDate)
        {
            int sundayCount = 0;
            for (DateTime date = startDate; date <= endDate; date = date.AddDays(1))
            {
                if (date.DayOfWeek == DayOfWeek.Sunday)
                {
                    sundayCount++;
                }
            }

            return sundayCount;
        }

        /// <summary>
        /// Puts the new entry at the top of the file by reading the whole file, prepending the text
        /// and writing the whole file back. The file must already exist, because `File.ReadAllText`
        /// throws `FileNotFoundException` otherwise. The method always returns an empty string.
        /// </summary>
        public string insertlgos(string filepath, string logs)
        {
            string text = File.ReadAllText(filepath);
            StringBuilder sb = new StringBuilder(text);
            // Each entry is the log text followed by a dashed separator line that holds the
            // current local time, formatted with the current culture.
            sb.Insert(0, logs + " \n------------------" + DateTime.Now.ToString() + "--------------- \n");
            File.WriteAllText(filepath, sb.ToString());
            return "";
        }


        /// <summary>
        /// All three indexes are positions in `originalString`, and each later insert is shifted by
        /// the lengths already inserted before it. This assumes index1 ≤ index2 ≤ index3. Example:
        /// "abcdef" with (1,"X"), (3,"Y"), (5,"Z") gives "aXbcdef", then Y goes in at 3+1=4 to give
        /// "aXbcYdef", then Z goes in at 5+1+1=7 to give "aXbcYdeZf". An index beyond the current
        /// length throws `ArgumentOutOfRangeException`.
        /// </summary>
        public string InsertStringsAtIndexes(string originalString, int index1, string stringToInsert1, int index2, string stringToInsert2, int index3, string stringToInsert3)
        {
            // Create a StringBuilder from the original string
            StringBuilder sb = new StringBuilder(originalString);

            // Insert stringToInsert1 at index1
            sb.Insert(index1, stringToInsert1);

            // Insert stringToInsert2 at index2
            sb.Insert(index2 + stringToInsert1.Length, stringToInsert2);

            // Insert stringToInsert3 at index3
            sb.Insert(index3 +  stringToInsert1.Length + stringToInsert2.Length , stringToInsert3);

            // Return the modified string
            return sb.ToString();
        }


        /// <summary>
        /// All values go in as SQL parameters, and a null argument is sent as `DBNull`, so that
        /// column is stored as NULL. The date and read flag are passed as strings and left to the
        /// database to convert. The method returns the string that `AUIDB_WithParam` gives back.
        /// </summary>
        public string InsertNotification(string actions, string datecreated, string module, string name, string userid, string read, string reference)
        {
            string query = "INSERT INTO [dbo].[tbl_Notifications_Model]\n                               ([Actions]\n                               ,[DateCreated]\n                               ,[Module]\n                               ,[Name]\n                               ,[UserId]\n                               ,[isRead]\n                               ,[Reference])\n                         VALUES\n                               (@Actions,@DateCreated,@Module,@Name,@UserId,@isRead,@Reference) ";
            return db.AUIDB_WithParam(query,
                new SqlParameter("@Actions", (object)actions ?? DBNull.Value),
                new SqlParameter("@DateCreated", (object)datecreated ?? DBNull.Value),
                new SqlParameter("@Module", (object)module ?? DBNull.Value),
                new SqlParameter("@Name", (object)name ?? DBNull.Value),
                new SqlParameter("@UserId", (object)userid ?? DBNull.Value),
                new SqlParameter("@isRead", (object)read ?? DBNull.Value),
                new SqlParameter("@Reference", (object)reference ?? DBNull.Value));
        }



        /// <summary>
        /// Each character is picked on its own from the 62-character alphabet, with a cryptographic
        /// random index in [0, 62). A length of 0 or less returns an empty string.
        /// </summary>
        public string GenerateRandomString(int length)
        {
            const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < length; i++)
            {
                int index = RandomNumberGenerator.GetInt32(chars.Length);
                sb.Append(chars[index]);
            }

            return sb.ToString();
        }

        public List<UserVM> GetUserList()
        {
            List<UserVM> userVMs = new List<UserVM>();

            // Only the first result table of the `sp_userlist` procedure is read.
            DataTable dt = db.SelectDb_SP("sp_userlist").Tables[0];

            foreach (DataRow row in dt.Rows)
            {
                // A NULL column gives "" from `ToString()` and stays "". Any other value is parsed
                // with the current culture and rewritten in 24-hour "yyyy-MM-dd HH:mm:ss" form.
                string datecreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                string dateupdated = row["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                UserVM user = new UserVM();
                // `int.Parse` throws if a row's id is empty or not numeric.
                user.Id = int.Parse(row["id"].ToString());
                user.Username = row["Username"].ToString();
                user.Fname = row["Fname"].ToString();
                user.Lname = row["Lname"].ToString();
                user.Mname = row["Mname"].ToString();
                // The name parts are joined with single spaces, so an empty middle name leaves two
                // spaces between first and last name.
                user.Fullname = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " + row["Lname"].ToString();
                user.Cno = row["Cno"].ToString();
                user.Address = row["Address"].ToString();
                user.StatusName = row["Status"].ToString();
                user.UserType = row["UserType"].ToString();
                user.UserTypeId = row["UserTypeId"].ToString();
                user.DateCreated = datecreated;
                user.DateUpdated = dateupdated;
                user.UserId = row["UserId"].ToString();
                user.ProfilePath = row["ProfilePath"].ToString();
                user.FOID = row["FOID"].ToString();
                // Shown as "first, last" of the field officer. When both officer columns are NULL,
                // this becomes just ", ".
                user.FieldOfficer = row["FO_Fname"].ToString() + ", " + row["FO_Lname"].ToString();

                userVMs.Add(user);
            }

            return userVMs;
        }

        public List<TotalLapses> GetTotalLapses()
        {
            // Sums `LapsePayment` for each area whose status is 1. Because of the inner joins, an
            // area with no collection members does not appear at all.
            string query = "select tbl_CollectionArea_Model.AreaId,tbl_Area_Model.Area as AreaName, sum(tbl_Collection_AreaMember_Model.LapsePayment) as TotalLapses from tbl_CollectionArea_Model inner JOIN\n                                        tbl_Collection_AreaMember_Model on tbl_Collection_AreaMember_Model.Area_RefNo = tbl_CollectionArea_Model.Area_RefNo inner join \n                                        tbl_Area_Model on tbl_Area_Model.AreaId = tbl_CollectionArea_Model.AreaId where tbl_Area_Model.[Status] = 1\n                                        group by tbl_CollectionArea_Model.AreaId,tbl_Area_Model.Area";
            DataTable dt = db.SelectDb(query).Tables[0];
            List<TotalLapses> total = new List<TotalLapses>();
            foreach (DataRow row in dt.Rows)
            {
                TotalLapses totallapses = new TotalLapses();
                totallapses.AreaId = row["AreaId"].ToString();
                totallapses.AreaName = row["AreaName"].ToString();
                // The sum is parsed with the current culture. If every `LapsePayment` in an area
                // is NULL, the sum is NULL, the string is empty and `double.Parse` throws.
                totallapses.TotalLapsesPayment = double.Parse(row["TotalLapses"].ToString());
                total.Add(totallapses);
            }
            return total;
        }

        public List<MemberDisplay> GetMemberDisplay()
        {
            // Only rows with an upload of Type 1 are kept, because the WHERE on the left-joined
            // table removes members without one. RowNum < 2 keeps one row per member.
            string query = "WITH RankedItems AS (SELECT  ROW_NUMBER() OVER(PARTITION BY tbl_Member_Model.MemId ORDER BY Lname) AS RowNum,  tbl_Member_Model.Fname, tbl_Member_Model.Lname,tbl_Member_Model.Mname, tbl_Member_Model.Suffix, tbl_Status_Model.Name AS Status, tbl_Status_Model.Id AS StausId, tbl_Member_Model.MemId, \n                         tbl_LoanDetails_Model.LoanAmount, tbl_LoanHistory_Model.OutstandingBalance, tbl_Member_Model.DateUpdated,tbl_Application_Model.NAID,tbl_fileupload_Model.FilePath\n\t\t\t\t\t\t ,profiles.TypeName,tbl_Application_Model.DateCreated\n\n                         FROM      tbl_Member_Model left join\n\t\t\t\t\t\t tbl_LoanDetails_Model on tbl_LoanDetails_Model.MemId = tbl_Member_Model.MemId left join\n\t\t\t\t\t\t tbl_Application_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID left join\n                         tbl_Status_Model ON tbl_Member_Model.Status = tbl_Status_Model.Id left JOIN\n                         tbl_LoanHistory_Model ON tbl_Application_Model.NAID = tbl_LoanHistory_Model.NAID left join\n\t\t\t\t\t\t tbl_fileupload_Model on tbl_Member_Model.MemId = tbl_fileupload_Model.MemId left join \n\n\t\t\t\t\t\t tbl_TypesModel as profiles  on tbl_fileupload_Model.Type = profiles.Id  where tbl_fileupload_Model.Type = 1 and  tbl_Member_Model.[Status] <> 0\n          )\nSELECT *\nFROM RankedItems  R1\nWHERE RowNum <2 AND NOT EXISTS (\n    SELECT 1\n    FROM RankedItems R2\n    WHERE R1.Fname = R2.Lname\n    AND R2.RowNum < 1\n\n)\n";
            DataTable dt = db.SelectDb(query).Tables[0];
            List<MemberDisplay> memberDisplay = new List<MemberDisplay>();
            foreach (DataRow row in dt.Rows)
            {
                MemberDisplay member = new MemberDisplay();
                member.Borrower = row["Lname"].ToString() + ", " + row["Fname"].ToString() + ", " + row["Mname"].ToString() + ", " + row["Suffix"].ToString();
                member.Status = row["Status"].ToString();
                // An empty loan amount or outstanding balance is shown as "0" rather than blank.
                member.CurrentLoan = row["LoanAmount"].ToString() == "" ? "0" : row["LoanAmount"].ToString();
                member.OutstandingBalance = row["OutstandingBalance"].ToString() == "" ? "0" : row["OutstandingBalance"].ToString();
                // Only the date part is kept here. `DateCreated` below is passed through in the
                // culture's default format instead.
                member.LastUpdated = row["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateUpdated"].ToString()).ToString("yyyy-MM-dd");
                member.MemId = row["MemId"].ToString();
                member.Naid = row["NAID"].ToString();
                member.ProfilePath = row["FilePath"].ToString();//this is file path
                member.DateCreated = row["DateCreated"].ToString();
                memberDisplay.Add(member);
            }
            return memberDisplay;
        }

        public List<DeclineReports> Report_Decline()
        {
            // Only applications with status 11 are listed. The inner joins drop any application
            // without loan details or a matching member.
            string query = "select tbl_Member_Model.Fname,  tbl_Member_Model.Lname, tbl_Member_Model.Mname , tbl_Member_Model.Suffix, tbl_Application_Model.NAID, tbl_Application_Model.Remarks, tbl_LoanDetails_Model.LoanAmount from tbl_Application_Model\n                        inner join \n                        tbl_LoanDetails_Model on tbl_Application_Model.NAID = tbl_LoanDetails_Model.NAID inner join\n                        tbl_Member_Model on tbl_Member_Model.MemId = tbl_LoanDetails_Model.MemId where tbl_Application_Model.Status =11";
            DataTable dt = db.SelectDb(query).Tables[0];
            List<DeclineReports> declineReports = new List<DeclineReports>();
            foreach (DataRow row in dt.Rows)
            {
                DeclineReports declineReport = new DeclineReports();
                // Borrower names are built as "Lname, Fname, Mname, Suffix", so an empty suffix
                // leaves a trailing ", ".
                declineReport.Borrower = row["Lname"].ToString() + ", " + row["Fname"].ToString() + ", " + row["Mname"].ToString() + ", " + row["Suffix"].ToString();
                declineReport.NAID = row["NAID"].ToString();
                declineReport.Remarks = row["Remarks"].ToString();
                declineReport.LoanAmount = row["LoanAmount"].ToString();
                declineReports.Add(declineReport);
            }
            return declineReports;
        }

        public List<NotificationVM> GetNotificationList()
        {
            List<NotificationVM> listNotification = new List<NotificationVM>();

            DataTable dt = db.SelectDb_SP("sp_NotificationList").Tables[0];

            foreach (DataRow row in dt.Rows)
            {
                string datecreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                NotificationVM notVM = new NotificationVM();
                notVM.Id = row["Id"].ToString();
                notVM.Actions = row["Actions"].ToString();
                notVM.DateCreated = datecreated;
                notVM.Module = row["Module"].ToString();
                notVM.UserId = row["UserId"].ToString();
                notVM.Reference = row["Reference"].ToString();
                notVM.Name = row["Name"].ToString();
                // Only the value "2" is labeled "Unread". Any other value, including an empty one,
                // shows as "Read".
                notVM.isRead = row["isRead"].ToString() == "2" ? "Unread" : "Read";

                listNotification.Add(notVM);
            }

            return listNotification;
        }

        /// <summary>
        /// Returns a list with exactly one `CollectionTotals`, which holds the area's rounded
        /// totals and one `CollectionVM` per summary row for that area.
        /// </summary>
        public List<CollectionTotals> GetCollectionDetailList(string areaid)
        {
            string pastDue = "0";
            // Each getAreaLoanSummary_3() call in this method fetches the whole summary again.
            List<CollectionVM> detailsL = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).ToList();
            List<CollectionTotals> groupedDetails = new List<CollectionTotals>();


            // `double.Parse` throws on an empty or non-numeric amount in any matched row, and so
            // does each sum below.
            var totalCollectible = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).Select(a => double.Parse(a.DailyCollectibles)).Sum();

            var totalsavings = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).Select(a => double.Parse(a.TotalSavingsAmount)).Sum();

            var totalbalances = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).Select(a => double.Parse(a.AmountDue)).Sum();

            var total_advance = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).Select(a => double.Parse(a.ApprovedAdvancePayment)).Sum();

            var total_lapses = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).Select(a => double.Parse(a.LapsePayment)).Sum();

            var total_collectedamount = getAreaLoanSummary_3().Where(a => a.AreaID == areaid).Select(a => double.Parse(a.CollectedAmount)).Sum();



            CollectionTotals details = new CollectionTotals();
            // Each total is rounded up to a whole number, so 1520.25 becomes 1521. With no rows,
            // every total is 0.
            details.TotalCollectible = Math.Ceiling(totalCollectible);
            details.Total_Balance = Math.Ceiling(totalbalances);
            details.Total_savings = Math.Ceiling(totalsavings);
            details.Total_advance = Math.Ceiling(total_advance);
            details.Total_lapses = Math.Ceiling(total_lapses);
            details.Total_collectedAmount = Math.Ceiling(total_collectedamount);


            List<CollectionVM> col = new List<CollectionVM>();
            // The collection date comes from the first row only and is cut to midnight. It then
            // decides `Payment_Method` for every row in the area.
            DateTime dateCollected = detailsL.Count == 0 ? DateTime.MinValue : Convert.ToDateTime(Convert.ToDateTime(detailsL[0].DateCollected).ToString("yyyy-MM-dd"));
            string Payment_Status = "";
            // Today is truncated to midnight the same way, so a collection made earlier today
            // still counts as on time (dateCollected == now gives "Paid").
            DateTime now = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd"));
            // When the area has no rows, the status stays "" and `Collection` is an empty list,
            // while the totals are still returned.
            if (detailsL.Count != 0)
            {
                if(dateCollected < now)
                {
                    Payment_Status = "No Payment";
                }
                else if (dateCollected >= now)
                {
                    Payment_Status = "Paid";
                }
                
                for (int i = 0; i < detailsL.Count; i++)
                {
                    CollectionVM collection = new CollectionVM();
                    collection.Borrower = detailsL[i].Borrower;
                    collection.Cno = detailsL[i].Cno;
                    // The co-borrower name is joined with single spaces and no trimming, so
                    // missing parts leave extra spaces.
                    collection.Co_Borrower = detailsL[i].Co_Fname + " " + detailsL[i].Co_Mname + " " + detailsL[i].Co_Lname;
                    collection.Co_Cno = detailsL[i].Co_Cno;
                    collection.LoanPrincipal = detailsL[i].LoanPrincipal;
                    collection.ReleasingDate = detailsL[i].ReleasingDate;
                    collection.DueDate = detailsL[i].DueDate;
                    collection.TypeOfCollection = detailsL[i].TypeOfCollection;
                    collection.TotalSavingsAmount = detailsL[i].TotalSavingsAmount;
                    collection.DailyCollectibles = detailsL[i].DailyCollectibles;
                    collection.LapsePayment = detailsL[i].LapsePayment;
                    collection.AdvancePayment = detailsL[i].AdvancePayment;
                    collection.Payment_Status = detailsL[i].Payment_Status;
                    collection.Collection_Status = detailsL[i].Collection_Status;
                    collection.MemId = detailsL[i].MemId;
                    collection.FilePath = detailsL[i].FilePath;
                    collection.NAID = detailsL[i].NAID;
                    collection.AmountDue = detailsL[i].AmountDue;
                    // A row with no date of full payment shows "Ongoing Collection".
                    collection.DateOfFullPayment = detailsL[i].DateOfFullPayment == null ? "Ongoing Collection" : detailsL[i].DateOfFullPayment;
                    collection.CollectedAmount = detailsL[i].CollectedAmount;
                    collection.AreaID = detailsL[i].AreaID;
                    collection.AreaName = detailsL[i].AreaName;
                    collection.Area_RefNo = detailsL[i].Area_RefNo;
                    collection.Collection_RefNo = detailsL[i].Collection_RefNo;
                    collection.FOID = detailsL[i].FOID;
                    collection.FieldOfficer = detailsL[i].FieldOfficer;
                    // `Payment_Method` gets the area-wide "Paid" or "No Payment" worked out above.
                    // `Payment_Status` keeps the row's own value from the summary.
                    collection.Payment_Method = Payment_Status;
                    collection.ApprovedAdvancePayment = detailsL[i].ApprovedAdvancePayment;
                    collection.DateCreated = detailsL[i].DateCreated;
                    DateTime dueDate;
                    // pastDue is declared outside the loop and is not reset for each row.
                    // If a row's DueDate fails to parse as a date, that row keeps the previous
                    // row's PastDue value, or "0" for the first row.
                    if (DateTime.TryParse(detailsL[i].DueDate.ToString(), out dueDate))
                    {
                        // A due date before today makes the row's whole `AmountDue` past due, so
                        // "1500" stays "1500". A due date of today or later gives "0.00".
                        if (dueDate < now)
                        {
                            pastDue = detailsL[i].AmountDue;
                        }
                        else
                        {
                            pastDue = "0.00";
                        }
                        
                    }
                    collection.PastDue = pastDue;
                    col.Add(collection);
                }
            }
            // The single totals object carries the row list, and callers get it as the only
            // element of the returned list.
            details.Collection = col;
            groupedDetails.Add(details);
            return groupedDetails;


        }


    }
}
