/*
 * Calls stored procedures through db.SelectDb_SP and turns each row of the first result table into
 * a view model from ApplicationController or FieldAreaController, with every column read as a
 * string. Date columns are rewritten as "yyyy-MM-dd HH:mm:ss", and empty or null dates stay empty
 * strings. Pipe-delimited city and expense columns are either rejoined with commas or split into
 * child items. GetAreaList makes one extra stored-procedure call for each area row to gather that
 * area's cities and field officer. The methods do not depend on each other and can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using ObsaVel.Controllers;


namespace ObsaVel.Manager
{
    public partial class DBMethods 
    {

        public List<ApplicationController.ApplicationVM> GetApplicationListFilter(string naid)
        {

            List<ApplicationController.ApplicationVM> arr = new List<ApplicationController.ApplicationVM>();

            IDataParameter[] parameters = new IDataParameter[1];
			parameters[0] = new SqlParameter("@ApplicationId", naid);

            // Only the first result set is read, and any further tables the procedure returns are
            // ignored.
            DataTable dt = db.SelectDb_SP("sp_MemberApplicationList", parameters).Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                // A null column becomes DBNull, whose ToString is "", so it stays "". Any other
                // value is parsed with Convert.ToDateTime under the current culture and rewritten
                // in 24-hour form, so 2:07:09 PM comes out as 14:07:09. A non-empty value that
                // cannot be parsed throws a FormatException.
                String DateCreated = (dr["DateCreated"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String DateApproval = (dr["DateApproval"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String CI_ApprovalDate = (dr["CI_ApprovalDate"].ToString() == "") ? "" : Convert.ToDateTime(dr["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String ReleasingDate = (dr["ReleasingDate"].ToString() == "") ? "" : Convert.ToDateTime(dr["ReleasingDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String DeclineDate = (dr["DeclineDate"].ToString() == "") ? "" : Convert.ToDateTime(dr["DeclineDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String App_ApprovalDate_1 = (dr["App_ApprovalDate_1"].ToString() == "") ? "" : Convert.ToDateTime(dr["App_ApprovalDate_1"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String App_ApprovalDate_2 = (dr["App_ApprovalDate_2"].ToString() == "") ? "" : Convert.ToDateTime(dr["App_ApprovalDate_2"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String App_NotedDate = (dr["App_NotedDate"].ToString() == "") ? "" : Convert.ToDateTime(dr["App_NotedDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String DateSubmitted = (dr["DateSubmitted"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateSubmitted"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                ApplicationController.ApplicationVM obj = new ApplicationController.ApplicationVM();
                obj.MemId = dr["MemId"].ToString();
                obj.DateCreated = DateCreated;
                obj.DateApproval = DateApproval;
                obj.Remarks = dr["Remarks"].ToString();
                obj.NAID = dr["NAID"].ToString();
                obj.Status = dr["Status"].ToString();
                obj.StatusId = dr["StatusId"].ToString();
                obj.Borrower = dr["Borrower"].ToString();
                obj.RefNo = dr["RefNo"].ToString();
                obj.AreaName = dr["Area"].ToString();
                obj.BorrowerCno = dr["BorrowerCno"].ToString();
                obj.CoBorrower = dr["CoBorrower"].ToString();
                obj.Co_Cno = dr["Co_Cno"].ToString();
                obj.CI_ApprovalDate = CI_ApprovalDate;
                obj.CI_ApprovedBy = dr["CI_ApprovedBy"].ToString();
                obj.ReleasingDate = ReleasingDate;
                obj.DeclineDate = DeclineDate;
                obj.DeclinedBy = dr["DeclinedBy"].ToString();
                obj.App_ApprovedBy_1 = dr["App_ApprovedBy_1"].ToString();
                obj.App_ApprovalDate_1 = App_ApprovalDate_1;
                obj.App_ApprovedBy_2 = dr["App_ApprovedBy_2"].ToString();
                obj.App_ApprovalDate_2 = App_ApprovalDate_2;
                obj.App_Note = dr["App_Note"].ToString();
                obj.App_Notedby = dr["App_Notedby"].ToString();
                obj.App_NotedDate = App_NotedDate;
                obj.CreatedBy = dr["CreatedBy"].ToString();
                obj.SubmittedBy = dr["SubmittedBy"].ToString();
                obj.DateSubmitted = DateSubmitted;
                obj.ReleasedBy = dr["ReleasedBy"].ToString();

                obj.LDID = dr["LDID"].ToString();
                obj.LoanAmount = dr["LoanAmount"].ToString();
                obj.LoanType = dr["LoanTypeName"].ToString();
                obj.LoanTypeID = dr["LoanTypeID"].ToString();
                // The raw rate gets a text suffix, so a rate of 5 becomes "5 Percentage". An empty
                // rate still yields " Percentage".
                obj.Interest = dr["InterestRate"].ToString() + " Percentage";
                // Joins the terms and the Days column into one display string: terms 3 and days 30
                // give "3 30 Days". Days is also copied on its own further down.
                obj.TermsOfPayment = dr["TermsOfPayment"].ToString() + " " + dr["Days"].ToString() + " Days";
                obj.ModeOfRelease = dr["ModeOfRelease"].ToString();
                obj.NameOfTerms = dr["NameOfTerms"].ToString();
                obj.ModeOfReleaseReference = dr["ModeOfReleaseReference"].ToString();
                obj.Courerier = dr["Courerier"].ToString();
                obj.CourierCNo = dr["CourierCNo"].ToString();
                obj.CourerierName = dr["CourerierName"].ToString();
                obj.Denomination = dr["Denomination"].ToString();

                obj.ApprovedLoanAmount = dr["ApprovedLoanAmount"].ToString();
                obj.ApprovedTermsOfPayment = dr["ApprovedTermsOfPayment"].ToString();
                obj.Days = dr["Days"].ToString();

                arr.Add(obj);
            }

            return arr;
        }



        /// <summary>
        /// Reads the area list from sp_GetAreaList, then for each area calls
        /// sp_GetAreaFilterbyAreaList with the area name. This merges that area's city rows into
        /// one AreaVM, so n areas cost n + 1 procedure calls.
        /// </summary>
        public List<FieldAreaController.AreaVM> GetAreaList()
        {
            DataTable dt = db.SelectDb_SP("sp_GetAreaList").Tables[0];

            List<FieldAreaController.AreaVM> arr = new List<FieldAreaController.AreaVM>();

            foreach (DataRow dr in dt.Rows)
            {
                // These accumulators are declared inside the loop, so each area starts empty and
                // no city or ID carries over from the previous area.
                string city = "";
                string name = "";
                string foid = "";
                string AreaID = "";
                char lastChar = ',';


                FieldAreaController.AreaVM obj = new FieldAreaController.AreaVM();
                obj.AreaName = dr["Area"].ToString();

                IDataParameter[] parameters2 = new IDataParameter[1];
                parameters2[0] = new SqlParameter("@Area", dr["Area"].ToString());

                DataTable dt2 = db.SelectDb_SP("sp_GetAreaFilterbyAreaList", parameters2).Tables[0];

                if (dt2.Rows.Count != 0)
                {
                    foreach (DataRow dr2 in dt2.Rows)
                    {
                        // With exactly one detail row, the values are copied as they are. With
                        // several rows, cities and AreaIDs are appended, each followed by a comma,
                        // while FOID and Fullname are overwritten, so the last row's officer wins.
                        // For example, rows with City A, B and AreaID 3, 7 build "A,B," and
                        // "3,7,".
                        if (dt2.Rows.Count == 1)
                        {
                            city = dr2["City"].ToString();
                            name = dr2["Fullname"].ToString();
                            foid = dr2["FOID"].ToString();
                            AreaID = dr2["AreaID"].ToString();

                        }
                        else
                        {
                            foid = dr2["FOID"].ToString();
                            city = city + dr2["City"].ToString() + ",";
                            name = dr2["Fullname"].ToString();
                            AreaID = AreaID + dr2["AreaID"].ToString() + ",";
                        }
                    }
                }

                obj.FOID = foid;
                // Removes one trailing comma, so "A,B," becomes "A,B". When the area had no detail
                // rows, city is "" and Location stays "". A single-row city that itself ends in a
                // comma also loses that comma.
                obj.Location = (city == "") ? "" : city.EndsWith(lastChar.ToString()) ? city.Substring(0, city.Length - 1) : city;
                obj.Fullname = name;
                obj.AreaID = (AreaID == "") ? "" : AreaID.EndsWith(lastChar.ToString()) ? AreaID.Substring(0, AreaID.Length - 1) : AreaID;
                // Status and StatusId come from the outer area row, not from the detail rows.
                obj.Status = dr["Status"].ToString();
                obj.StatusId = dr["StatusId"].ToString();
                arr.Add(obj);
            }

            return arr;
        }

        /// <summary>
        /// Maps every row of sp_fieldareas, which takes no parameters, to an AreaVM. It includes
        /// the officer's assembled name and the audit dates.
        /// </summary>
        public List<FieldAreaController.AreaVM> GetFieldAreas()
        {

            DataTable dt = db.SelectDb_SP("sp_fieldareas").Tables[0];

            List<FieldAreaController.AreaVM> arr = new List<FieldAreaController.AreaVM>();

            foreach (DataRow dr in dt.Rows)
            {
                String Fname = dr["Fname"].ToString();
                String Mname = dr["Mname"].ToString();
                String Lname = dr["Lname"].ToString();
                String suffix = dr["Suffix"].ToString();
                // The parts are always joined with single spaces, even when a part is empty. An
                // empty middle name leaves two adjacent spaces and an empty suffix leaves a
                // trailing space.
                String fullname = Fname + " " + Mname + " " + Lname + " " + suffix;


                String DateCreated = (dr["DateCreated"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String DateUpdated = (dr["DateUpdated"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String cities = dr["City"].ToString();
                // Turns the pipe-delimited City column into a comma-delimited one by swapping
                // characters in place, so "A|B|C" becomes "A,B,C". Other characters and the length
                // are unchanged.
                char charToReplace = '|';
                char replacementChar = ',';
                char[] charArray = cities.ToCharArray();
                for (int i = 0; i < charArray.Length; i++)
                {
                    if (charArray[i] == charToReplace)
                    {
                        charArray[i] = replacementChar;
                    }
                }
                string delimitedString = new string(charArray);
                FieldAreaController.AreaVM obj = new FieldAreaController.AreaVM();

                obj.AreaName = dr["AreaName"].ToString();
                obj.FOID = dr["FOID"].ToString();
                obj.Location = delimitedString;
                obj.Fullname = fullname;
                obj.AreaID = dr["AreaID"].ToString();
                obj.Status = dr["AreaStatus"].ToString();
                obj.StatusId = dr["AreaStatusId"].ToString();
                obj.DateCreated = DateCreated;
                obj.DateUpdated = DateUpdated;

                arr.Add(obj);
            }

            return arr;
        }


        public List<FieldAreaController.Fieldexpenses> GetFieldExpenses(String AreaRefNo, string FOID)
        {

            IDataParameter[] parameters = new IDataParameter[2];
            parameters[0] = new SqlParameter("@AreaRefNo", AreaRefNo);
            parameters[1] = new SqlParameter("@FOID", FOID);

            DataTable dt = db.SelectDb_SP("sp_fieldexpenses", parameters).Tables[0];

            List<FieldAreaController.Fieldexpenses> arr = new List<FieldAreaController.Fieldexpenses>();

            foreach (DataRow dr in dt.Rows)
            {
                String expenses = dr["FieldExpenses"].ToString();

                // The column holds pipe-separated entries of the form "description,amount".
                // "Fuel,200|Meals,150" therefore yields two items from one row, each tagged with
                // the row's AreaId.
                string[] split_array = expenses.Split('|');

                foreach (string item in split_array)
                {
                    // Only the first two comma-separated parts are used, and any further commas in
                    // an entry are dropped.
                    string[] split_item = item.Split(',');

                    FieldAreaController.Fieldexpenses obj = new FieldAreaController.Fieldexpenses();
                    obj.ExpensesDescription = split_item[0];
                    // An entry with no comma gets an empty amount. An empty column still yields
                    // one item with an empty description, because splitting "" returns a single
                    // empty string.
                    obj.FieldExpenses = split_item.Length > 1 ? split_item[1] : "";
                    obj.AreaId = dr["AreaId"].ToString();
                    arr.Add(obj);
                }


            }

            return arr;
        }


        public List<FieldAreaController.AreaVM2> GetAreaViewing(String AreaID)
        {

            IDataParameter[] parameters = new IDataParameter[1];
            parameters[0] = new SqlParameter("@AreaID", AreaID);

            DataTable dt = db.SelectDb_SP("sp_fieldareas_getdetails", parameters).Tables[0];

            List<FieldAreaController.AreaVM2> arr = new List<FieldAreaController.AreaVM2>();

            foreach (DataRow dr in dt.Rows)
            {
                String Fname = dr["Fname"].ToString();
                String Mname = dr["Mname"].ToString();
                String Lname = dr["Lname"].ToString();
                String suffix = dr["Suffix"].ToString();
                String fullname = Fname + " " + Mname + " " + Lname + " " + suffix;

                String cities = dr["City"].ToString();
                // Each pipe-separated city becomes its own LocVM. An empty City column gives one
                // LocVM whose Location is "", not an empty list.
                string[] split_array = cities.Split('|');

                FieldAreaController.AreaVM2 obj = new FieldAreaController.AreaVM2();
                obj.AreaName = dr["AreaName"].ToString();
                obj.FOID = dr["FOID"].ToString();
                obj.Fullname = fullname;
                obj.AreaID = dr["AreaID"].ToString();
                obj.Status = dr["AreaStatus"].ToString();
                obj.StatusId = dr["AreaStatusId"].ToString();

                //Location

                List<FieldAreaController.LocVM> arrloc = new List<FieldAreaController.LocVM>();


                foreach (string item_c in split_array)
                {
                    FieldAreaController.LocVM objloc = new FieldAreaController.LocVM();
                    objloc.Location = item_c;
                    arrloc.Add(objloc);
                }

                obj.Location = arrloc;
                arr.Add(obj);
            }

            return arr;
        }


        /// <summary>
        /// Lists the rows from sp_fieldareas_unassigned as AreaVMs. Only Location, Status, StatusId
        /// and the two dates are set here, and the other properties keep whatever defaults AreaVM
        /// gives them.
        /// </summary>
        public List<FieldAreaController.AreaVM> GetUnAssignedLocationList()
        {
            List<FieldAreaController.AreaVM> arr = new List<FieldAreaController.AreaVM>();

            DataTable dt = db.SelectDb_SP("sp_fieldareas_unassigned").Tables[0];

            foreach (DataRow dr in dt.Rows)
            {

                // Dates are converted the same way as elsewhere in this class: empty stays empty,
                // and anything else is parsed and rewritten as "yyyy-MM-dd HH:mm:ss".
                String DateCreated = (dr["DateCreated"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                String DateUpdated = (dr["DateUpdated"].ToString() == "") ? "" : Convert.ToDateTime(dr["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                FieldAreaController.AreaVM obj = new FieldAreaController.AreaVM();

                // City is copied as it is, so any pipe delimiters remain, unlike in GetFieldAreas.
                obj.Location = dr["City"].ToString();
                obj.Status = dr["AreaStatus"].ToString();
                obj.StatusId = dr["AreaStatusId"].ToString();
                obj.DateCreated = DateCreated;
                obj.DateUpdated = DateUpdated;
                arr.Add(obj);
            }

            return arr;
        }
	}


}
