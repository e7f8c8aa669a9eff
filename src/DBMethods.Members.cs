/*
 * Builds member and collection data for display from the database through the shared db object.
 * GetMemberList runs the sp_Memberlist stored procedure, then runs seven follow-up queries for
 * each returned row (children, businesses, assets, properties, bank accounts, appliances and
 * uploaded files). It also calls GetApplicationListFilter for each row's loans before assembling
 * one MemberModelVM per row. MemApplicationList reads only names and ids of members with a
 * non-zero status, and GetMembershipFilterByFullname filters a freshly built GetMemberList in
 * memory. getCollectionValue groups the rows from getAreaLoanSummary_3 and totals their amounts
 * into string-valued MultipleStringss entries.
 */
using AuthSystem.Models;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;
using ObsaVel.Controllers;
using System.Linq.Expressions;
using Newtonsoft.Json;
using Microsoft.AspNetCore.Mvc;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Returns one MemberModelVM per row of sp_Memberlist, in the procedure's row order. If the
        /// procedure returns no rows, the result is an empty list and none of the per-row queries
        /// run. Every row triggers its own set of database round trips, so the cost grows with the
        /// member count.
        /// </summary>
        public List<MemberController.MemberModelVM> GetMemberList()
        {
            List<MemberController.MemberModelVM> li = new List<MemberController.MemberModelVM>();

            // Only the first result set of the procedure is read. Each row must carry every column
            // name indexed below, because the DataRow indexer throws ArgumentException for an
            // unknown column and that aborts the whole list.
            var dt = db.SelectDb_SP("sp_Memberlist").Tables[0];

            foreach (DataRow item in dt.Rows)
            {
                // A NULL column reads as DBNull, whose ToString is "", so the value stays empty.
                // Any other value is parsed by Convert.ToDateTime under the current culture and
                // rewritten in sortable 24-hour form; text that does not parse throws
                // FormatException.
                string DateCreated = item["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(item["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                // The comparison is exact and case-sensitive, so BO_Status is "1" only for the
                // text "true". Every other value, including NULL, becomes "0".
                string BO_Status = item["BO_Status"].ToString() == "true" ? "1" : "0";

                var x = new MemberController.MemberModelVM();

                x.Fullname = item["Fullname"].ToString();
                x.Fname = item["Fname"].ToString();
                x.Lname = item["Lname"].ToString();
                x.Mname = item["Mname"].ToString();
                x.Suffix = item["Suffix"].ToString();

                x.Age = item["Age"].ToString();
                x.Barangay = item["Barangay"].ToString();
                x.City = item["City"].ToString();
                x.Civil_Status = item["Civil_Status"].ToString();
                x.Cno = item["Cno"].ToString();
                x.House_Stats = item["House_Stats"].ToString();
                x.Country = item["Country"].ToString();
                x.DOB = item["DOB"].ToString();
                x.EmailAddress = item["EmailAddress"].ToString();
                x.Gender = item["Gender"].ToString();
                x.HouseNo = item["HouseNo"].ToString();
                x.HouseStatusId = item["HouseStatusId"].ToString();
                x.ApplicationStatus = item["ApplicationStatus"].ToString();
                x.Co_HouseStatusId = item["Co_HouseStatusId"].ToString();
                x.POB = item["POB"].ToString();
                x.Province = item["Province"].ToString();
                x.MemId = item["MemId"].ToString();
                x.Status = item["MemberStatus"].ToString();
                x.DateCreated = DateCreated;
                x.YearsStay = item["YearsStay"].ToString();
                x.ZipCode = item["ZipCode"].ToString();
                x.ElectricBill = item["ElectricBill"].ToString();
                x.WaterBill = item["WaterBill"].ToString();

                x.OtherBills = item["OtherBills"].ToString();
                x.DailyExpenses = item["DailyExpenses"].ToString();
                x.Emp_Status = item["Emp_Status"].ToString();
                x.BO_Status = BO_Status;
                x.OtherSOC = item["OtherSOC"].ToString();
                x.MonthlySalary = item["MonthlySalary"].ToString();
                x.CompanyName = item["CompanyName"].ToString();
                x.CompanyAddress = item["CompanyAddress"].ToString();
                x.YOS = item["YOS"].ToString();
                x.JobDescription = item["JobDescription"].ToString();

                // For these family figures, a NULL column becomes "0" rather than "". Fam_DOB
                // below keeps "" for NULL and is otherwise reformatted the same way as
                // DateCreated.
                string Fam_NOD = item["Fam_NOD"].ToString() == "" ? "0" : item["Fam_NOD"].ToString();
                string Fam_YOS = item["Fam_YOS"].ToString() == "" ? "0" : item["Fam_YOS"].ToString();
                string Fam_Age = item["Fam_Age"].ToString() == "" ? "0" : item["Fam_Age"].ToString();
                string Fam_EmpStatus = item["Fam_EmpStatus"].ToString() == "" ? "0" : item["Fam_EmpStatus"].ToString();
                string Fam_DOB = item["Fam_DOB"].ToString() == "" ? "" : Convert.ToDateTime(item["Fam_DOB"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                x.F_Fname = item["Fam_Fname"].ToString();
                x.F_Lname = item["Fam_Lname"].ToString();
                x.F_Mname = item["Fam_Mname"].ToString();
                x.F_Suffix = item["Fam_Suffix"].ToString();
                x.F_RTTB = item["Fam_RTTB"].ToString();
                x.F_NOD = Fam_NOD;
                x.F_CompanyName = item["Fam_CompanyName"].ToString();
                x.F_YOS = Fam_YOS;
                x.F_Job = item["Position"].ToString();
                x.F_Emp_Status = Fam_EmpStatus;
                x.F_Age = Fam_Age;
                x.F_DOB = Fam_DOB;
                
                x.FamId = item["FamId"].ToString();


                //GET Child

                var childSql = "SELECT        Id, Fname, Mname, Lname, Age, NOS, FamId, Status, DateCreated, DateUpdated\n" +
                           "FROM            tbl_ChildInfo_Model\n" +
                            "WHERE        (FamId = '" + item["FamId"].ToString().Replace("'", "''") + "')";

                // Children are matched on the row's FamId, which is placed into the SQL text with
                // each single quote doubled so the value stays inside the string literal. For
                // example, a FamId of a'b is sent as 'a''b'.
                var ChildDt = db.SelectDb(childSql).Tables[0];
                List<ChildModel> children = new List<ChildModel>();

                foreach (DataRow ci in ChildDt.Rows)
                {
                    ChildModel childModel = new ChildModel();
                    childModel.Fname = ci["Fname"].ToString();
                    childModel.Lname = ci["Lname"].ToString();
                    childModel.Mname = ci["Mname"].ToString();
                    // A null Age is read as 0.
                    childModel.Age = ci["Age"].ToString() == "" ? 0 : int.Parse(ci["Age"].ToString());
                    childModel.NOS = ci["NOS"].ToString();
                    childModel.FamId = ci["FamId"].ToString();

                    children.Add(childModel);
                }

                x.Child = children;


                //GET business

                var businessSql = "SELECT        tbl_BusinessInformation_Model.Id, tbl_BusinessInformation_Model.BusinessName, tbl_BusinessInformation_Model.BusinessAddress, tbl_BusinessInformation_Model.YOB, tbl_BusinessInformation_Model.NOE, \n" +
                         "tbl_BusinessInformation_Model.Salary, tbl_BusinessInformation_Model.VOS, tbl_BusinessInformation_Model.AOS, tbl_BusinessInformation_Model.DateCreated, tbl_BusinessInformation_Model.DateUpdated, \n" +
                         "tbl_BusinessInformation_Model.BIID, tbl_Status_Model.Name AS Business_Status, tbl_Status_Model_1.Name AS Status, tbl_BusinessInformation_Model.BusinessType,tbl_BusinessInformation_Model.B_status AS B_statusID,tbl_BusinessInformation_Model.FilesUploaded\n\n" +
                         "FROM            tbl_BusinessInformation_Model INNER JOIN\n" +
                                                 "tbl_Status_Model ON tbl_BusinessInformation_Model.B_status = tbl_Status_Model.Id INNER JOIN\n" +
                         "tbl_Status_Model AS tbl_Status_Model_1 ON tbl_BusinessInformation_Model.Status = tbl_Status_Model_1.Id\n" +
                                        "WHERE        (MemId = '" + item["MemId"].ToString().Replace("'", "''") + "')";
                // The query inner-joins tbl_Status_Model twice, once for B_status and once for
                // Status. A business whose status ids have no matching status row is therefore not
                // returned.
                var businDt = db.SelectDb(businessSql).Tables[0];

                //bussiness list
                List<MemberController.BusinessModelVM> blist = new List<MemberController.BusinessModelVM>();
                foreach (DataRow bi in businDt.Rows)
                {
                    MemberController.BusinessModelVM bmodel = new MemberController.BusinessModelVM();

                    bmodel.BusinessName = bi["BusinessName"].ToString();
                    bmodel.BusinessType = bi["BusinessType"].ToString();
                    bmodel.BusinessAddress = bi["BusinessAddress"].ToString();
                    bmodel.B_statusID = bi["B_statusID"].ToString();
                    // A null value is read as 0.
                    bmodel.YOB = bi["YOB"].ToString() == "" ? 0 : int.Parse(bi["YOB"].ToString());

                    // NOE goes through int.Parse, and Salary, VOS and AOS go through decimal.Parse
                    // under the current culture. Empty text becomes 0, but non-numeric text throws
                    // FormatException and ends the whole GetMemberList call.
                    bmodel.NOE = bi["NOE"].ToString() == "" ? 0 : int.Parse(bi["NOE"].ToString());
                    bmodel.Salary = bi["Salary"].ToString() == "" ? 0 : decimal.Parse(bi["Salary"].ToString());
                    bmodel.VOS = bi["VOS"].ToString() == "" ? 0 : decimal.Parse(bi["VOS"].ToString());
                    bmodel.AOS = bi["AOS"].ToString() == "" ? 0 : decimal.Parse(bi["AOS"].ToString());

                    List<FileModel> flistB = new List<FileModel>();
                    bmodel.B_status = bi["Business_Status"].ToString();

                    // An empty FilesUploaded gives no file entries.
                    string? faList = bi["FilesUploaded"].ToString();

                    if (!string.IsNullOrEmpty(faList))
                    {
                        // FilesUploaded holds paths separated by '|'. For example, "a.jpg|b.pdf"
                        // gives two FileModel entries with only FilePath set, and "a||b" gives
                        // three entries, one with an empty path.
                        string[] sub = bi["FilesUploaded"].ToString().Split('|');

                        for (int j = 0; j < sub.ToList().Count; j++)
                        {
                            FileModel fmodel = new FileModel();
                            fmodel.FilePath = sub[j];
                            
                            flistB.Add(fmodel);
                        }
                    }

                    // Each business always gets a file list, possibly empty, rather than null.
                    bmodel.BusinessFiles = flistB;

                    blist.Add(bmodel);
                }

                //GET asset
                var assetSql = "SELECT        MotorVehicles FROM            tbl_AssetsProperties_Model\n" +
                                        "WHERE        (MemId = '" + item["MemId"].ToString().Replace("'", "''") + "')";
                // The asset and property queries each select a single column. Each returned row
                // becomes one model, so duplicate rows give duplicate entries.
                var assettDt = db.SelectDb(assetSql).Tables[0];
                List<AssetsModel> alist = new List<AssetsModel>();

                foreach (DataRow ai in assettDt.Rows)
                {
                    AssetsModel amodel = new AssetsModel();
                    amodel.MotorVehicles = ai["MotorVehicles"].ToString();
                    alist.Add(amodel);
                }

                //GET property
                var propertySql = "SELECT     Property  FROM   tbl_Property_Model\n" +
                                        "WHERE        (MemId = '" + item["MemId"].ToString().Replace("'", "''") + "')";
                var propDt = db.SelectDb(propertySql).Tables[0];
                List<PropertyDetailsModel> plist = new List<PropertyDetailsModel>();

                foreach (DataRow pi in propDt.Rows)
                {
                    PropertyDetailsModel pmodel = new PropertyDetailsModel();
                    pmodel.Property = pi["Property"].ToString();
                    plist.Add(pmodel);
                }

                //GET bank
                var bankSql = "SELECT        BankName, Address, DateCreated, DateUpdated, BankID, Status, MemId\n" +
                                        "FROM            tbl_BankAccounts_Model\n" +
                                        "WHERE        (MemId = '" + item["MemId"].ToString().Replace("'", "''") + "')";
                // The query selects more columns, but only BankName and Address are copied into
                // each BankModel.
                var bankDt = db.SelectDb(bankSql).Tables[0];
                List<BankModel> bklist = new List<BankModel>();

                foreach (DataRow b in bankDt.Rows)
                {
                    BankModel bkmodel = new BankModel();
                    bkmodel.BankName = b["BankName"].ToString();
                    bkmodel.Address = b["Address"].ToString();
                    bklist.Add(bkmodel);
                }

                //GET Appliances
                var applianceSql = "SELECT        tbl_Appliance_Model.Brand, tbl_Appliance_Model.Description, tbl_Appliance_Model.NAID\n" +
                         "FROM            tbl_Application_Model INNER JOIN\n" +
                         "tbl_Member_Model ON tbl_Application_Model.MemId = tbl_Member_Model.MemId INNER JOIN\n" +
                         "tbl_Appliance_Model ON tbl_Application_Model.NAID = tbl_Appliance_Model.NAID\n" +
                                        "WHERE        (tbl_Member_Model.MemId = '" + item["MemId"].ToString().Replace("'", "''") + "')";

                // Appliances are reached through tbl_Application_Model joined to the member and to
                // the appliance on NAID. An appliance shows up once for each matching application
                // row, and a member with no application row gets an empty list.
                var appliancesDt = db.SelectDb(applianceSql).Tables[0];

                //appliance list
                List<ApplianceModel> aplist = new List<ApplianceModel>();
                foreach (DataRow ai in appliancesDt.Rows)
                {
                    ApplianceModel apmodel = new ApplianceModel();
                    apmodel.Appliances = ai["Description"].ToString();
                    apmodel.Brand = ai["Brand"].ToString();
                    apmodel.NAID = ai["NAID"].ToString();
                    aplist.Add(apmodel);
                }

                //GET UPLOADED Files
                var fileSql = "SELECT        tbl_fileupload_Model.MemId, tbl_fileupload_Model.FileName, tbl_fileupload_Model.FilePath, tbl_TypesModel.TypeName, tbl_Status_Model.Name AS Status\n" +
                         "FROM            tbl_fileupload_Model INNER JOIN\n" +
                         "tbl_TypesModel ON tbl_fileupload_Model.Type = tbl_TypesModel.Id INNER JOIN\n" +
                         "tbl_Status_Model ON tbl_fileupload_Model.Status = tbl_Status_Model.Id\n" +
                                        "WHERE        (tbl_fileupload_Model.MemId = '" + item["MemId"].ToString().Replace("'", "''") + "')";
                // The file query inner-joins tbl_TypesModel and tbl_Status_Model. Uploads whose
                // Type or Status id has no match are left out, and FileType takes the type's
                // TypeName.
                var uFilesDT = db.SelectDb(fileSql).Tables[0];

                //file list
                List<FileModel> flist = new List<FileModel>();
                // With no rows the guard skips the loop, and Files is set to an empty list rather
                // than null.
                if (uFilesDT.Rows.Count != 0)
                {
                    foreach (DataRow fi in uFilesDT.Rows)
                    {
                        FileModel fmodel = new FileModel();
                        fmodel.FileName = fi["FileName"].ToString();
                        fmodel.FilePath = fi["FilePath"].ToString();
                        fmodel.FileType = fi["TypeName"].ToString();

                        flist.Add(fmodel);
                    }
                }

                // Every nested collection is assigned even when empty, so callers can enumerate
                // them without null checks.
                x.Files = flist;
                x.Property = plist;
                x.Appliances = aplist;
                x.Bank = bklist;
                x.Assets = alist;
                x.Business = blist;

                // Loans are looked up by the row's NAID rather than MemId. Each result is copied
                // field by field into an ApplicationVM2, and the list order follows
                // GetApplicationListFilter.
                var appList = GetApplicationListFilter(item["NAID"].ToString()).ToList();

                var glist = new List<MemberController.GroupApplicationVM2>();

                var Ilist = new List<MemberController.ApplicationVM2>();

                for (int i = 0; i < appList.Count; i++)
                {
                    // The Terms and InterestRate properties are filled from TermsOfPayment and
                    // Interest; every other property keeps the same name on both sides.
                    MemberController.ApplicationVM2 appVM = new MemberController.ApplicationVM2();

                        appVM.LoanAmount = appList[i].LoanAmount;
                        appVM.Terms = appList[i].TermsOfPayment;
                        appVM.InterestRate = appList[i].Interest;
                        appVM.LoanType = appList[i].LoanType;
                        appVM.LoanTypeID = appList[i].LoanTypeID;
                        appVM.LDID = appList[i].LDID;
                        appVM.NameOfTerms = appList[i].NameOfTerms;
                        appVM.CI_ApprovedBy = appList[i].CI_ApprovedBy;
                        appVM.CI_ApprovalDate = appList[i].CI_ApprovalDate;
                        appVM.ReleasingDate = appList[i].ReleasingDate;
                        appVM.DeclineDate = appList[i].DeclineDate;
                        appVM.DeclinedBy = appList[i].DeclinedBy;
                        appVM.App_ApprovedBy_1 = appList[i].App_ApprovedBy_1;
                        appVM.App_ApprovalDate_1 = appList[i].App_ApprovalDate_1;
                        appVM.App_ApprovedBy_2 = appList[i].App_ApprovedBy_2;
                        appVM.App_ApprovalDate_2 = appList[i].App_ApprovalDate_2;
                        appVM.App_Note = appList[i].App_Note;
                        appVM.App_Notedby = appList[i].App_Notedby;
                        appVM.App_NotedDate = appList[i].App_NotedDate;
                        appVM.CreatedBy = appList[i].CreatedBy;
                        appVM.SubmittedBy = appList[i].SubmittedBy;
                        appVM.DateSubmitted = appList[i].DateSubmitted;
                        appVM.ReleasedBy = appList[i].ReleasedBy;
                        appVM.ModeOfRelease = appList[i].ModeOfRelease;
                        appVM.ModeOfReleaseReference = appList[i].ModeOfReleaseReference;
                        appVM.Courerier = appList[i].Courerier;
                        appVM.CourierCNo = appList[i].CourierCNo;
                        appVM.CourerierName = appList[i].CourerierName;
                        appVM.Denomination = appList[i].Denomination;
                        appVM.AreaName = appList[i].AreaName;
                        appVM.Remarks = appList[i].Remarks;
                        appVM.ApprovedLoanAmount = appList[i].ApprovedLoanAmount;
                        appVM.ApprovedTermsOfPayment = appList[i].ApprovedTermsOfPayment;
                        appVM.Days = appList[i].Days;

                        Ilist.Add(appVM);
                }

                // TermsOfPayment and Purpose come from the member row itself, not from the
                // per-member loan list built above.
                x.IndividualLoan = Ilist;
                x.TermsOfPayment = item["TermsOfPayment"].ToString();
                x.Purpose = item["Purpose"].ToString();

                //COMAKER
                x.Co_Fname = item["Co_Fname"].ToString();
                x.Co_Mname = item["Co_Mname"].ToString();
                // Several co-maker fields read columns whose names differ from the property: Lnam
                // for Co_Lname, CivilStatus for Co_Civil_Status, Region for Co_Province and Co_YOS
                // for Co_YearsStay. Renaming those procedure columns breaks these reads.
                x.Co_Lname = item["Lnam"].ToString();
                x.Co_Suffix = item["Co_Suffix"].ToString();
                x.Co_Gender = item["Co_Gender"].ToString();
                // Unlike the other dates here, Co_DOB is formatted date-only as yyyy-MM-dd, and a
                // NULL value becomes the text "0.00" rather than "".
                string Co_DOB = item["Co_DOB"].ToString() == "" ? "0.00" : Convert.ToDateTime(item["Co_DOB"].ToString()).ToString("yyyy-MM-dd");
                x.Co_DOB = Co_DOB;
                x.Co_POB = item["Co_POB"].ToString();
                x.Co_Age = item["Co_Age"].ToString();
                x.Co_Cno = item["Co_Cno"].ToString();
                x.Co_Civil_Status = item["CivilStatus"].ToString();
                x.Co_EmailAddress = item["Co_EmailAddress"].ToString();
                x.Co_HouseNo = item["Co_HouseNo"].ToString();
                x.Co_Barangay = item["Co_Barangay"].ToString();
                x.Co_City = item["Co_City"].ToString();
                x.Co_Province = item["Region"].ToString();
                x.Co_Country = item["Co_Country"].ToString();
                x.Co_ZipCode = item["Co_ZipCode"].ToString();
                x.Co_YearsStay = item["Co_YOS"].ToString();
                x.Co_RTTB = item["Co_RTTB"].ToString();
                x.CMID = item["CMID"].ToString();

                x.Co_JobDescription = item["Co_JobDescription"].ToString();
                x.Coj_YOS = item["Coj_YOS"].ToString();
                x.Co_CompanyName = item["Co_CompanyName"].ToString();
                x.Co_CompanyAddress = item["Co_CompanyAddress"].ToString();
                x.Co_MonthlySalary = item["Co_MonthlySalary"].ToString();
                x.Co_OtherSOC = item["Co_OtherSOC"].ToString();
                x.Co_Emp_Status = item["Co_Emp_Status"].ToString();
                x.Co_BO_Status = item["Co_BO_Status"].ToString();
                x.Co_House_Stats = item["Co_House_Stats"].ToString();
                

                // Each member is added only after all its nested queries succeed, so any exception
                // leaves no partial list for the caller.
                li.Add(x);
            }
            return li;
        }



        /// <summary>
        /// Returns a lightweight name-and-id list of members whose Status is not 0, with none of
        /// the nested lookups GetMemberList performs. A table with no such members gives an empty
        /// list.
        /// </summary>
        public List<MemberController.MemberModelVM> MemApplicationList()
        {
            List<MemberController.MemberModelVM> li = new List<MemberController.MemberModelVM>();

            var sql = "SELECT \n" +
                        "            CONCAT( tbl_Member_Model.Fname,' ', tbl_Member_Model.Mname,' ', tbl_Member_Model.Lname,' ', tbl_Member_Model.Suffix) as Fullname,  \n" +
                        "            tbl_Member_Model.Fname, tbl_Member_Model.Lname, tbl_Member_Model.Mname, tbl_Member_Model.Suffix,tbl_Member_Model.MemId\n\n" +
                        "            from tbl_Member_Model where [Status] <> 0 ";
            // SQL Server CONCAT treats NULL parts as empty strings but keeps the separating
            // spaces. For example, Fname A, a NULL Mname, Lname B and a NULL Suffix give "A  B "
            // with a double space inside and a trailing space.
            var dt = db.SelectDb(sql).Tables[0];

            foreach (DataRow item in dt.Rows)
            {

                var x = new MemberController.MemberModelVM();

                x.Fullname = item["Fullname"].ToString();
                 x.Fname = item["Fname"].ToString();
                x.Lname = item["Lname"].ToString();
                x.Mname = item["Mname"].ToString();
                x.Suffix = item["Suffix"].ToString();
                x.MemId = item["MemId"].ToString();

                li.Add(x);
            }
            return li;
        }
        /// <summary>
        /// The members of GetMemberList whose Fullname contains the given text.
        /// </summary>
        public List<MemberController.MemberModelVM> GetMembershipFilterByFullname(string fullname)
        {
            // Every call rebuilds the entire GetMemberList, including all its nested queries,
            // before filtering. string.Contains is ordinal and case-sensitive, so "abc" does not
            // match "ABC", and a null argument throws ArgumentNullException.
            List<MemberController.MemberModelVM> al = GetMemberList().Where(a => a.Fullname.Contains(fullname)).ToList();
            

            return al;
        }

        /// <summary>
        /// A flat, all-string summary row. getCollectionValue fills it, storing each total as the
        /// ToString text of a double sum.
        /// </summary>
        public class MultipleStringss
        {
            public string? advance_payment {  set; get; }
            public string? dailyCollectiblesSum { get; set; }
            public string? balance { get; set; }
            public string? lapses { get; set; }
            public string? advance { set; get; }
            public string? collectedamount { set; get; }
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? FOID { get; set; }
            public string? FieldOfficer { get; set; }
            public string? Area_RefNo { get; set; }
            public string? Collection_RefNo { get; set; }
            public string? DateCreated { get; set; }
        }
        /// <summary>
        /// Builds one summary entry per distinct area, officer, reference and date combination from
        /// getAreaLoanSummary_3. If that list is empty, the result is an empty list.
        /// </summary>
        public List<MultipleStringss> getCollectionValue()
        {
            // Each row's amounts arrive as text and are parsed with double.Parse under the current
            // culture. An empty source list yields no groups and an empty result.
            var cv = getAreaLoanSummary_3();

            // Rows are grouped by area, field officer, both reference numbers and creation date,
            // and each entry totals its own group's rows.
            var method = cv.GroupBy(a => new
            {
                a.AreaID,
                a.AreaName,
                a.FieldOfficer,
                a.FOID,
                a.Area_RefNo,
                a.Collection_RefNo,
                a.DateCreated
            })
            .Select(g => new
            {
                AreaID = g.Key.AreaID,
                AreaName = g.Key.AreaName,
                FieldOfficer = g.Key.FieldOfficer,
                FOID = g.Key.FOID,
                Area_RefNo = g.Key.Area_RefNo,
                Collection_RefNo = g.Key.Collection_RefNo,
                DateCreated = g.Key.DateCreated,
                AdvancePayment = g.Where(a => a.AdvancePayment != null).Sum(a => double.Parse(a.AdvancePayment)),
                DailyCollectiblesSum = g.Sum(a => double.Parse(a.DailyCollectibles)),
                Balance = g.Sum(a => double.Parse(a.TotalSavingsAmount)),
                AmountDue = g.Sum(a => double.Parse(a.AmountDue)),
                ApprovedAdvancePayment = g.Sum(a => double.Parse(a.ApprovedAdvancePayment)),
                LapsePayment = g.Sum(a => double.Parse(a.LapsePayment)),
                CollectedAmount = g.Sum(a => double.Parse(a.CollectedAmount))
            }).ToList();

            // One output entry is produced per group, in the order GroupBy first meets each key.
            var List = new List<MultipleStringss>();
            foreach (var group in method)
            {
                var multipleStrings = new MultipleStringss();
                multipleStrings.advance_payment = group.AdvancePayment.ToString();
                multipleStrings.dailyCollectiblesSum = group.DailyCollectiblesSum.ToString();
                // The balance field is filled from the AmountDue total; the Balance sum of
                // TotalSavingsAmount is computed per group but not copied. The advance field holds
                // the ApprovedAdvancePayment total, while advance_payment holds the AdvancePayment
                // total.
                multipleStrings.balance = group.AmountDue.ToString();
                multipleStrings.lapses = group.LapsePayment.ToString();
                multipleStrings.advance = group.ApprovedAdvancePayment.ToString();
                // The sums are turned into text with the current culture, so the decimal separator
                // in these strings follows the server's culture settings.
                multipleStrings.collectedamount = group.CollectedAmount.ToString();
                multipleStrings.AreaName = group.AreaName;
                multipleStrings.AreaID = group.AreaID;
                multipleStrings.FieldOfficer = group.FieldOfficer;
                multipleStrings.FOID = group.FOID;
                multipleStrings.Area_RefNo = group.Area_RefNo;
                multipleStrings.Collection_RefNo = group.Collection_RefNo;
                multipleStrings.DateCreated = group.DateCreated;

                List.Add(multipleStrings);
            }

            return List;
        }



    }



}
