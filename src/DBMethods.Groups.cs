/*
 * Builds two read models of group loans from the database. GetGroupListMember walks each sp_group
 * row and takes one member of the group from tbl_GroupDetails_Model. It then loads that group's
 * members through sp_groupdetaillist and, for each member, runs eight more queries plus
 * GetApplicationListFilter to gather children, businesses, assets, properties, bank accounts,
 * appliances, uploaded files, co-maker files and loan applications. These are nested into GroupVM
 * objects, so the query count grows with groups times members. GetGroupList is flat: it maps each
 * sp_GroupApps row to one GroupApp with formatted dates and composed display text. Both read
 * through the class's db field.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Cryptography;


namespace ObsaVel.Manager
{
    public partial class DBMethods
    {

        /// <summary>
        /// Returns one GroupVM per sp_group row, in the procedure's row order, each carrying its
        /// fully expanded member list. Any parse or missing-column error in any nested query aborts
        /// the whole call.
        /// </summary>
        public List<Controllers.GroupController.GroupVM> GetGroupListMember()
        {
            List<Controllers.GroupController.GroupVM> list = new List<Controllers.GroupController.GroupVM>();

            // Only the first result set of sp_group is read.
            DataTable dt = db.SelectDb_SP("sp_group").Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                // DBNull.ToString() gives "", so a null date stays empty. Any other value is
                // reparsed with Convert.ToDateTime under the current culture and rewritten in
                // 24-hour form, so 2:07 PM becomes 14:07:00 in the yyyy-MM-dd HH:mm:ss text.
                var DateUpdated = dr["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                var DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");


                Controllers.GroupController.GroupVM item = new();


                item.DateCreated = DateCreated;
                item.DateUpdated = DateUpdated;
                item.GroupID = dr["GroupID"].ToString();
                item.GroupName = dr["GroupName"].ToString();
                item.StatusId = dr["StatusId"].ToString();
                item.Status = dr["Status"].ToString();

                item.ApplicationStatusId = dr["ApplicationStatusId"].ToString();
                item.ApplicationStatus = dr["ApplicationStatus"].ToString();


                // Doubling each single quote keeps the GroupID inside the string literal: a value
                // ab'c is sent as ab''c.
                string sql = @"SELECT [Id]
                                  ,[MemId]
                                  ,[GroupId]
                                  ,[DateCreated]
                                  ,[DateUpdated]
                              FROM [dbo].[tbl_GroupDetails_Model]
                            WHERE        (GroupId = '" + dr["GroupID"].ToString().Replace("'", "''") + "')";


                // Tables[0] exists even when no rows match, so a group with no details reaches the
                // MemId check below with Rows.Count of 0.
                DataTable table = db.SelectDb(sql).Tables[0];

                // The first detail row's MemId is enough: sp_groupdetaillist lists every member of
                // that member's group. A group with no detail rows gets an empty member list.
                var MemId = table.Rows.Count == 0 ? "" : table.Rows[0]["MemId"].ToString();

                // DbManager.Command copies this parameter's name and value into a provider
                // parameter. An empty MemId is sent as an empty string, not as NULL.
                SqlParameter[] parameters = new SqlParameter[] { new SqlParameter("@MemId", MemId) };
                // The outer foreach already enumerates the sp_group row collection it started
                // with, so pointing dt at the member table does not change which groups are
                // visited. From here on, dt holds the current group's member rows.
                dt = db.SelectDb_SP("[sp_groupdetaillist]", parameters).Tables[0];


                List<Controllers.MemberController.GroupModelVM> members = new List<Controllers.MemberController.GroupModelVM>();

                // Each row holds one member together with that member's family and co-maker
                // columns, and produces one GroupModelVM.
                foreach (DataRow dr2 in dt.Rows)
                {
                    // The member's creation date follows the same empty-or-reformat rule as the
                    // group dates.
                    var DateCreated2 = dr2["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr2["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                    string BO_Status = dr2["BO_Status"].ToString() == "true" ? "1" : "0";


                    Controllers.MemberController.GroupModelVM member = new();


                    // Columns are copied as text, and a DBNull column becomes an empty string. If
                    // the procedure stops returning one of these column names, the DataRow indexer
                    // throws ArgumentException.
                    member.Fullname = dr2["Fullname"].ToString();
                    member.Fname = dr2["Fname"].ToString();
                    member.Lname = dr2["Lname"].ToString();
                    member.Mname = dr2["Mname"].ToString();
                    member.Suffix = dr2["Suffix"].ToString();
                    member.Age = dr2["Age"].ToString();
                    member.Barangay = dr2["Barangay"].ToString();
                    member.City = dr2["City"].ToString();
                    member.Civil_Status = dr2["Civil_Status"].ToString();
                    member.Cno = dr2["Cno"].ToString();
                    member.House_Stats = dr2["House_Stats"].ToString();
                    member.Country = dr2["Country"].ToString();
                    member.DOB = dr2["DOB"].ToString();
                    member.EmailAddress = dr2["EmailAddress"].ToString();
                    member.Gender = dr2["Gender"].ToString();
                    member.HouseNo = dr2["HouseNo"].ToString();
                    member.HouseStatusId = dr2["HouseStatusId"].ToString();
                    member.Co_HouseStatusId = dr2["Co_HouseStatusId"].ToString();
                    member.POB = dr2["POB"].ToString();
                    member.Province = dr2["Province"].ToString();
                    member.MemId = dr2["MemId"].ToString();
                    // Status is read from the MemberStatus column, not from a column named Status.
                    member.Status = dr2["MemberStatus"].ToString();
                    member.DateCreated = DateCreated2;
                    member.YearsStay = dr2["YearsStay"].ToString();
                    member.ZipCode = dr2["ZipCode"].ToString();
                    member.ElectricBill = dr2["ElectricBill"].ToString();
                    member.WaterBill = dr2["WaterBill"].ToString();

                    member.OtherBills = dr2["OtherBills"].ToString();
                    member.DailyExpenses = dr2["DailyExpenses"].ToString();
                    member.Emp_Status = dr2["Emp_Status"].ToString();
                    member.BO_Status = BO_Status;
                    member.OtherSOC = dr2["OtherSOC"].ToString();
                    member.MonthlySalary = dr2["MonthlySalary"].ToString();
                    member.CompanyName = dr2["CompanyName"].ToString();
                    member.CompanyAddress = dr2["CompanyAddress"].ToString();
                    member.YOS = dr2["YOS"].ToString();
                    member.JobDescription = dr2["JobDescription"].ToString();
                    //#Family

                    string F_NOD = dr2["Fam_NOD"].ToString() == "" ? "0" : dr2["Fam_NOD"].ToString();
                    // Like F_NOD just above, these numeric family fields fall back to the text "0"
                    // when empty, so a member without family data shows 0 rather than a blank.
                    string F_YOS = dr2["Fam_YOS"].ToString() == "" ? "0" : dr2["Fam_YOS"].ToString();
                    string F_Age = dr2["Fam_Age"].ToString() == "" ? "0" : dr2["Fam_Age"].ToString();
                    string F_Emp_Status = dr2["Fam_EmpStatus"].ToString() == "" ? "0" : dr2["Fam_EmpStatus"].ToString();
                    // Unlike the numeric fields, an empty family birth date stays "". Otherwise it
                    // is reformatted like the other dates.
                    string F_DOB = dr2["Fam_DOB"].ToString() == "" ? "" : Convert.ToDateTime(dr2["Fam_DOB"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                    member.F_Fname = dr2["Fam_Fname"].ToString();
                    member.F_Lname = dr2["Fam_Lname"].ToString();
                    member.F_Mname = dr2["Fam_Mname"].ToString();
                    member.F_Suffix = dr2["Fam_Suffix"].ToString();
                    member.F_RTTB = dr2["Fam_RTTB"].ToString();
                    member.F_NOD = F_NOD;
                    member.F_CompanyName = dr2["Fam_CompanyName"].ToString();
                    member.F_YOS = F_YOS;
                    // The family member's job is taken from the Position column.
                    member.F_Job = dr2["Position"].ToString();
                    member.F_Emp_Status = F_Emp_Status;
                    member.F_Age = F_Age;
                    member.F_DOB = F_DOB;
                    // FamId is also the key for the children query below. An empty FamId is
                    // matched literally as ''.
                    member.FamId = dr2["FamId"].ToString();



                    // One query per member fetches the children linked to this member's family
                    // row.
                    string sqlChild = @"SELECT        Id, Fname, Mname, Lname, Age, NOS, FamId, Status, DateCreated, DateUpdated
                            FROM            tbl_ChildInfo_Model
                            WHERE        (FamId = '" + dr2["FamId"].ToString().Replace("'", "''") + "')";


                    DataTable dtChild = db.SelectDb(sqlChild).Tables[0];


                    List<AuthSystem.Models.ChildModel> children = new List<AuthSystem.Models.ChildModel>();

                    // Each child row becomes one ChildModel. Only the names, Age, NOS and FamId
                    // are carried over.
                    foreach (DataRow drChild in dtChild.Rows)
                    {

                        AuthSystem.Models.ChildModel child = new AuthSystem.Models.ChildModel();
                        child.Fname = drChild["Fname"].ToString();
                        child.Lname = drChild["Lname"].ToString();
                        child.Mname = drChild["Mname"].ToString();
                        // A null Age is read as 0.
                        child.Age = drChild["Age"].ToString() == "" ? 0 : int.Parse(drChild["Age"].ToString());
                        // Child Age text that is not a whole number makes int.Parse throw
                        // FormatException, which ends the whole method.
                        child.NOS = drChild["NOS"].ToString();
                        child.FamId = drChild["FamId"].ToString();
                        children.Add(child);
                    }



                    member.Child = children;



                    // The two inner joins on tbl_Status_Model resolve B_status and Status to
                    // names. A business whose B_status or Status has no matching tbl_Status_Model
                    // row is left out of the result.
                    string sqlBusiness = @"SELECT        tbl_BusinessInformation_Model.Id, tbl_BusinessInformation_Model.BusinessName, tbl_BusinessInformation_Model.BusinessAddress, tbl_BusinessInformation_Model.YOB, tbl_BusinessInformation_Model.NOE, 
                         tbl_BusinessInformation_Model.Salary, tbl_BusinessInformation_Model.VOS, tbl_BusinessInformation_Model.AOS, tbl_BusinessInformation_Model.DateCreated, tbl_BusinessInformation_Model.DateUpdated, 
                         tbl_BusinessInformation_Model.BIID, tbl_Status_Model.Name AS Business_Status, tbl_Status_Model_1.Name AS Status, tbl_BusinessInformation_Model.BusinessType,tbl_BusinessInformation_Model.B_status AS B_statusID,tbl_BusinessInformation_Model.FilesUploaded

                        FROM            tbl_BusinessInformation_Model INNER JOIN
                                                 tbl_Status_Model ON tbl_BusinessInformation_Model.B_status = tbl_Status_Model.Id INNER JOIN
                         tbl_Status_Model AS tbl_Status_Model_1 ON tbl_BusinessInformation_Model.Status = tbl_Status_Model_1.Id
                                        WHERE        (MemId = '" + dr2["MemId"].ToString().Replace("'", "''") + "')";



                    DataTable dtBusiness = db.SelectDb(sqlBusiness).Tables[0];





                    List<Controllers.MemberController.BusinessModelVM> businesses = new List<Controllers.MemberController.BusinessModelVM>();

                    // Each business row becomes one BusinessModelVM, with its numeric columns
                    // parsed and its upload paths split into files.
                    foreach (DataRow drBusiness in dtBusiness.Rows)
                    {

                        Controllers.MemberController.BusinessModelVM business = new();
                        business.BusinessName = drBusiness["BusinessName"].ToString();
                        business.BusinessType = drBusiness["BusinessType"].ToString();


                        business.BusinessAddress = drBusiness["BusinessAddress"].ToString();
                        business.B_statusID = drBusiness["B_statusID"].ToString();
                        // YOB and NOE go through int.Parse, and Salary, VOS and AOS go through
                        // decimal.Parse under the current culture. A null value is read as 0.
                        business.YOB = drBusiness["YOB"].ToString() == "" ? 0 : int.Parse(drBusiness["YOB"].ToString());
                        business.NOE = drBusiness["NOE"].ToString() == "" ? 0 : int.Parse(drBusiness["NOE"].ToString());
                        business.Salary = drBusiness["Salary"].ToString() == "" ? 0 : decimal.Parse(drBusiness["Salary"].ToString());
                        business.VOS = drBusiness["VOS"].ToString() == "" ? 0 : decimal.Parse(drBusiness["VOS"].ToString());
                        business.AOS = drBusiness["AOS"].ToString() == "" ? 0 : decimal.Parse(drBusiness["AOS"].ToString());
                        // BusinessFiles starts empty, so a business without uploads still gets a
                        // non-null, empty list.
                        List<AuthSystem.Models.FileModel> BusinessFiles = new List<AuthSystem.Models.FileModel>();
                        business.B_status = drBusiness["Business_Status"].ToString();
                        // FilesUploaded holds several paths joined by '|'. For example,
                        // "a.jpg|b.pdf" gives two FileModel entries. The empty check keeps a blank
                        // column from producing one entry with an empty path.
                        if (!string.IsNullOrEmpty(drBusiness["FilesUploaded"].ToString()))
                        {
                            string[] FilesUploaded = drBusiness["FilesUploaded"].ToString().Split('|');
                            // Split keeps empty pieces, so "a.jpg|" yields a second entry whose
                            // path is "".
                            for (int x = 0; x < FilesUploaded.Length; x++)
                            {
                                AuthSystem.Models.FileModel file = new AuthSystem.Models.FileModel();
                                file.FilePath = FilesUploaded[x];
                                BusinessFiles.Add(file);
                            }
                        }
                        business.BusinessFiles = BusinessFiles;
                        businesses.Add(business);
                    }



                    // Only MotorVehicles is selected. Each tbl_AssetsProperties_Model row for the
                    // member becomes one AssetsModel.
                    string sqlAssets = @"SELECT        MotorVehicles FROM            tbl_AssetsProperties_Model
                                        WHERE        (MemId = '" + dr2["MemId"].ToString().Replace("'", "''") + "')";


                    DataTable dtAssets = db.SelectDb(sqlAssets).Tables[0];


                    List<AuthSystem.Models.AssetsModel> assets = new List<AuthSystem.Models.AssetsModel>();


                    foreach (DataRow drAsset in dtAssets.Rows)
                    {

                        AuthSystem.Models.AssetsModel asset = new AuthSystem.Models.AssetsModel();

                        asset.MotorVehicles = drAsset["MotorVehicles"].ToString();


                        assets.Add(asset);
                    }




                    // Each tbl_Property_Model row for the member becomes one PropertyDetailsModel
                    // holding only the Property text.
                    string sqlProperty = @"SELECT     Property  FROM   tbl_Property_Model
                                        WHERE        (MemId = '" + dr2["MemId"].ToString().Replace("'", "''") + "')";


                    DataTable dtProperty = db.SelectDb(sqlProperty).Tables[0];




                    List<AuthSystem.Models.PropertyDetailsModel> properties = new List<AuthSystem.Models.PropertyDetailsModel>();

                    foreach (DataRow drProperty in dtProperty.Rows)
                    {

                        AuthSystem.Models.PropertyDetailsModel property = new AuthSystem.Models.PropertyDetailsModel();
                        property.Property = drProperty["Property"].ToString();
                        properties.Add(property);
                    }

                    // Only BankName and Address are copied into BankModel, although more columns
                    // are selected.
                    string sqlBank = @"SELECT        BankName, Address, DateCreated, DateUpdated, BankID, Status, MemId
                                        FROM            tbl_BankAccounts_Model
                                        WHERE        (MemId = '" + dr2["MemId"].ToString().Replace("'", "''") + "')";


                    DataTable dtBank = db.SelectDb(sqlBank).Tables[0];




                    List<AuthSystem.Models.BankModel> banks = new List<AuthSystem.Models.BankModel>();

                    foreach (DataRow drBank in dtBank.Rows)
                    {

                        AuthSystem.Models.BankModel bank = new AuthSystem.Models.BankModel();
                        bank.BankName = drBank["BankName"].ToString();
                        bank.Address = drBank["Address"].ToString();
                        banks.Add(bank);
                    }

                    // Appliances are reached through the member's applications:
                    // tbl_Application_Model links MemId to NAID, and the tbl_Appliance_Model rows
                    // sharing that NAID are returned. A member with two applications therefore
                    // gets the appliances of both.
                    string sqlAppliances = @"SELECT        tbl_Appliance_Model.Brand, tbl_Appliance_Model.Description, tbl_Appliance_Model.NAID
                         FROM            tbl_Application_Model INNER JOIN
                         tbl_Member_Model ON tbl_Application_Model.MemId = tbl_Member_Model.MemId INNER JOIN
                         tbl_Appliance_Model ON tbl_Application_Model.NAID = tbl_Appliance_Model.NAID
                                        WHERE        (tbl_Member_Model.MemId = '" + dr2["MemId"].ToString().Replace("'", "''") + "')";

                    DataTable dtAppliances = db.SelectDb(sqlAppliances).Tables[0];



                    List<AuthSystem.Models.ApplianceModel> appliances = new List<AuthSystem.Models.ApplianceModel>();

                    foreach (DataRow drAppliance in dtAppliances.Rows)
                    {

                        AuthSystem.Models.ApplianceModel appliance = new AuthSystem.Models.ApplianceModel();
                        // The Description column fills the Appliances property.
                        appliance.Appliances = drAppliance["Description"].ToString();
                        appliance.Brand = drAppliance["Brand"].ToString();
                        appliance.NAID = drAppliance["NAID"].ToString();
                        appliances.Add(appliance);
                    }


                    // The inner joins turn Type and Status ids into TypeName and a status name. An
                    // upload whose Type or Status has no match in those tables is dropped.
                    string sqlFiles = @"SELECT        tbl_fileupload_Model.MemId, tbl_fileupload_Model.FileName, tbl_fileupload_Model.FilePath, tbl_TypesModel.TypeName, tbl_Status_Model.Name AS Status
                         FROM            tbl_fileupload_Model INNER JOIN
                         tbl_TypesModel ON tbl_fileupload_Model.Type = tbl_TypesModel.Id INNER JOIN
                         tbl_Status_Model ON tbl_fileupload_Model.Status = tbl_Status_Model.Id
                                        WHERE        (tbl_fileupload_Model.MemId = '" + dr2["MemId"].ToString().Replace("'", "''") + "')";
                    // Loads this member's uploads from tbl_fileupload_Model, which are separate
                    // from the '|'-joined BusinessFiles paths above.
                    DataTable dtFiles = db.SelectDb(sqlFiles).Tables[0];


                    List<AuthSystem.Models.FileModel> files = new List<AuthSystem.Models.FileModel>();

                    if (dtFiles.Rows.Count != 0)
                    {
                        foreach (DataRow drFile in dtFiles.Rows)
                        {
                            AuthSystem.Models.FileModel memberFile = new AuthSystem.Models.FileModel();
                            memberFile.FileName = drFile["FileName"].ToString();
                            memberFile.FilePath = drFile["FilePath"].ToString();
                            memberFile.FileType = drFile["TypeName"].ToString();
                            files.Add(memberFile);
                        }
                    }

                    // Files holds the member's own uploads. Co-maker uploads go to Co_Files
                    // further down.
                    member.Files = files;


                    member.Property = properties;
                    member.Appliances = appliances;
                    member.Bank = banks;
                    member.Assets = assets;
                    // The five lists are assigned even when empty, so each collection property is
                    // never left null by this method.
                    member.Business = businesses;



                    // The filter uses the group's application (NAID), not anything about this
                    // member. Every member of the same group therefore receives the same GroupLoan
                    // list.
                    var application = GetApplicationListFilter(dr["NAID"].ToString());


                    // GetApplicationListFilter is called once per member, and nothing is cached
                    // between members. This loop copies each returned application into an
                    // ApplicationVM2, renaming TermsOfPayment to Terms and Interest to
                    // InterestRate.
                    List<Controllers.MemberController.ApplicationVM2> GroupLoan = new();

                    for (int i = 0; i < application.Count; i++)
                    {
                        Controllers.MemberController.ApplicationVM2 application1 = new();
                        application1.LoanAmount = application[i].LoanAmount;
                        application1.Terms = application[i].TermsOfPayment;
                        application1.InterestRate = application[i].Interest;
                        application1.LoanType = application[i].LoanType;
                        application1.LoanTypeID = application[i].LoanTypeID;

                        application1.LDID = application[i].LDID;
                        application1.NameOfTerms = application[i].NameOfTerms;

                        application1.CI_ApprovedBy = application[i].CI_ApprovedBy;
                        application1.CI_ApprovalDate = application[i].CI_ApprovalDate;
                        application1.ReleasingDate = application[i].ReleasingDate;

                        application1.DeclineDate = application[i].DeclineDate;
                        application1.DeclinedBy = application[i].DeclinedBy;

                        application1.App_ApprovedBy_1 = application[i].App_ApprovedBy_1;
                        application1.App_ApprovalDate_1 = application[i].App_ApprovalDate_1;
                        application1.App_ApprovedBy_2 = application[i].App_ApprovedBy_2;
                        application1.App_ApprovalDate_2 = application[i].App_ApprovalDate_2;
                        application1.App_Note = application[i].App_Note;
                        application1.App_Notedby = application[i].App_Notedby;
                        application1.App_NotedDate = application[i].App_NotedDate;

                        application1.CreatedBy = application[i].CreatedBy;
                        application1.SubmittedBy = application[i].SubmittedBy;
                        application1.DateSubmitted = application[i].DateSubmitted;
                        application1.ReleasedBy = application[i].ReleasedBy;
                        application1.ModeOfRelease = application[i].ModeOfRelease;
                        application1.ModeOfReleaseReference = application[i].ModeOfReleaseReference;
                        application1.Courerier = application[i].Courerier;
                        application1.CourierCNo = application[i].CourierCNo;
                        application1.CourerierName = application[i].CourerierName;
                        application1.Denomination = application[i].Denomination;
                        application1.AreaName = application[i].AreaName;
                        application1.Remarks = application[i].Remarks;

                        application1.ApprovedLoanAmount = application[i].ApprovedLoanAmount;
                        application1.ApprovedTermsOfPayment = application[i].ApprovedTermsOfPayment;
                        application1.Days = application[i].Days;
                        
                        GroupLoan.Add(application1);
                    }

                    // GroupLoan keeps the order in which GetApplicationListFilter returned the
                    // applications.
                    member.GroupLoan = GroupLoan;
                    member.Co_Fname = dr2["Co_Fname"].ToString();
                    member.Co_Mname = dr2["Co_Mname"].ToString();
                    member.Co_Lname = dr2["Lnam"].ToString();
                    member.Co_Suffix = dr2["Co_Suffix"].ToString();
                    member.Co_Gender = dr2["Co_Gender"].ToString();
                    // An empty Co_DOB becomes "0.00". Other values are written date-only as
                    // yyyy-MM-dd, unlike the time-stamped dates above.
                    var Co_DOB = dr2["Co_DOB"].ToString() == "" ? "0.00" : Convert.ToDateTime(dr2["Co_DOB"].ToString()).ToString("yyyy-MM-dd");
                    member.Co_DOB = Co_DOB;
                    member.Co_POB = dr2["Co_POB"].ToString();
                    member.Co_Age = dr2["Co_Age"].ToString();
                    member.Co_Cno = dr2["Co_Cno"].ToString();
                    // Co_Civil_Status and Co_Province (two lines below) read the CivilStatus and
                    // Region columns.
                    member.Co_Civil_Status = dr2["CivilStatus"].ToString();
                    member.Co_EmailAddress = dr2["Co_EmailAddress"].ToString();
                    member.Co_HouseNo = dr2["Co_HouseNo"].ToString();
                    member.Co_Barangay = dr2["Co_Barangay"].ToString();
                    member.Co_City = dr2["Co_City"].ToString();
                    member.Co_Province = dr2["Region"].ToString();
                    member.Co_Country = dr2["Co_Country"].ToString();
                    member.Co_ZipCode = dr2["Co_ZipCode"].ToString();

                    // Co_YearsStay comes from Co_YOS, while the co-maker's years at work come from
                    // the separate Coj_YOS column.
                    member.Co_YearsStay = dr2["Co_YOS"].ToString();
                    member.Co_RTTB = dr2["Co_RTTB"].ToString();
                    member.CMID = dr2["CMID"].ToString();
                    member.Co_JobDescription = dr2["Co_JobDescription"].ToString();
                  
                    member.Coj_YOS = dr2["Coj_YOS"].ToString();

                    member.Co_CompanyName = dr2["Co_CompanyName"].ToString();
                    member.Co_CompanyAddress = dr2["Co_CompanyAddress"].ToString();
                    member.Co_MonthlySalary = dr2["Co_MonthlySalary"].ToString();
                    member.Co_OtherSOC = dr2["Co_OtherSOC"].ToString();
                    member.Co_Emp_Status = dr2["Co_Emp_Status"].ToString();
                    // Co_BO_Status is copied as raw text, with none of the "1"/"0" mapping applied
                    // to the member's BO_Status.
                    member.Co_BO_Status = dr2["Co_BO_Status"].ToString();
                    member.Co_House_Stats = dr2["Co_House_Stats"].ToString();

                    //------- Co-Maker File

                    string sqlCoMakerFiles = @"SELECT        tbl_CoMakerFileUpload_Model.Id, tbl_CoMakerFileUpload_Model.CMID, tbl_CoMakerFileUpload_Model.FileName, tbl_CoMakerFileUpload_Model.FilePath, tbl_CoMakerFileUpload_Model.DateCreated, 
                         tbl_TypesModel.TypeName, tbl_CoMakerFileUpload_Model.Status
                            FROM            tbl_CoMakerFileUpload_Model INNER JOIN
                         tbl_TypesModel ON tbl_CoMakerFileUpload_Model.Status = tbl_TypesModel.Id
                                        WHERE        (tbl_CoMakerFileUpload_Model.CMID = '" + dr2["CMID"].ToString().Replace("'", "''") + "')";
                    DataTable dtCoMakerFiles = db.SelectDb(sqlCoMakerFiles).Tables[0];


                    List<AuthSystem.Models.FileModel> coMakerFiles = new List<AuthSystem.Models.FileModel>();

                    if (dtCoMakerFiles.Rows.Count != 0)
                    {
                        // Each co-maker upload row becomes a FileModel with its name, path and
                        // type name.
                        foreach (DataRow drCoMakerFile in dtCoMakerFiles.Rows)
                        {
                            AuthSystem.Models.FileModel coMakerFile = new AuthSystem.Models.FileModel();
                            coMakerFile.FileName = drCoMakerFile["FileName"].ToString();
                            coMakerFile.FilePath = drCoMakerFile["FilePath"].ToString();
                            coMakerFile.FileType = drCoMakerFile["TypeName"].ToString();
                            coMakerFiles.Add(coMakerFile);
                        }
                    }

                    // Co_Files is assigned even when the co-maker has no uploads, giving an empty
                    // list.
                    member.Co_Files = coMakerFiles;



                    // Members are added in the row order of sp_groupdetaillist.
                    members.Add(member);

                }
                // The member list is attached only after every member row of this group has been
                // expanded.
                item.MemberList = members;

                list.Add(item);
            }




            // Groups come back in sp_group row order.
            return list;
        }

        /// <summary>
        /// Returns one GroupApp per sp_GroupApps row and runs no further queries, so it does much
        /// less database work than GetGroupListMember.
        /// </summary>
        public List<Controllers.GroupController.GroupApp> GetGroupList()
        {
            List<Controllers.GroupController.GroupApp> list = new List<Controllers.GroupController.GroupApp>();

            DataTable dt = db.SelectDb_SP("sp_GroupApps").Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                // Each nullable date becomes "" when empty and is otherwise reformatted to
                // yyyy-MM-dd HH:mm:ss under the current culture, as in GetGroupListMember.
                var DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                var DateApproval = dr["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                var CI_ApprovalDate = dr["CI_ApprovalDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                var ReleasingDate = dr["ReleasingDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["ReleasingDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                var DeclineDate = dr["DeclineDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["DeclineDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                var App_ApprovalDate_1 = dr["App_ApprovalDate_1"].ToString() == "" ? "" : Convert.ToDateTime(dr["App_ApprovalDate_1"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                var App_ApprovalDate_2 = dr["App_ApprovalDate_2"].ToString() == "" ? "" : Convert.ToDateTime(dr["App_ApprovalDate_2"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                var App_NotedDate = dr["App_NotedDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["App_NotedDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                var DateSubmitted = dr["DateSubmitted"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateSubmitted"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");



                Controllers.GroupController.GroupApp item = new();
                item.GroupName = dr["GroupName"].ToString();
                item.GroupId = dr["GroupId"].ToString();
                item.MemId = dr["MemId"].ToString();
                item.DateCreated = DateCreated;
                item.DateApproval = DateApproval;
                item.Remarks = dr["Remarks"].ToString();
                item.NAID = dr["NAID"].ToString();
                item.Status = dr["Status"].ToString();
                item.StatusId = dr["StatusId"].ToString();
                item.Mem_status = dr["Mem_status"].ToString();
                item.Borrower = dr["Borrower"].ToString();
                item.RefNo = dr["RefNo"].ToString();
                // AreaName and Cno read the Area and BorrowerCno columns, which have different
                // names from the properties.
                item.AreaName = dr["Area"].ToString();
                item.Cno = dr["BorrowerCno"].ToString();
                item.CoBorrower = dr["CoBorrower"].ToString();
                item.Co_Cno = dr["Co_Cno"].ToString();

                item.CI_ApprovalDate = CI_ApprovalDate;
                item.CI_ApprovedBy = dr["CI_ApprovedBy"].ToString();
                item.ReleasingDate = ReleasingDate;

                item.DeclineDate = DeclineDate;
                item.DeclinedBy = dr["DeclinedBy"].ToString();

                item.App_ApprovedBy_1 = dr["App_ApprovedBy_1"].ToString();
                item.App_ApprovalDate_1 = App_ApprovalDate_1;
                item.App_ApprovedBy_2 = dr["App_ApprovedBy_2"].ToString();
                item.App_ApprovalDate_2 = App_ApprovalDate_2;
                item.App_Note = dr["App_Note"].ToString();
                item.App_Notedby = dr["App_Notedby"].ToString();
                item.App_NotedDate = App_NotedDate;
                item.CreatedBy = dr["CreatedBy"].ToString();
                item.SubmittedBy = dr["SubmittedBy"].ToString();
                item.DateSubmitted = DateSubmitted;
                item.ReleasedBy = dr["ReleasedBy"].ToString();



                

                item.LDID = dr["LDID"].ToString();
                item.LoanAmount = dr["LoanAmount"].ToString();
                item.LoanType = dr["LoanTypeName"].ToString();
                item.LoanTypeID = dr["LoanTypeID"].ToString();

                // The rate is suffixed as display text: InterestRate 5 gives "5 Percentage", and
                // an empty rate gives " Percentage".
                item.Interest = dr["InterestRate"].ToString() + " Percentage";
                // Terms and days are joined into one display string: TermsOfPayment 12 with Days
                // 30 gives "12 30 Days".
                item.TermsOfPayment = dr["TermsOfPayment"].ToString() + " " + dr["Days"].ToString() + " Days";
                item.ModeOfRelease = dr["ModeOfRelease"].ToString();
                item.NameOfTerms = dr["NameOfTerms"].ToString();

                
                item.ModeOfReleaseReference = dr["ModeOfReleaseReference"].ToString();
                item.Courerier = dr["Courerier"].ToString();
                item.CourierCNo = dr["CourierCNo"].ToString();
                item.CourerierName = dr["CourerierName"].ToString();

                item.Denomination = dr["Denomination"].ToString();

                item.ApprovedLoanAmount = dr["ApprovedLoanAmount"].ToString();
                item.ApprovedTermsOfPayment = dr["ApprovedTermsOfPayment"].ToString();
                // Days is also stored on its own, unformatted, alongside the composed
                // TermsOfPayment text.
                item.Days = dr["Days"].ToString();

                list.Add(item);
            }
            // Rows come back in the order returned by sp_GroupApps.
            return list;
        }
    }
}
