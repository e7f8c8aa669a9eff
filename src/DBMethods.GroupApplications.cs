/*
 * Builds loan-application read models from the database. GetGroupApplicationList runs a stored
 * procedure for group applications and turns each row into a GroupApplicationVM, rewriting its
 * dates as text. It then runs one query per group to attach that group's 'LT-02' loan details.
 * GetNewApplicationList runs a second stored procedure, calls both GetGroupApplicationList and
 * GetApplicationList in full for each row, and keeps only the entries with the same NAID. Group
 * matches take precedence over individual ones, and only the first loan detail of each matched
 * group is copied. The two methods share no state besides the db helper they both call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Numerics;
using static ObsaVel.Controllers.MemberController;
using static ObsaVel.Controllers.GroupController;
using static ObsaVel.Controllers.ApplicationController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Returns one GroupApplicationVM per row of the procedure's first result table, in the
        /// order the procedure returns them. Every returned application carries at least one
        /// Loandetails entry, which GetNewApplicationList relies on when it reads Loandetails[0].
        /// </summary>
        public List<GroupApplicationVM> GetGroupApplicationList()
        {
            List<GroupApplicationVM> arrlist = new List<GroupApplicationVM>();
            // Only Tables[0] is read; any further result sets the procedure returns are ignored.
            var dt = db.SelectDb_SP("GetGroupApplicationList").Tables[0];
            // These hold the reformatted date strings for the current row. Each one is reassigned
            // on every pass, so no value carries over from one row to the next.
            string cictdt;
            string releaseddt;
            string decinedt;
            string appapproaldt1;
            string appapproaldt2;
            string appNotedDate;
            string submittedDT;
            foreach (DataRow drr in dt.Rows)
            {
              
                // A NULL column yields DBNull, whose ToString is empty, so a missing date stays
                // "". Any other value is parsed by Convert.ToDateTime under the current culture
                // and rewritten as yyyy-MM-dd HH:mm:ss on a 24-hour clock, so a time of 2:07:09 PM
                // ends in 14:07:09. A value that cannot be parsed throws FormatException and
                // aborts the whole call.
                string dtcreatedfinal = drr["DateCreated"].ToString() == "" ? "" :Convert.ToDateTime(drr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                string DateApproval = drr["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(drr["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                cictdt = drr["CI_ApprovalDate"].ToString() == "" ? "" : Convert.ToDateTime(drr["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                releaseddt = drr["ReleasingDate"].ToString() == "" ? "" : Convert.ToDateTime(drr["ReleasingDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                decinedt = drr["DeclineDate"].ToString() == "" ? "" : Convert.ToDateTime(drr["DeclineDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                appapproaldt1 = drr["App_ApprovalDate_1"].ToString() == "" ? "" : Convert.ToDateTime(drr["App_ApprovalDate_1"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                appapproaldt2 = drr["App_ApprovalDate_2"].ToString() == "" ? "" : Convert.ToDateTime(drr["App_ApprovalDate_2"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                appNotedDate = drr["App_NotedDate"].ToString() == "" ? "" : Convert.ToDateTime(drr["App_NotedDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                submittedDT= drr["DateSubmitted"].ToString() == "" ? "" : Convert.ToDateTime(drr["DateSubmitted"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                // Text columns go through ToString, so NULLs become empty strings here as well.
                GroupApplicationVM arr = new GroupApplicationVM();
                arr.GroupName = drr["GroupName"].ToString();
                arr.MemId = drr["MemId"].ToString();
                arr.DateCreated = dtcreatedfinal;
                arr.DateApproval = DateApproval;
                arr.Remarks = drr["Remarks"].ToString();
                arr.NAID = drr["NAID"].ToString();
                arr.Status = drr["Status"].ToString();
                arr.GroupId = drr["GroupId"].ToString();
                arr.Borrower = drr["Borrower"].ToString();
                arr.Cno = drr["Borrower_Cno"].ToString();
                arr.coBorrower = drr["Co_Borrower"].ToString();
                arr.Co_Cno = drr["Co_Borrower_Cno"].ToString();
                arr.StatusId = drr["StatusId"].ToString();
                arr.CI_ApprovalDate = cictdt;
                arr.CI_ApprovedBy = drr["CI_ApprovedBy"].ToString();
                arr.ReleasingDate = releaseddt;
                arr.DeclineDate = decinedt;
                arr.DeclinedBy = drr["DeclinedBy"].ToString();
                arr.App_ApprovedBy_1 = drr["App_ApprovedBy_1"].ToString();
                arr.App_ApprovalDate_1 = appapproaldt1;
                arr.App_ApprovedBy_2 = drr["App_ApprovedBy_2"].ToString();
                arr.App_ApprovalDate_2 = appapproaldt2;
                arr.App_Note = drr["App_Note"].ToString();
                arr.App_Notedby = drr["App_Notedby"].ToString();
                arr.App_NotedDate = appNotedDate;
                arr.CreatedBy = drr["CreatedBy"].ToString();
                arr.SubmittedBy= drr["SubmittedBy"].ToString();
                arr.DateSubmitted = submittedDT;


                // The WHERE test on tbl_LoanType_Model.LoanTypeID drops rows where that left join
                // found nothing, so only 'LT-02' details are returned. Each detail row joins its
                // own terms of payment.
                string sqlcmddetails = @"SELECT        tbl_LoanDetails_Model.Id, tbl_LoanDetails_Model.LoanAmount,  tbl_LoanDetails_Model.Purpose, tbl_LoanDetails_Model.MemId, tbl_LoanDetails_Model.DateCreated, 
                         tbl_LoanDetails_Model.DateUpdated, tbl_LoanDetails_Model.GroupId, tbl_LoanType_Model.LoanTypeName, tbl_TermsOfPayment_Model.NameOfTerms as TermsOfPayment,
                         tbl_TermsOfPayment_Model.[Days], tbl_TermsOfPayment_Model.InterestRate ,tbl_TermsOfPayment_Model.InterestType,tbl_LoanDetails_Model.LDID,
                              tbl_LoanDetails_Model.ModeOfRelease,
                        tbl_LoanDetails_Model.ModeOfReleaseReference,
                        tbl_LoanDetails_Model.Courerier,
                        tbl_LoanDetails_Model.CourierCNo,
                        tbl_LoanDetails_Model.CourerierName,
                        tbl_LoanDetails_Model.Denomination,tbl_LoanDetails_Model.ApprovedLoanAmount,
						tbl_LoanDetails_Model.ApprovedTermsOfPayment,
						tbl_TermsOfPayment_Model.Days

                        FROM            tbl_LoanDetails_Model left JOIN
                                                 tbl_LoanType_Model ON tbl_LoanDetails_Model.LoanTypeID = tbl_LoanType_Model.LoanTypeID left join
                                                 tbl_TermsOfPayment_Model on tbl_LoanDetails_Model.TermsOfPayment = tbl_TermsOfPayment_Model.TopId
                        WHERE        (tbl_LoanType_Model.LoanTypeID = 'LT-02') 
                        AND (tbl_LoanDetails_Model.GroupId = '" + drr["GroupId"].ToString().Replace("'", "''") +"') ";


                // This runs once for each group row, so a procedure result of N groups costs N+1
                // round trips. The Replace above doubles single quotes, so a GroupId written A'B
                // is sent as 'A''B' and compared as A'B.
                var dtdetails = db.SelectDb(sqlcmddetails).Tables[0];
                List<GroupApplicationVM2> loandetails = new List<GroupApplicationVM2>();
                   
                    // These locals are declared anew for each group row and start empty. The
                    // detail loop overwrites them for every detail. When there are no details, the
                    // placeholder below copies them while they still hold "".
                    string paytxt="";
                    string Termsnew ="";
                    string mor="";
                    string cour = "";
                    string coucno = "";
                    string coucname = "";
                    string morr = "";
                    string dnom = "";
                    // areaname is never read from the query, so AreaName is "" on every detail and
                    // on every placeholder.
                    string areaname="";
                    string apploanamount = "";
                    string approterms = "";
                    string days="";
                    string ldid = "";
                    string interestType = "";
                    string interestRate = "";
                    // A group with matching 'LT-02' details gets one GroupApplicationVM2 per
                    // detail row. A group with none gets exactly one placeholder, so Loandetails
                    // is never empty.
                    if (dtdetails.Rows.Count != 0) { 
                    foreach (DataRow dr in dtdetails.Rows)
                    {
                       
                        GroupApplicationVM2 arr2 = new GroupApplicationVM2();
                        paytxt = dr["InterestType"].ToString();
                            
                            // Terms joins the payment-term name and the day count, so a term named
                            // Weekly with Days 28 becomes "Weekly 28 Days". If the terms join
                            // found nothing, both parts are empty and only the spaces and the word
                            // Days remain.
                            Termsnew = dr["TermsOfPayment"].ToString() + " " + dr["Days"].ToString()+" Days";
                        ldid = dr["LDID"].ToString();
                        // ApprovedLoanAmount and ApprovedTermsOfPayment are passed through as raw
                        // text, unlike Terms and InterestRate.
                        apploanamount = dr["ApprovedLoanAmount"].ToString();
                        approterms = dr["ApprovedTermsOfPayment"].ToString();
                        days = dr["Days"].ToString();
                        mor = dr["ModeOfRelease"].ToString();
                            cour = dr["Courerier"].ToString();
                            coucno = dr["CourierCNo"].ToString();
                            coucname = dr["CourerierName"].ToString();
                            morr = dr["ModeOfReleaseReference"].ToString();
                            dnom = dr["Denomination"].ToString();
                       
                        interestType = paytxt;
                        // The rate is stored as text with a unit appended, so a rate of 3 becomes
                        // "3 Percentage"; any caller that needs a number must strip the suffix
                        // first.
                        interestRate = dr["InterestRate"].ToString()+" Percentage";
                        arr2.LoanAmount = dr["LoanAmount"].ToString();
                       
                        // The WHERE clause filters on GroupId, so this always equals the outer
                        // row's GroupId.
                        arr2.GroupId = dr["GroupId"].ToString();
                        arr2.LoanType = dr["LoanTypeName"].ToString();
                        arr2.Terms = Termsnew;
                        arr2.LDID = ldid;
                            arr2.ModeOfRelease =mor;
                            arr2.Courerier = cour;
                            arr2.CourierCNo = coucno;
                            arr2.CourerierName = coucname;
                            arr2.ModeOfReleaseReference = morr;
                            arr2.Denomination = dnom;
                            arr2.InterestRate = interestRate;
                            arr2.AreaName = areaname;
                            arr2.ApprovedLoanAmount = apploanamount;
                            arr2.ApprovedTermsOfPayment = approterms;
                            arr2.Days = days;
                            loandetails.Add(arr2);
                        }
                        
                    }
                        else
                    {
                            // The placeholder marks a group with no 'LT-02' details. LoanAmount
                            // and LoanType are "0", GroupId is empty, and every other field takes
                            // the empty initial value of the locals above.
                            GroupApplicationVM2 arr2 = new GroupApplicationVM2();
                            arr2.LoanAmount = "0";
                            arr2.LoanType = "0";
                            arr2.GroupId = "";
                            arr2.Terms = Termsnew;
                            arr2.LDID = ldid;
                            arr2.InterestRate = interestType;
                            arr2.ModeOfRelease = mor;
                            arr2.Courerier = cour;
                            arr2.CourierCNo = coucno;
                            arr2.CourerierName = coucname;
                            arr2.ModeOfReleaseReference = morr;
                            arr2.Denomination = dnom;
                            arr2.AreaName = areaname;
                        arr2.ApprovedLoanAmount = apploanamount;
                        arr2.ApprovedTermsOfPayment = approterms;
                        arr2.Days =days;
                        loandetails.Add(arr2);

                    }
                // Loandetails is attached after both branches, so it is set on every returned
                // application.
                arr.Loandetails = loandetails;
                 
                arrlist.Add(arr);
            }
            // An empty procedure result returns an empty list and runs no detail queries.
            return arrlist;
        }

        /// <summary>
        /// Returns one NewApplicationVM per row of sp_newapplication, each with its matching group
        /// loans or, when there are none, its matching individual loans.
        /// </summary>
        public List<NewApplicationVM> GetNewApplicationList()
        {
            List<NewApplicationVM> arrlist = new List<NewApplicationVM>();
            var dt = db.SelectDb_SP("sp_newapplication").Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
               
               
                // Same rule as in GetGroupApplicationList: an empty or NULL value stays "", any
                // other value is reformatted to yyyy-MM-dd HH:mm:ss, and an unparseable value
                // throws.
                string DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                string DateApproval = dr["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                NewApplicationVM arr = new NewApplicationVM();
                arr.MemId = dr["MemId"].ToString();
                arr.DateCreated = DateCreated;
                arr.DateApproval = DateApproval;
                arr.Remarks = dr["Remarks"].ToString();
                arr.NAID = dr["NAID"].ToString();
                arr.Status = dr["Status"].ToString();
                arr.StatusId = dr["StatusId"].ToString();
                arr.Borrower = dr["Borrower"].ToString();
                arr.RefNo = dr["RefNo"].ToString();
                // AreaName comes from the procedure's Area column.
                arr.AreaName = dr["Area"].ToString();
                // Both full lists are rebuilt for every new-application row and only then filtered
                // by NAID. With R rows and G groups, that means R group-procedure calls and R×G
                // detail queries on the group side alone, plus whatever GetApplicationList issues
                // each time. NAIDs are compared as strings, so only exact matches count.
                var templgroup = GetGroupApplicationList().Where(a => a.NAID == dr["NAID"].ToString()).ToList();
                var templindiv = GetApplicationList().Where(a => a.NAID == dr["NAID"].ToString()).ToList();
                List<GroupApplicationVM2> grouploan = new List<GroupApplicationVM2>();
                List<ApplicationVM2> individualloan = new List<ApplicationVM2>();
                // The group branch is tried first. If any group application shares the NAID,
                // individual applications with that NAID are not copied, even when they exist. If
                // neither list matches, GroupLoan and IndividualLoan both stay empty.
                if (templgroup.Count != 0)
                {
                    for(int i=0; i< templgroup.Count;i++)
                    {

                        GroupApplicationVM2 arr2 = new GroupApplicationVM2();
                        // Only Loandetails[0] is used, so for a group with several 'LT-02' details
                        // the rest are not carried over. The index is always valid because
                        // GetGroupApplicationList adds at least one entry. For a group with no
                        // details, this copies the placeholder, so LoanAmount and LoanType arrive
                        // as "0".
                        arr2.LoanAmount = templgroup[i].Loandetails[0].LoanAmount;
                        arr2.Terms = templgroup[i].Loandetails[0].Terms;
                        arr2.LoanType = templgroup[i].Loandetails[0].LoanType;
                        arr2.InterestRate = templgroup[i].Loandetails[0].InterestRate;
                        // GroupId is taken from the application rather than the detail, so it is
                        // filled even when the detail is the placeholder with an empty GroupId.
                        arr2.GroupId = templgroup[i].GroupId;
                        arr2.LDID = templgroup[i].Loandetails[0].LDID;
                        // The approval, decline, note, submission and remark fields are read from
                        // the application, which is where GetGroupApplicationList sets them.
                        arr2.CI_ApprovedBy = templgroup[i].CI_ApprovedBy;
                        arr2.CI_ApprovalDate = templgroup[i].CI_ApprovalDate;
                        arr2.ReleasingDate = templgroup[i].ReleasingDate;
                        arr2.DeclineDate = templgroup[i].DeclineDate;
                        arr2.App_ApprovedBy_1 = templgroup[i].App_ApprovedBy_1;
                        arr2.App_ApprovalDate_1 = templgroup[i].App_ApprovalDate_1;
                        arr2.App_ApprovedBy_2 = templgroup[i].App_ApprovedBy_2;
                        arr2.App_ApprovalDate_2 = templgroup[i].App_ApprovalDate_2;
                        arr2.App_Note = templgroup[i].App_Note;
                        arr2.App_Notedby = templgroup[i].App_Notedby;
                        arr2.App_NotedDate = templgroup[i].App_NotedDate;
                        arr2.CreatedBy = templgroup[i].CreatedBy;
                        arr2.SubmittedBy = templgroup[i].SubmittedBy;
                        arr2.DateSubmitted = templgroup[i].DateSubmitted;
                        arr2.ReleasedBy = templgroup[i].Loandetails[0].ReleasedBy;

                        arr2.ModeOfRelease = templgroup[i].Loandetails[0].ModeOfRelease;
                        arr2.ModeOfReleaseReference = templgroup[i].Loandetails[0].ModeOfReleaseReference;
                        arr2.Courerier = templgroup[i].Loandetails[0].Courerier;
                        arr2.CourierCNo = templgroup[i].Loandetails[0].CourierCNo;
                        arr2.CourerierName = templgroup[i].Loandetails[0].CourerierName;
                        arr2.Denomination = templgroup[i].Loandetails[0].Denomination;
                        // This is the empty string that GetGroupApplicationList stores on every
                        // detail, not the Area column read into arr.AreaName above.
                        arr2.AreaName = templgroup[i].Loandetails[0].AreaName;
                        arr2.Remarks = templgroup[i].Remarks;
                        arr2.ApprovedLoanAmount = templgroup[i].Loandetails[0].ApprovedLoanAmount;
                        arr2.ApprovedTermsOfPayment = templgroup[i].Loandetails[0].ApprovedTermsOfPayment;
                        arr2.Days = templgroup[i].Loandetails[0].Days;
                        grouploan.Add(arr2);
                    }
                }
                else if (templindiv.Count != 0)
                {
                    // Each matching individual application becomes one ApplicationVM2. Fields are
                    // copied one to one, with TermsOfPayment stored as Terms and Interest stored
                    // as InterestRate.
                    for( int i=0; i<templindiv.Count;i++)
                    {
                        ApplicationVM2 arr2 = new ApplicationVM2();
                        arr2.LoanAmount = templindiv[i].LoanAmount;
                        arr2.Terms = templindiv[i].TermsOfPayment;
                        arr2.InterestRate = templindiv[i].Interest;
                        arr2.LoanType = templindiv[i].LoanType;
                        arr2.LoanTypeID = templindiv[i].LoanTypeID;
                        arr2.LDID = templindiv[i].LDID;
                        arr2.CI_ApprovedBy = templindiv[i].CI_ApprovedBy;
                        arr2.CI_ApprovalDate = templindiv[i].CI_ApprovalDate;
                        arr2.ReleasingDate = templindiv[i].ReleasingDate;
                        arr2.DeclineDate = templindiv[i].DeclineDate;
                        arr2.DeclinedBy = templindiv[i].DeclinedBy;
                        arr2.App_ApprovedBy_1 = templindiv[i].App_ApprovedBy_1;
                        arr2.App_ApprovalDate_1 = templindiv[i].App_ApprovalDate_1;
                        arr2.App_ApprovedBy_2 = templindiv[i].App_ApprovedBy_2;
                        arr2.App_ApprovalDate_2 = templindiv[i].App_ApprovalDate_2;
                        arr2.App_Note = templindiv[i].App_Note;
                        arr2.App_Notedby = templindiv[i].App_Notedby;
                        arr2.App_NotedDate = templindiv[i].App_NotedDate;
                        arr2.CreatedBy = templindiv[i].CreatedBy;
                        arr2.SubmittedBy = templindiv[i].SubmittedBy;
                        arr2.DateSubmitted = templindiv[i].DateSubmitted;
                        arr2.ReleasedBy = templindiv[i].ReleasedBy;
                        arr2.ModeOfRelease = templindiv[i].ModeOfRelease;
                        arr2.ModeOfReleaseReference = templindiv[i].ModeOfReleaseReference;
                        arr2.Courerier = templindiv[i].Courerier;
                        arr2.CourierCNo = templindiv[i].CourierCNo;
                        arr2.CourerierName = templindiv[i].CourerierName;
                        arr2.Denomination = templindiv[i].Denomination;
                        arr2.AreaName = templindiv[i].AreaName;
                        arr2.Remarks = templindiv[i].Remarks;
                        arr2.ApprovedLoanAmount = templindiv[i].ApprovedLoanAmount;
                        arr2.ApprovedTermsOfPayment = templindiv[i].ApprovedTermsOfPayment;
                        arr2.Days = templindiv[i].Days;
                        individualloan.Add(arr2);
                    }
                }
                // Both lists are always assigned, so callers get empty lists rather than null when
                // nothing matched.
                arr.GroupLoan = grouploan;
                arr.IndividualLoan = individualloan;
                // The borrower's contact number and the co-borrower fields come from the procedure
                // row itself, not from the matched loans.
                arr.BorrowerCno = dr["BorrowerCno"].ToString();
                arr.CoBorrower = dr["CoBorrower"].ToString();
                arr.Co_Cno = dr["Co_Cno"].ToString();

                arrlist.Add(arr);
            }
            // The list follows the procedure's row order, and an empty result gives an empty list.
            return arrlist;
        }
    }
}
