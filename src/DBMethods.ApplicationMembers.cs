/*
 * Builds member application views from the database. GetApplicationMemberList runs the
 * sp_ApplicationMemberList stored procedure. For each returned row it sends further text queries,
 * keyed by FamId or MemId, for children, businesses, assets, property, banks, appliances and
 * uploaded files. It then attaches group or individual loan summaries filtered from
 * GetGroupApplicationList and GetApplicationList. GetBusinessMemberFiles repeats the business
 * query and mapping for one member id. Both go through the shared db helper and return new lists,
 * keeping nothing between calls.
 */
using AuthSystem.Models;
using ObsaVel.Controllers;
using Microsoft.Data.SqlClient;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using static ObsaVel.Controllers.ApplicationController;
using static ObsaVel.Controllers.GroupController;
using static ObsaVel.Controllers.LoanPaymentController;
using static ObsaVel.Controllers.MemberController;
using static ObsaVel.Controllers.NotificationController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Returns one MemberModelVM per row of the procedure's first table, in row order, and an
        /// empty list when there are no rows. Each row costs seven SelectDb queries plus one call
        /// each to GetGroupApplicationList and GetApplicationList. Ten member rows therefore mean
        /// seventy queries and twenty list builds.
        /// </summary>
        public List<MemberModelVM> GetApplicationMemberList()
        {
            List<MemberModelVM> list = new List<MemberModelVM>();
            // Only Tables[0] is read. Every column named below must be in it, including Lnam,
            // Region, CivilStatus and Co_YOS, or the DataRow indexer throws.
            DataTable dt = db.SelectDb_SP("sp_ApplicationMemberList").Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                // A DBNull column gives "" from ToString and stays "". Any other value is parsed
                // by Convert.ToDateTime in the current culture and rewritten with a 24-hour clock,
                // so 2:07 PM becomes 14:07:00 in the time part.
                var FromDateCreated = dr["DateCreated"].ToString()=="" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                // The comparison is exact and case-sensitive: only the text "true" becomes "1",
                // and any other text, including "", is copied unchanged.
                var bostatus = dr["BO_Status"].ToString()=="true" ? "1" : dr["BO_Status"].ToString();
                MemberModelVM vm = new MemberModelVM();
                vm.Fullname = dr["Fullname"].ToString();
                vm.Fname = dr["Fname"].ToString();
                vm.Lname = dr["Lname"].ToString();
                vm.Mname = dr["Mname"].ToString();
                vm.Suffix = dr["Suffix"].ToString();
                vm.Age = dr["Age"].ToString();
                vm.Barangay = dr["Barangay"].ToString();
                vm.City = dr["City"].ToString();
                vm.Civil_Status = dr["Civil_Status"].ToString();
                vm.Cno = dr["Cno"].ToString();
                vm.House_Stats = dr["House_Stats"].ToString();
                vm.HouseStatusId = dr["HouseStatusId"].ToString();
                vm.Country = dr["Country"].ToString();
                vm.DOB = dr["DOB"].ToString();
                vm.EmailAddress = dr["EmailAddress"].ToString();
                vm.Gender = dr["Gender"].ToString();
                vm.HouseNo = dr["HouseNo"].ToString();
                vm.POB = dr["POB"].ToString();
                vm.Province = dr["Province"].ToString();
                vm.MemId = dr["MemId"].ToString();
                // Status comes from the MemberStatus column, not from a column named Status.
                vm.Status = dr["MemberStatus"].ToString();
                vm.DateCreated = FromDateCreated;
                vm.YearsStay = dr["YearsStay"].ToString();
                vm.ZipCode = dr["ZipCode"].ToString();
                vm.ElectricBill = dr["ElectricBill"].ToString();
                vm.WaterBill = dr["WaterBill"].ToString();
                vm.OtherBills = dr["OtherBills"].ToString();
                vm.DailyExpenses = dr["DailyExpenses"].ToString();
                vm.Emp_Status = dr["Emp_Status"].ToString();
                vm.BO_Status = bostatus;
                vm.OtherSOC = dr["OtherSOC"].ToString();
                vm.MonthlySalary = dr["MonthlySalary"].ToString();
                vm.CompanyName = dr["CompanyName"].ToString();
                vm.CompanyAddress = dr["CompanyAddress"].ToString();
                vm.YOS = dr["YOS"].ToString();
                vm.JobDescription = dr["JobDescription"].ToString();
                // Fam_NOD, Fam_YOS, Fam_Age and Fam_EmpStatus default to "0" when empty, while the
                // text family fields stay "". Fam_DOB stays "" when empty and otherwise uses the
                // same format as DateCreated.
                var F_nod = dr["Fam_NOD"].ToString() == "" ? "0" : dr["Fam_NOD"].ToString();
                var F_Yos = dr["Fam_YOS"].ToString() == "" ? "0" : dr["Fam_YOS"].ToString();
                var F_age = dr["Fam_Age"].ToString() == "" ? "0" : dr["Fam_Age"].ToString();
                var F_empstatus = dr["Fam_EmpStatus"].ToString() == "" ? "0" : dr["Fam_EmpStatus"].ToString();
                var F_DOB = dr["Fam_DOB"].ToString() == "" ? "" : Convert.ToDateTime(dr["Fam_DOB"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                vm.F_Fname = dr["Fam_Fname"].ToString();
                vm.F_Lname = dr["Fam_Lname"].ToString();
                vm.F_Mname = dr["Fam_Mname"].ToString();
                vm.F_Suffix = dr["Fam_Suffix"].ToString();
                vm.F_RTTB = dr["Fam_RTTB"].ToString();
                vm.F_NOD = F_nod;
                vm.F_CompanyName = dr["Fam_CompanyName"].ToString();
                vm.F_YOS = F_Yos;
                // F_Job is filled from the Position column.
                vm.F_Job = dr["Position"].ToString();
                vm.F_Emp_Status = F_empstatus;
                vm.F_Age = F_age;
                vm.F_DOB = F_DOB;
                vm.FamId = dr["FamId"].ToString();
                vm.ApplicationStatus = dr["ApplicationStatus"].ToString();

                // Each single quote is doubled so that the value can sit inside the quoted
                // literals of the queries below; for example a'b becomes a''b. safeFamId keys only
                // the child query, and safeMemId keys the other six.
                var safeFamId = dr["FamId"].ToString().Replace("'", "''");
                var safeMemId = dr["MemId"].ToString().Replace("'", "''");

                // Children are matched on FamId, and each row becomes one ChildModel holding only
                // Fname, Lname, Mname, Age, NOS and FamId.
                var cmdchild = "SELECT        Id, Fname, Mname, Lname, Age, NOS, FamId, Status, DateCreated, DateUpdated\n                            FROM            tbl_ChildInfo_Model\n                            WHERE        (FamId = '" + safeFamId + "')";
                DataTable dtchild = db.SelectDb(cmdchild).Tables[0];

                List<ChildModel> modelChild = new List<ChildModel>();

                foreach (DataRow drchild in dtchild.Rows)
                {
                    ChildModel modelc = new ChildModel();
                    modelc.Fname = drchild["Fname"].ToString();
                    modelc.Lname = drchild["Lname"].ToString();
                    modelc.Mname = drchild["Mname"].ToString();
                    // A DBNull Age, which ToString gives as "", is read as 0.
                    modelc.Age = drchild["Age"].ToString() == "" ? 0 : int.Parse(drchild["Age"].ToString());
                    modelc.NOS = drchild["NOS"].ToString();
                    modelc.FamId = drchild["FamId"].ToString();
                    modelChild.Add(modelc);
                }
                vm.Child = modelChild;

                // tbl_Status_Model is joined twice: B_status resolves to Business_Status and
                // Status resolves to Status. Because both joins are inner, a business whose
                // B_status or Status has no matching Id is left out of the result.
                var cmdbusiness = "SELECT        tbl_BusinessInformation_Model.Id, tbl_BusinessInformation_Model.BusinessName, tbl_BusinessInformation_Model.BusinessAddress, tbl_BusinessInformation_Model.YOB, tbl_BusinessInformation_Model.NOE, \n                         tbl_BusinessInformation_Model.Salary, tbl_BusinessInformation_Model.VOS, tbl_BusinessInformation_Model.AOS, tbl_BusinessInformation_Model.DateCreated, tbl_BusinessInformation_Model.DateUpdated, \n                         tbl_BusinessInformation_Model.BIID, tbl_Status_Model.Name AS Business_Status, tbl_Status_Model_1.Name AS Status, tbl_BusinessInformation_Model.BusinessType,tbl_BusinessInformation_Model.B_status AS B_statusID,tbl_BusinessInformation_Model.FilesUploaded\n\n                        FROM            tbl_BusinessInformation_Model INNER JOIN\n                                                 tbl_Status_Model ON tbl_BusinessInformation_Model.B_status = tbl_Status_Model.Id INNER JOIN\n                         tbl_Status_Model AS tbl_Status_Model_1 ON tbl_BusinessInformation_Model.Status = tbl_Status_Model_1.Id\n                                        WHERE        (MemId = '" + safeMemId + "')";
                DataTable dtbusiness = db.SelectDb(cmdbusiness).Tables[0];

                List<BusinessModelVM> modelBusiness = new List<BusinessModelVM>();

                foreach (DataRow drbusiness in dtbusiness.Rows)
                {
                    // One BusinessModelVM is built per business row, so a member with no business
                    // rows gets an empty Business list.
                    BusinessModelVM modelb = new BusinessModelVM();
                    modelb.BusinessName = drbusiness["BusinessName"].ToString();
                    modelb.BusinessType = drbusiness["BusinessType"].ToString();
                    modelb.BusinessAddress = drbusiness["BusinessAddress"].ToString();
                    modelb.B_statusID = drbusiness["B_statusID"].ToString();
                    // A DBNull YOB, NOE, Salary, VOS or AOS is read as 0; any other value must
                    // parse in the current culture.
                    modelb.YOB = drbusiness["YOB"].ToString() == "" ? 0 : int.Parse(drbusiness["YOB"].ToString());
                    modelb.NOE = drbusiness["NOE"].ToString() == "" ? 0 : int.Parse(drbusiness["NOE"].ToString());
                    modelb.Salary = drbusiness["Salary"].ToString() == "" ? 0 : decimal.Parse(drbusiness["Salary"].ToString());
                    modelb.VOS = drbusiness["VOS"].ToString() == "" ? 0 : decimal.Parse(drbusiness["VOS"].ToString());
                    modelb.AOS = drbusiness["AOS"].ToString() == "" ? 0 : decimal.Parse(drbusiness["AOS"].ToString());
                    // The file list is created anew for each business, so paths never carry over
                    // from one business to the next.
                    List<FileModel> listBusinessFiles = new List<FileModel>();
                    // B_status holds the joined status name, while B_statusID above keeps the raw
                    // column value.
                    modelb.B_status = drbusiness["Business_Status"].ToString();

                    if (!string.IsNullOrEmpty(drbusiness["FilesUploaded"].ToString()))
                    {
                        // The FilesUploaded column is split on '|', as in GetBusinessMemberFiles.
                        // For example, "a.jpg|b.jpg" gives two paths. An empty column gives none.
                        string[] filePaths = drbusiness["FilesUploaded"].ToString().Split('|');
                        for (int i = 0; i < filePaths.Length; i++)
                        {
                            FileModel modelbfiles = new FileModel();
                            modelbfiles.FilePath = filePaths[i];
                            listBusinessFiles.Add(modelbfiles);
                        }
                    }

                    modelb.BusinessFiles = listBusinessFiles;
                    modelBusiness.Add(modelb);
                }

                // Only MotorVehicles is selected, giving one AssetsModel per matching row.
                var cmdasset = "SELECT        MotorVehicles FROM            tbl_AssetsProperties_Model\n                                        WHERE        (MemId = '" + safeMemId + "')";
                DataTable dtasset = db.SelectDb(cmdasset).Tables[0];

                List<AssetsModel> assetList = new List<AssetsModel>();

                foreach (DataRow drasset in dtasset.Rows)
                {
                    AssetsModel modela = new AssetsModel();
                    modela.MotorVehicles = drasset["MotorVehicles"].ToString();

                    assetList.Add(modela);
                }

                // Each matching row gives one PropertyDetailsModel holding only the Property text.
                var cmdproperty = "SELECT     Property  FROM   tbl_Property_Model\n                                        WHERE        (MemId = '" + safeMemId + "')";
     
                DataTable dtproperty = db.SelectDb(cmdproperty).Tables[0];

                List<PropertyDetailsModel> listProperty = new List<PropertyDetailsModel>();

                foreach (DataRow drproperty in dtproperty.Rows)
                {
                    PropertyDetailsModel modelp = new PropertyDetailsModel();
                    modelp.Property = drproperty["Property"].ToString();

                    listProperty.Add(modelp);
                }

                // Seven columns are selected, but only BankName and Address are copied into each
                // BankModel.
                var cmdbank = "SELECT        BankName, Address, DateCreated, DateUpdated, BankID, Status, MemId\n                                        FROM            tbl_BankAccounts_Model\n                                        WHERE        (MemId = '" + safeMemId + "')";
                DataTable dtbank = db.SelectDb(cmdbank).Tables[0];

                List<BankModel> bankList = new List<BankModel>();

                foreach (DataRow drbanks in dtbank.Rows)
                {
                    BankModel modelb = new BankModel();
                    modelb.BankName = drbanks["BankName"].ToString();
                    modelb.Address = drbanks["Address"].ToString();

                    bankList.Add(modelb);
                }

                // Appliances are reached through the member's applications, joined on NAID. A
                // member with two applications gets the appliances of both, and a member with no
                // application row gets none.
                var cmdAppliances = "SELECT        tbl_Appliance_Model.Brand, tbl_Appliance_Model.Description, tbl_Appliance_Model.NAID\n                         FROM            tbl_Application_Model INNER JOIN\n                         tbl_Member_Model ON tbl_Application_Model.MemId = tbl_Member_Model.MemId INNER JOIN\n                         tbl_Appliance_Model ON tbl_Application_Model.NAID = tbl_Appliance_Model.NAID\n                                        WHERE        (tbl_Member_Model.MemId = '" + safeMemId + "')";
                DataTable dtappliances = db.SelectDb(cmdAppliances).Tables[0];

                List<ApplianceModel> appliancesList = new List<ApplianceModel>();

                foreach (DataRow drappliance in dtappliances.Rows)
                {
                    ApplianceModel modela = new ApplianceModel();
                    modela.Appliances = drappliance["Description"].ToString();
                    modela.Brand = drappliance["Brand"].ToString();
                    modela.NAID = drappliance["NAID"].ToString();

                    appliancesList.Add(modela);
                }

                // Uploads whose Type or Status has no match in tbl_TypesModel or tbl_Status_Model
                // are dropped by the inner joins. Of the selected columns, only FilePath is kept.
                var cmdFiles = "SELECT        tbl_fileupload_Model.MemId, tbl_fileupload_Model.FileName, tbl_fileupload_Model.FilePath, tbl_TypesModel.TypeName, tbl_Status_Model.Name AS Status\n                         FROM            tbl_fileupload_Model INNER JOIN\n                         tbl_TypesModel ON tbl_fileupload_Model.Type = tbl_TypesModel.Id INNER JOIN\n                         tbl_Status_Model ON tbl_fileupload_Model.Status = tbl_Status_Model.Id\n                                        WHERE        (tbl_fileupload_Model.MemId = '" + safeMemId + "')";
                DataTable dtFiles = db.SelectDb(cmdFiles).Tables[0];

                List<FileModel> listFiles = new List<FileModel>();

                // With zero rows, listFiles stays empty, just as the loop alone would leave it.
                if (dtFiles.Rows.Count != 0)
                {
                    foreach (DataRow drfile in dtFiles.Rows)
                    {
                        FileModel modelf = new FileModel();
                        modelf.FilePath = drfile["FilePath"].ToString();

                        listFiles.Add(modelf);
                    }
                }

                // Every list is assigned even when its query found nothing, so these properties
                // hold empty lists rather than null.
                vm.Files = listFiles;
                vm.Property = listProperty;
                vm.Appliances = appliancesList;
                vm.Bank = bankList;
                vm.Assets = assetList;
                vm.Business = modelBusiness;


                // Both list methods are called again for every member row, and their results are
                // filtered in memory by exact, case-sensitive MemId string equality.
                var grouplist = GetGroupApplicationList().Where(a => a.MemId == dr["MemId"].ToString()).ToList();
                var indlist = GetApplicationList().Where(a => a.MemId == dr["MemId"].ToString()).ToList();

                List<GroupApplicationVM2> vgroup = new List<GroupApplicationVM2>();
                List<ApplicationVM2> vind = new List<ApplicationVM2>();

                // The two sources are exclusive. A member with one group application and two
                // individual ones gets one GroupLoan entry and an empty IndividualLoan list.
                // Individual applications are mapped only when no group application matches.
                if (grouplist.Count != 0)
                {
                    for (int i = 0; i < grouplist.Count; i++)
                    {
                        GroupApplicationVM2 vg = new GroupApplicationVM2();
                        // Only the first Loandetails entry of each group application is copied.
                        // Every matched group application must have at least one entry, or this
                        // index fails and the whole list call throws.
                        vg.LoanAmount = grouplist[i].Loandetails[0].LoanAmount;
                        vg.Terms = grouplist[i].Loandetails[0].Terms;
                        vg.LoanType = grouplist[i].Loandetails[0].LoanType;
                        vg.InterestRate = grouplist[i].Loandetails[0].InterestRate;

                        // GroupId comes from the group application itself, and every other field
                        // here comes from its first Loandetails entry.
                        vg.GroupId = grouplist[i].GroupId;
                        vg.LDID = grouplist[i].Loandetails[0].LDID;

                        vg.CI_ApprovedBy = grouplist[i].Loandetails[0].CI_ApprovedBy;
                        vg.CI_ApprovalDate = grouplist[i].Loandetails[0].CI_ApprovalDate;

                        vg.ReleasingDate = grouplist[i].Loandetails[0].ReleasingDate;
                        vg.DeclineDate = grouplist[i].Loandetails[0].DeclineDate;

                        vg.App_ApprovedBy_1 = grouplist[i].Loandetails[0].App_ApprovedBy_1;

                        vg.App_ApprovalDate_1 = grouplist[i].Loandetails[0].App_ApprovalDate_1;

                        vg.App_ApprovedBy_2 = grouplist[i].Loandetails[0].App_ApprovedBy_2;
                        vg.App_ApprovalDate_2 = grouplist[i].Loandetails[0].App_ApprovalDate_2;

                        vg.App_Note = grouplist[i].Loandetails[0].App_Note;
                        vg.App_Notedby = grouplist[i].Loandetails[0].App_Notedby;

                        vg.App_NotedDate = grouplist[i].Loandetails[0].App_NotedDate;

                        vg.CreatedBy = grouplist[i].Loandetails[0].CreatedBy;
                        vg.SubmittedBy = grouplist[i].Loandetails[0].SubmittedBy;

                        vg.DateSubmitted = grouplist[i].Loandetails[0].DateSubmitted;

                        vg.ReleasedBy = grouplist[i].Loandetails[0].ReleasedBy;
                        vg.ModeOfRelease = grouplist[i].Loandetails[0].ModeOfRelease;
                        vg.ModeOfReleaseReference = grouplist[i].Loandetails[0].ModeOfReleaseReference;

                        vg.Courerier = grouplist[i].Loandetails[0].Courerier;
                        vg.CourierCNo = grouplist[i].Loandetails[0].CourierCNo;
                        vg.CourerierName = grouplist[i].Loandetails[0].CourerierName;

                        vg.Denomination = grouplist[i].Loandetails[0].Denomination;

                        vg.AreaName = grouplist[i].Loandetails[0].AreaName;
                        vg.Remarks = grouplist[i].Loandetails[0].Remarks;

                        vg.ApprovedLoanAmount = grouplist[i].Loandetails[0].ApprovedLoanAmount;
                        vg.ApprovedTermsOfPayment = grouplist[i].Loandetails[0].ApprovedTermsOfPayment;

                        vg.Days = grouplist[i].Loandetails[0].Days;

                        vgroup.Add(vg);
                    }
                }
                else
                {
                    // Individual applications are read field by field. TermsOfPayment fills Terms
                    // and Interest fills InterestRate. This path also sets LoanTypeID and
                    // DeclinedBy, which the group path leaves unset.
                    for (int i = 0; i < indlist.Count; i++)
                    {
                        ApplicationVM2 vi = new ApplicationVM2();

                        vi.LoanAmount = indlist[i].LoanAmount;
                        vi.Terms = indlist[i].TermsOfPayment;
                        vi.InterestRate = indlist[i].Interest;
                        vi.LoanType = indlist[i].LoanType;
                        vi.LoanTypeID = indlist[i].LoanTypeID;
                        vi.LDID = indlist[i].LDID;

                        vi.CI_ApprovedBy = indlist[i].CI_ApprovedBy;
                        vi.CI_ApprovalDate = indlist[i].CI_ApprovalDate;

                        vi.ReleasingDate = indlist[i].ReleasingDate;
                        vi.DeclineDate = indlist[i].DeclineDate;
                        vi.DeclinedBy = indlist[i].DeclinedBy;

                        vi.App_ApprovedBy_1 = indlist[i].App_ApprovedBy_1;

                        vi.App_ApprovalDate_1 = indlist[i].App_ApprovalDate_1;

                        vi.App_ApprovedBy_2 = indlist[i].App_ApprovedBy_2;
                        vi.App_ApprovalDate_2 = indlist[i].App_ApprovalDate_2;

                        vi.App_Note = indlist[i].App_Note;
                        vi.App_Notedby = indlist[i].App_Notedby;

                        vi.App_NotedDate = indlist[i].App_NotedDate;

                        vi.CreatedBy = indlist[i].CreatedBy;
                        vi.SubmittedBy = indlist[i].SubmittedBy;

                        vi.DateSubmitted = indlist[i].DateSubmitted;

                        vi.ReleasedBy = indlist[i].ReleasedBy;
                        vi.ModeOfRelease = indlist[i].ModeOfRelease;
                        vi.ModeOfReleaseReference = indlist[i].ModeOfReleaseReference;

                        vi.Courerier = indlist[i].Courerier;
                        vi.CourierCNo = indlist[i].CourierCNo;
                        vi.CourerierName = indlist[i].CourerierName;

                        vi.Denomination = indlist[i].Denomination;

                        vi.AreaName = indlist[i].AreaName;
                        vi.Remarks = indlist[i].Remarks;

                        vi.ApprovedLoanAmount = indlist[i].ApprovedLoanAmount;
                        vi.ApprovedTermsOfPayment = indlist[i].ApprovedTermsOfPayment;

                        vi.Days = indlist[i].Days;

                        vind.Add(vi);
                    }
                }

                vm.GroupLoan = vgroup;
                vm.IndividualLoan = vind;
                // TermsOfPayment and Purpose come from the stored procedure row, not from either
                // loan list, so they are set whichever branch ran.
                vm.TermsOfPayment = dr["TermsOfPayment"].ToString();
                vm.Purpose = dr["Purpose"].ToString();
                vm.Co_Fname = dr["Co_Fname"].ToString();
                vm.Co_Mname = dr["Co_Mname"].ToString();
                // Several Co_ values are read from columns whose names differ from the property:
                // Lnam here, then CivilStatus, Region and Co_YOS below.
                vm.Co_Lname = dr["Lnam"].ToString();
                vm.Co_Suffix = dr["Co_Suffix"].ToString();
                vm.Co_Gender = dr["Co_Gender"].ToString();
                // Unlike the other dates, an empty Co_DOB becomes "0.00" rather than "", and a
                // present one keeps only the date part in "yyyy-MM-dd" form.
                var co_dob = dr["Co_DOB"].ToString() == "" ? "0.00" : Convert.ToDateTime(dr["Co_DOB"].ToString()).ToString("yyyy-MM-dd");
                vm.Co_DOB = co_dob;
                vm.Co_POB = dr["Co_POB"].ToString();
                vm.Co_Age = dr["Co_Age"].ToString();
                vm.Co_Cno = dr["Co_Cno"].ToString();
                vm.Co_Civil_Status = dr["CivilStatus"].ToString();
                vm.Co_EmailAddress = dr["Co_EmailAddress"].ToString();
                vm.Co_HouseNo = dr["Co_HouseNo"].ToString();
                vm.Co_Barangay = dr["Co_Barangay"].ToString();
                vm.Co_City = dr["Co_City"].ToString();
                // Co_Province is taken from the Region column.
                vm.Co_Province = dr["Region"].ToString();
                vm.Co_Country = dr["Co_Country"].ToString();
                vm.Co_ZipCode = dr["Co_ZipCode"].ToString();
                // Co_YearsStay reads Co_YOS, while Coj_YOS below is a separate column copied into
                // its own property.
                vm.Co_YearsStay = dr["Co_YOS"].ToString();
                vm.Co_RTTB = dr["Co_RTTB"].ToString();
                vm.CMID = dr["CMID"].ToString();
                vm.Co_JobDescription = dr["Co_JobDescription"].ToString();
                vm.Coj_YOS = dr["Coj_YOS"].ToString();
                vm.Co_CompanyName = dr["Co_CompanyName"].ToString();
                vm.Co_CompanyAddress = dr["Co_CompanyAddress"].ToString();
                vm.Co_MonthlySalary = dr["Co_MonthlySalary"].ToString();
                vm.Co_OtherSOC = dr["Co_OtherSOC"].ToString();
                vm.Co_Emp_Status = dr["Co_Emp_Status"].ToString();
                vm.Co_BO_Status = dr["Co_BO_Status"].ToString();
                vm.Co_House_Stats = dr["Co_House_Stats"].ToString();
                vm.Co_HouseStatusId = dr["Co_HouseStatusId"].ToString();                
                // The view model is added only after every per-member query has succeeded, so an
                // exception in any of them aborts the whole call with no partial list returned.
                list.Add(vm);
            }
            // The list has one entry per stored procedure row, so any duplicate MemId rows produce
            // duplicate entries.
            return list;
        }

        /// <summary>
        /// Returns the businesses of one member, mapped exactly as in GetApplicationMemberList,
        /// including the '|' split of FilesUploaded. A member with no matching rows gets an empty
        /// list.
        /// </summary>
        public List<BusinessModelVM> GetBusinessMemberFiles(string memid)
        {
            // A null memid is treated as an empty string before the quotes are doubled, so the
            // query text is always built.
            var safeMemId = (memid ?? "").Replace("'", "''");
            var cmdbusiness = "SELECT        tbl_BusinessInformation_Model.Id, tbl_BusinessInformation_Model.BusinessName, tbl_BusinessInformation_Model.BusinessAddress, tbl_BusinessInformation_Model.YOB, tbl_BusinessInformation_Model.NOE, \n                         tbl_BusinessInformation_Model.Salary, tbl_BusinessInformation_Model.VOS, tbl_BusinessInformation_Model.AOS, tbl_BusinessInformation_Model.DateCreated, tbl_BusinessInformation_Model.DateUpdated, \n                         tbl_BusinessInformation_Model.BIID, tbl_Status_Model.Name AS Business_Status, tbl_Status_Model_1.Name AS Status, tbl_BusinessInformation_Model.BusinessType,tbl_BusinessInformation_Model.B_status AS B_statusID,tbl_BusinessInformation_Model.FilesUploaded\n\n                        FROM            tbl_BusinessInformation_Model INNER JOIN\n                                                 tbl_Status_Model ON tbl_BusinessInformation_Model.B_status = tbl_Status_Model.Id INNER JOIN\n                         tbl_Status_Model AS tbl_Status_Model_1 ON tbl_BusinessInformation_Model.Status = tbl_Status_Model_1.Id\n                                        WHERE        (MemId = '" + safeMemId + "')";
            // Only the first table is read. The same inner joins to tbl_Status_Model drop
            // businesses whose B_status or Status has no matching Id.
            DataTable dtbusiness = db.SelectDb(cmdbusiness).Tables[0];

            List<BusinessModelVM> modelBusiness = new List<BusinessModelVM>();

            foreach (DataRow drbusiness in dtbusiness.Rows)
            {
                BusinessModelVM modelb = new BusinessModelVM();
                modelb.BusinessName = drbusiness["BusinessName"].ToString();
                modelb.BusinessType = drbusiness["BusinessType"].ToString();
                modelb.BusinessAddress = drbusiness["BusinessAddress"].ToString();
                modelb.B_statusID = drbusiness["B_statusID"].ToString();
                // The same parsing rule applies here: a DBNull YOB, NOE, Salary, VOS or AOS is
                // read as 0.
                modelb.YOB = drbusiness["YOB"].ToString() == "" ? 0 : int.Parse(drbusiness["YOB"].ToString());
                modelb.NOE = drbusiness["NOE"].ToString() == "" ? 0 : int.Parse(drbusiness["NOE"].ToString());
                modelb.Salary = drbusiness["Salary"].ToString() == "" ? 0 : decimal.Parse(drbusiness["Salary"].ToString());
                modelb.VOS = drbusiness["VOS"].ToString() == "" ? 0 : decimal.Parse(drbusiness["VOS"].ToString());
                modelb.AOS = drbusiness["AOS"].ToString() == "" ? 0 : decimal.Parse(drbusiness["AOS"].ToString());
                List<FileModel> listBusinessFiles = new List<FileModel>();
                // B_status receives the joined status name, and B_statusID keeps the raw B_status
                // value.
                modelb.B_status = drbusiness["Business_Status"].ToString();

                if (!string.IsNullOrEmpty(drbusiness["FilesUploaded"].ToString()))
                {
                    // The FilesUploaded column is split on '|' here. For example, "a.jpg|b.jpg"
                    // gives two FileModel entries, and an empty column gives none.
                    string[] filePaths = drbusiness["FilesUploaded"].ToString().Split('|');
                    for (int i = 0; i < filePaths.Length; i++)
                    {
                        FileModel modelbfiles = new FileModel();
                        modelbfiles.FilePath = filePaths[i];
                        listBusinessFiles.Add(modelbfiles);
                    }
                }

                modelb.BusinessFiles = listBusinessFiles;
                modelBusiness.Add(modelb);
            }
            // The entries follow the row order that the query returns, one BusinessModelVM per
            // row.
            return modelBusiness;
        }
    }
}
