/*
 * Loads loan-application, member, co-maker, field-officer, ID-type and loan-formula data from SQL
 * Server and maps each DataRow into string-heavy view models. GetApplicationMemberFilterList
 * starts from one stored-procedure row per member of an application, then runs a series of
 * follow-up queries keyed by FamId, MemId, CMID or the application id and calls
 * GetApplicationListFilter for the loan entries. GetFieldOfficer follows the same pattern, taking
 * officer rows from one procedure and then fetching each officer's files and areas. All methods
 * share the class's db helper, and GetIDTypeList also writes the class-level sql field. Nulls read
 * through ToString become empty strings, which is why most fields test for "" before converting.
 */
using AuthSystem.Models;
using ObsaVel.Controllers;
using static ObsaVel.Controllers.FieldOfficerController;
using static ObsaVel.Controllers.MemberController;
using static ObsaVel.Controllers.TermsController;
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
        /// Returns one MemberModelVM per row of sp_MemberDetailsVM for the given application id, or
        /// an empty list when the procedure returns no rows. Each row costs eight more queries plus
        /// a GetApplicationListFilter call, so the work grows with the row count. The asset,
        /// appliance and loan lists are filtered only by ApplicationId, so every returned member
        /// gets the same contents in those three lists.
        /// </summary>
        public List<MemberController.MemberModelVM> GetApplicationMemberFilterList(string ApplicationId)
        {
            List<MemberController.MemberModelVM> list = new List<MemberController.MemberModelVM>();
            // The application id is the only value passed as a real SQL parameter here; the later
            // queries build their filters by string concatenation instead.
            IDataParameter[] param = new IDataParameter[]
                               {
                                   new SqlParameter("@ApplicationID",ApplicationId)
                               };
            // Only the first table of the returned DataSet is read. Every column name used below
            // must exist in that result, because the DataRow string indexer throws
            // ArgumentException for an unknown column.
            DataTable tblMemberDetailsResults = db.SelectDb_SP("sp_MemberDetailsVM", param).Tables[0];

            foreach (DataRow dr in tblMemberDetailsResults.Rows)
            {
                // A DBNull reads as "" through ToString, so a null or empty date stays "". Any
                // other value is parsed with Convert.ToDateTime under the current culture and
                // rewritten in 24-hour "yyyy-MM-dd HH:mm:ss" form. Text that doesn't parse throws
                // FormatException and aborts the whole list.
                string DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                string dob = dr["DOB"].ToString() == "" ? "" : Convert.ToDateTime(dr["DOB"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                // Only the exact lowercase text "true" is turned into "1". Every other value,
                // including "" for null, is passed through as it reads.
                string bo_Status = dr["BO_Status"].ToString() == "true" ? "1" : dr["BO_Status"].ToString();
                // Most member columns are copied straight across as strings. Status comes from the
                // MemberStatus column and F_Job from Position. The four family numeric fields NOD,
                // YOS, EmpStatus and Age become "0" rather than "" when empty, while empty text
                // fields stay "".
                MemberController.MemberModelVM data = new MemberController.MemberModelVM()
                {
                    Fullname = dr["Fullname"].ToString(),
                    Fname = dr["Fname"].ToString(),
                    Lname = dr["Lname"].ToString(),
                    Mname = dr["Mname"].ToString(),
                    Suffix = dr["Suffix"].ToString(),
                    Age = dr["Age"].ToString(),
                    Barangay = dr["Barangay"].ToString(),
                    City = dr["City"].ToString(),
                    Civil_Status = dr["Civil_Status"].ToString(),
                    Cno = dr["Cno"].ToString(),
                    House_Stats = dr["House_Stats"].ToString(),
                    HouseStatusId = dr["HouseStatusId"].ToString(),
                    Country = dr["Country"].ToString(),
                    DOB = dob,
                    EmailAddress = dr["EmailAddress"].ToString(),
                    Gender = dr["Gender"].ToString(),
                    HouseNo = dr["HouseNo"].ToString(),
                    POB = dr["POB"].ToString(),
                    Province = dr["Province"].ToString(),
                    MemId = dr["MemId"].ToString(),
                    Status = dr["MemberStatus"].ToString(),
                    DateCreated = DateCreated,
                    YearsStay = dr["YearsStay"].ToString(),
                    ZipCode = dr["ZipCode"].ToString(),
                    ElectricBill = dr["ElectricBill"].ToString(),
                    WaterBill = dr["WaterBill"].ToString(),
                    OtherBills = dr["OtherBills"].ToString(),
                    DailyExpenses = dr["DailyExpenses"].ToString(),
                    Emp_Status = dr["Emp_Status"].ToString(),
                    BO_Status = bo_Status,
                    OtherSOC = dr["OtherSOC"].ToString(),
                    MonthlySalary = dr["MonthlySalary"].ToString(),
                    CompanyName = dr["CompanyName"].ToString(),
                    YOS = dr["YOS"].ToString(),
                    JobDescription = dr["JobDescription"].ToString(),
                    F_Fname = dr["Fam_Fname"].ToString(),
                    F_Lname = dr["Fam_Lname"].ToString(),
                    F_Mname = dr["Fam_Mname"].ToString(),
                    F_Suffix = dr["Fam_Suffix"].ToString(),
                    F_RTTB = dr["Fam_RTTB"].ToString(),
                    F_NOD = dr["Fam_NOD"].ToString() == "" ? "0" : dr["Fam_NOD"].ToString(),
                    F_CompanyName = dr["Fam_CompanyName"].ToString(),
                    F_YOS = dr["Fam_YOS"].ToString() == "" ? "0" : dr["Fam_YOS"].ToString(),
                    F_Job = dr["Position"].ToString(),
                    F_Emp_Status = dr["Fam_EmpStatus"].ToString() == "" ? "0" : dr["Fam_EmpStatus"].ToString(),
                    F_Age = dr["Fam_Age"].ToString() == "" ? "0" : dr["Fam_Age"].ToString(),
                    F_DOB = dr["Fam_DOB"].ToString() == "" ? "" : Convert.ToDateTime(dr["Fam_DOB"].ToString()).ToString("yyyy-MM-dd HH:mm:ss"),
                    FamId = dr["FamId"].ToString(),
                    ApplicationStatus = dr["ApplicationStatus"].ToString()
                };
                // Fetches the children linked to this row's family id. Single quotes are doubled
                // before the id goes into the quoted literal, so a value such as O'Neil stays
                // inside the string. An empty FamId makes the filter FamId = '', which matches
                // only rows whose FamId is empty.
                string sqlChild = @"SELECT        Id, Fname, Mname, Lname, Age, NOS, FamId, Status, DateCreated, DateUpdated
                            FROM            tbl_ChildInfo_Model
                            WHERE        (FamId = '" + dr["FamId"].ToString().Replace("'", "''") + "')";
                DataTable dtChild = db.SelectDb(sqlChild).Tables[0];
                List<ChildModel> Child = new List<ChildModel>();
                foreach (DataRow dr1 in dtChild.Rows)
                {
                    // An empty Age becomes 0. Anything else goes through int.Parse, so non-integer
                    // text such as "12.5" throws FormatException.
                    ChildModel childModel = new ChildModel()
                    {
                        Fname = dr1["Fname"].ToString(),
                        Lname = dr1["Lname"].ToString(),
                        Mname = dr1["Mname"].ToString(),
                        Age = dr1["Age"].ToString() == "" ? 0 : int.Parse(dr1["Age"].ToString()),
                        NOS = dr1["NOS"].ToString(),
                        FamId = dr1["FamId"].ToString()
                    };
                    Child.Add(childModel);
                }
                // The child list is attached even when it is empty, so data.Child is never left
                // null by this method.
                data.Child = Child;

                // Joins the status table twice: once to resolve B_status into a name
                // (Business_Status) and once, under the alias tbl_Status_Model_1, to resolve the
                // record's Status. Because both joins are inner, a business whose B_status or
                // Status has no matching status row is left out.
                string sqlBusiness = @"SELECT        tbl_BusinessInformation_Model.Id, tbl_BusinessInformation_Model.BusinessName, tbl_BusinessInformation_Model.BusinessAddress, tbl_BusinessInformation_Model.YOB, tbl_BusinessInformation_Model.NOE, 
                         tbl_BusinessInformation_Model.Salary, tbl_BusinessInformation_Model.VOS, tbl_BusinessInformation_Model.AOS, tbl_BusinessInformation_Model.DateCreated, tbl_BusinessInformation_Model.DateUpdated, 
                         tbl_BusinessInformation_Model.BIID, tbl_Status_Model.Name AS Business_Status, tbl_Status_Model_1.Name AS Status, tbl_BusinessInformation_Model.BusinessType,tbl_BusinessInformation_Model.B_status AS B_statusID,tbl_BusinessInformation_Model.FilesUploaded

                        FROM            tbl_BusinessInformation_Model INNER JOIN
                                                 tbl_Status_Model ON tbl_BusinessInformation_Model.B_status = tbl_Status_Model.Id INNER JOIN
                         tbl_Status_Model AS tbl_Status_Model_1 ON tbl_BusinessInformation_Model.Status = tbl_Status_Model_1.Id
                                        WHERE        (tbl_BusinessInformation_Model.MemId = '" + dr["MemId"].ToString().Replace("'", "''") + "')";
                DataTable dtBusiness = db.SelectDb(sqlBusiness).Tables[0];
                List<BusinessModelVM> Business = new List<BusinessModelVM>();
                foreach (DataRow dr2 in dtBusiness.Rows)
                {
                    // An empty numeric column becomes 0. Otherwise int.Parse or decimal.Parse runs
                    // under the current culture, and bad text throws and stops the method.
                    BusinessModelVM businessModelVM = new BusinessModelVM()
                    {
                        BusinessName = dr2["BusinessName"].ToString(),
                        BusinessType = dr2["BusinessType"].ToString(),
                        BusinessAddress = dr2["BusinessAddress"].ToString(),
                        B_statusID = dr2["B_statusID"].ToString(),
                        YOB = dr2["YOB"].ToString() == "" ? 0 : int.Parse(dr2["YOB"].ToString()),
                        NOE = dr2["NOE"].ToString() == "" ? 0 : int.Parse(dr2["NOE"].ToString()),
                        Salary = dr2["Salary"].ToString() == "" ? 0 : decimal.Parse(dr2["Salary"].ToString()),
                        VOS = dr2["VOS"].ToString() == "" ? 0 : decimal.Parse(dr2["VOS"].ToString()),
                        AOS = dr2["AOS"].ToString() == "" ? 0 : decimal.Parse(dr2["AOS"].ToString())
                    };
                    List<FileModel> businessFiles = new List<FileModel>();
                    // B_status receives the resolved status name, while B_statusID, set above,
                    // keeps the raw id from the business row.
                    businessModelVM.B_status = dr2["Business_Status"].ToString();
                    // FilesUploaded is split on '|' with StringSplitOptions.None, so empty pieces
                    // are kept. For example, "a.pdf||b.pdf" gives three FileModels, and the middle
                    // one has an empty path. An empty column gives none.
                    if (!string.IsNullOrEmpty(dr2["FilesUploaded"].ToString()))
                    {
                        // A value with no '|' becomes exactly one FileModel holding the whole
                        // string. Only values that contain the separator go through Split.
                        if (dr2["FilesUploaded"].ToString().Contains("|"))
                        {
                            string[] filePaths = dr2["FilesUploaded"].ToString().Split('|', StringSplitOptions.None);
                            for (int i = 0; i < filePaths.Length; i++)
                            {
                                FileModel fileModel = new FileModel();
                                fileModel.FilePath = filePaths[i];
                                businessFiles.Add(fileModel);
                            }
                        }
                        else
                        {
                            FileModel item = new FileModel
                            {
                                FilePath = dr2["FilesUploaded"].ToString()
                            };
                            businessFiles.Add(item);
                        }
                    }

                    // BusinessFiles is always assigned, and it is empty when FilesUploaded is null
                    // or empty.
                    businessModelVM.BusinessFiles = businessFiles;
                    Business.Add(businessModelVM);
                }

                //Assets
                string sqlAssets = @"SELECT    distinct    MotorVehicles FROM            tbl_AssetsProperties_Model inner join 
tbl_LoanDetails_Model on tbl_AssetsProperties_Model.MemId = tbl_LoanDetails_Model.MemId inner join
tbl_Application_Model on tbl_LoanDetails_Model.NAID = tbl_Application_Model.NAID
                                        WHERE        tbl_Application_Model.NAID = '" + ApplicationId?.Replace("'", "''") + "'";
                // The asset query reaches assets through loan details that share the member id and
                // whose NAID matches the application. It filters by ApplicationId, not by this
                // row's MemId. DISTINCT collapses repeated MotorVehicles values that the joins
                // would otherwise produce once per matching loan-detail row. A null ApplicationId
                // concatenates as "" and matches NAID = ''.
                DataTable dtAssets = db.SelectDb(sqlAssets).Tables[0];
                List<AssetsModel> Assets = new List<AssetsModel>();
                foreach (DataRow dr3 in dtAssets.Rows)
                {
                    AssetsModel assetsModel = new AssetsModel()
                    {
                        MotorVehicles = dr3["MotorVehicles"].ToString()
                    };
                    Assets.Add(assetsModel);
                }

                //Property
                string sqlProperty = @"SELECT     Property  FROM   tbl_Property_Model
                                        WHERE        (MemId = '" + dr["MemId"].ToString().Replace("'", "''") + "')";
                // Each property row for this member becomes one PropertyDetailsModel carrying only
                // the Property text.
                DataTable dtProperty = db.SelectDb(sqlProperty).Tables[0];
                List<PropertyDetailsModel> Property = new List<PropertyDetailsModel>();
                foreach (DataRow drProperty in dtProperty.Rows)
                {
                    PropertyDetailsModel propertyModel = new PropertyDetailsModel()
                    {
                        Property = drProperty["Property"].ToString()
                    };
                    Property.Add(propertyModel);
                }

                //Bank
                string sqlBankDetails = @"SELECT        BankName, Address, DateCreated, DateUpdated, BankID, Status, MemId
                                        FROM            tbl_BankAccounts_Model
                                        WHERE        (MemId = '" + dr["MemId"].ToString().Replace("'", "''") + "')";
                // The query selects several bank columns, but only BankName and Address are copied
                // into each BankModel.
                DataTable dtBankDetails = db.SelectDb(sqlBankDetails).Tables[0];
                List<BankModel> Bank = new List<BankModel>();
                foreach (DataRow dr4 in dtBankDetails.Rows)
                {
                    BankModel bankModel = new BankModel()
                    {
                        BankName = dr4["BankName"].ToString(),
                        Address = dr4["Address"].ToString()
                    };
                    Bank.Add(bankModel);
                }

                //Appliances
                string sqlAppliance = @"SELECT        tbl_Appliance_Model.Brand, tbl_Appliance_Model.Description, tbl_Appliance_Model.NAID
                         FROM            tbl_Application_Model INNER JOIN
                         tbl_Member_Model ON tbl_Application_Model.MemId = tbl_Member_Model.MemId INNER JOIN
                         tbl_Appliance_Model ON tbl_Application_Model.NAID = tbl_Appliance_Model.NAID
                                        WHERE       tbl_Application_Model.NAID ='" + ApplicationId?.Replace("'", "''") + "'";
                // Appliances are tied to the application by NAID. The inner join through the
                // member table means an application whose MemId has no member row yields no
                // appliances. The Description column lands in the Appliances property.
                DataTable dtAppliances = db.SelectDb(sqlAppliance).Tables[0];
                List<ApplianceModel> Appliances = new List<ApplianceModel>();
                foreach (DataRow dr5 in dtAppliances.Rows)
                {
                    ApplianceModel applianceModel = new ApplianceModel
                    {
                        Appliances = dr5["Description"].ToString(),
                        Brand = dr5["Brand"].ToString(),
                        NAID = dr5["NAID"].ToString()
                    };
                    Appliances.Add(applianceModel);
                }

                //File
                string sqlFile = @"SELECT        tbl_fileupload_Model.MemId, tbl_fileupload_Model.FileName, tbl_fileupload_Model.FilePath, tbl_TypesModel.TypeName, tbl_Status_Model.Name AS Status
                         FROM            tbl_fileupload_Model INNER JOIN
                         tbl_TypesModel ON tbl_fileupload_Model.Type = tbl_TypesModel.Id INNER JOIN
                         tbl_Status_Model ON tbl_fileupload_Model.Status = tbl_Status_Model.Id
                                        WHERE        (tbl_fileupload_Model.MemId = '" + dr["MemId"].ToString().Replace("'", "''") + "')";
                // Member files are joined to type and status lookups. FileType receives the type
                // name, and a file whose Type or Status id has no lookup row is left out.
                DataTable dtFile = db.SelectDb(sqlFile).Tables[0];

                List<FileModel> Files = new List<FileModel>();
                if (dtFile.Rows.Count != 0)
                {
                    foreach (DataRow dr6 in dtFile.Rows)
                    {
                        FileModel file = new FileModel
                        {
                            FileName = dr6["FileName"].ToString(),
                            FilePath = dr6["FilePath"].ToString(),
                            FileType = dr6["TypeName"].ToString()
                        };
                        Files.Add(file);
                    }
                }
                // All per-member lists are attached to the view model before the loan and co-maker
                // details are filled in.
                data.Files = Files;
                data.Property = Property;
                data.Appliances = Appliances;
                data.Bank = Bank;
                data.Assets = Assets;
                data.Business = Business;

                // Re-fetched on every member row with the same ApplicationId. Each entry is copied
                // field by field into ApplicationVM2. Three fields change names on the way:
                // TermsOfPayment becomes Terms, Interest becomes InterestRate, and TermsOfPayment
                // also feeds nothing else here.
                var applications = GetApplicationListFilter(ApplicationId);
                List<ApplicationVM2> individualLoans = new List<ApplicationVM2>();
                for (int j = 0; j < applications.Count; j++)
                {
                    ApplicationVM2 applicationVM = new ApplicationVM2
                    {
                        LoanAmount = applications[j].LoanAmount,
                        Terms = applications[j].TermsOfPayment,
                        InterestRate = applications[j].Interest,
                        LoanType = applications[j].LoanType,
                        LoanTypeID = applications[j].LoanTypeID,
                        LDID = applications[j].LDID,
                        CI_ApprovedBy = applications[j].CI_ApprovedBy,
                        CI_ApprovalDate = applications[j].CI_ApprovalDate,
                        ReleasingDate = applications[j].ReleasingDate,
                        DeclineDate = applications[j].DeclineDate,
                        DeclinedBy = applications[j].DeclinedBy,
                        App_ApprovedBy_1 = applications[j].App_ApprovedBy_1,
                        App_ApprovalDate_1 = applications[j].App_ApprovalDate_1,
                        App_ApprovedBy_2 = applications[j].App_ApprovedBy_2,
                        App_ApprovalDate_2 = applications[j].App_ApprovalDate_2,
                        App_Note = applications[j].App_Note,
                        App_Notedby = applications[j].App_Notedby,
                        App_NotedDate = applications[j].App_NotedDate,
                        CreatedBy = applications[j].CreatedBy,
                        SubmittedBy = applications[j].SubmittedBy,
                        DateSubmitted = applications[j].DateSubmitted,
                        ReleasedBy = applications[j].ReleasedBy,
                        NameOfTerms = applications[j].NameOfTerms,
                        ModeOfRelease = applications[j].ModeOfRelease,
                        ModeOfReleaseReference = applications[j].ModeOfReleaseReference,
                        Courerier = applications[j].Courerier,
                        CourierCNo = applications[j].CourierCNo,
                        CourerierName = applications[j].CourerierName,
                        Denomination = applications[j].Denomination,
                        AreaName = applications[j].AreaName,
                        Remarks = applications[j].Remarks,
                        ApprovedLoanAmount = applications[j].ApprovedLoanAmount,
                        ApprovedTermsOfPayment = applications[j].ApprovedTermsOfPayment,
                        Days = applications[j].Days,
                    };
                    individualLoans.Add(applicationVM);
                }
                // IndividualLoan is always set; it holds one ApplicationVM2 per element that
                // GetApplicationListFilter returned.
                data.IndividualLoan = individualLoans;
                // TermsOfPayment and Purpose are read from the member row itself, separately from
                // the per-loan Terms values above.
                data.TermsOfPayment = dr["TermsOfPayment"].ToString();
                data.Purpose = dr["Purpose"].ToString();


                // Co-maker details come from the same procedure row. Several source columns carry
                // different names from their targets: Lnam feeds Co_Lname, CivilStatus feeds
                // Co_Civil_Status, Region feeds Co_Province and Co_YOS feeds Co_YearsStay.
                data.Co_Fname = dr["Co_Fname"].ToString();
                data.Co_Mname = dr["Co_Mname"].ToString();
                data.Co_Lname = dr["Lnam"].ToString();
                data.Co_Suffix = dr["Co_Suffix"].ToString();
                data.Co_Gender = dr["Co_Gender"].ToString();
                // An empty co-maker birth date yields "0.00". Any other value is formatted
                // date-only as "yyyy-MM-dd", unlike the member dates, which include the time.
                string Co_dob = dr["Co_DOB"].ToString() == "" ? "0.00" : Convert.ToDateTime(dr["Co_DOB"].ToString()).ToString("yyyy-MM-dd");
                data.Co_DOB = Co_dob;
                data.Co_POB = dr["Co_POB"].ToString();
                data.Co_Age = dr["Co_Age"].ToString();
                data.Co_Cno = dr["Co_Cno"].ToString();
                data.Co_Civil_Status = dr["CivilStatus"].ToString();
                data.Co_EmailAddress = dr["Co_EmailAddress"].ToString();
                data.Co_HouseNo = dr["Co_HouseNo"].ToString();
                data.Co_Barangay = dr["Co_Barangay"].ToString();
                data.Co_City = dr["Co_City"].ToString();
                data.Co_Province = dr["Region"].ToString();
                data.Co_Country = dr["Co_Country"].ToString();
                data.Co_ZipCode = dr["Co_ZipCode"].ToString();
                data.Co_YearsStay = dr["Co_YOS"].ToString();
                data.Co_RTTB = dr["Co_RTTB"].ToString();
                data.CMID = dr["CMID"].ToString();
                data.Co_JobDescription = dr["Co_JobDescription"].ToString();
                data.Coj_YOS = dr["Coj_YOS"].ToString();
                data.Co_CompanyName = dr["Co_CompanyName"].ToString();
                data.Co_CompanyAddress = dr["Co_CompanyAddress"].ToString();
                data.Co_MonthlySalary = dr["Co_MonthlySalary"].ToString();
                data.Co_OtherSOC = dr["Co_OtherSOC"].ToString();
                data.Co_Emp_Status = dr["Co_Emp_Status"].ToString();
                data.Co_BO_Status = dr["Co_BO_Status"].ToString();
                data.Co_House_Stats = dr["Co_House_Stats"].ToString();
                data.CompanyAddress = dr["CompanyAddress"].ToString();


                data.Co_HouseStatusId = dr["Co_HouseStatusId"].ToString();

                // Co-maker files are filtered by CMID, with quotes doubled as in the other
                // queries. The join matches the upload's Status column against tbl_TypesModel.Id,
                // so TypeName is the name of the type whose id equals that Status.
                string sqlfile = @"SELECT        tbl_CoMakerFileUpload_Model.Id, tbl_CoMakerFileUpload_Model.CMID, tbl_CoMakerFileUpload_Model.FileName, tbl_CoMakerFileUpload_Model.FilePath, tbl_CoMakerFileUpload_Model.DateCreated, 
                         tbl_TypesModel.TypeName, tbl_CoMakerFileUpload_Model.Status
                            FROM            tbl_CoMakerFileUpload_Model INNER JOIN
                         tbl_TypesModel ON tbl_CoMakerFileUpload_Model.Status = tbl_TypesModel.Id
                                        WHERE        (tbl_CoMakerFileUpload_Model.CMID = '" + dr["CMID"].ToString().Replace("'", "''") + "')";
                DataTable dtfile = db.SelectDb(sqlfile).Tables[0];

                List<FileModel> Co_Files = new List<FileModel>();
                if (dtfile.Rows.Count != 0)
                {
                    foreach (DataRow dr7 in dtfile.Rows)
                    {
                        FileModel file = new FileModel
                        {
                            FileName = dr7["FileName"].ToString(),
                            FilePath = dr7["FilePath"].ToString(),
                            FileType = dr7["TypeName"].ToString()
                        };
                        Co_Files.Add(file);
                    }
                }

                // Co_Files is assigned even when no rows matched, so it is an empty list rather
                // than null.
                data.Co_Files = Co_Files;
                // Each member is added only after all of its sub-queries have finished. An
                // exception in any of them therefore loses the whole result, not just that member.
                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// Returns one FoVM per row of sp_FieldOfficerDetails, which takes no parameters. Each
        /// officer costs two more queries: one for their files and one for their areas. When the
        /// procedure returns no rows, the result is an empty list.
        /// </summary>
        public List<FoVM> GetFieldOfficer()
        {
            List<FoVM> list = new List<FoVM>();
            DataTable tblFieldOfficerResults = db.SelectDb_SP("sp_FieldOfficerDetails").Tables[0];
            foreach (DataRow dr in tblFieldOfficerResults.Rows)
            {
                // Created and updated dates are reformatted as in the member list, with "" kept
                // for null. DOB, by contrast, is copied below as its raw ToString text.
                string DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                string DateUpdated = dr["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                // Fullname joins first, middle and last names with single spaces and leaves out
                // Suffix. An empty middle name therefore gives a double space, so "A", "" and "B"
                // become "A  B".
                FoVM model = new FoVM()
                {
                    FOID = dr["FOID"].ToString(),
                    Id = dr["Id"].ToString(),
                    DateCreated = DateCreated,
                    DateUpdated = DateUpdated,
                    Status = dr["Status"].ToString(),

                    Country = dr["Country"].ToString(),
                    Region = dr["Region"].ToString(),
                    City = dr["City"].ToString(),
                    StatusId = dr["StatusId"].ToString(),

                    Barangay = dr["Barangay"].ToString(),
                    HouseNo = dr["HouseNo"].ToString(),
                    EmailAddress = dr["EmailAddress"].ToString(),
                    Cno = dr["Cno"].ToString(),
                    CivilStatus = dr["CivilStatus"].ToString(),
                    POB = dr["POB"].ToString(),
                    Age = dr["Age"].ToString(),
                    DOB = dr["DOB"].ToString(),
                    Gender = dr["Gender"].ToString(),
                    Fullname = dr["Fname"].ToString() + " " + dr["Mname"].ToString() + " " + dr["Lname"].ToString(),
                    Fname = dr["Fname"].ToString(),
                    Lname = dr["Lname"].ToString(),
                    Mname = dr["Mname"].ToString(),
                    Suffix = dr["Suffix"].ToString()
                };

                // Loads the file records belonging to this officer's FOID, with single quotes in
                // the id doubled.
                string sqlFiles = @"SELECT        Id, FOID, FilePath, FileType, DateCreated
                                FROM            tbl_FOFile_Model
                                        WHERE        (FOID= '" + dr["FOID"].ToString().Replace("'", "''") + "')";
                DataTable dt = db.SelectDb(sqlFiles).Tables[0];

                List<FileModel> Files = new List<FileModel>();
                string fpath = "";
                // Each file row becomes a FileModel with only FilePath set. When there are no
                // rows, Files ends up as an empty list.
                foreach (DataRow dr1 in dt.Rows)
                {
                    FileModel file = new FileModel();
                    if (dt.Rows.Count != 0)
                    {
                        fpath = dr1["FilePath"].ToString();
                        file.FilePath = fpath;
                    }
                    else
                    {
                        file.FilePath = "";
                    }
                    Files.Add(file);
                }

                model.Files = Files;

                // Government ID numbers, the chosen ID type and the image paths are copied from
                // the officer row after the file list is built.
                model.SSS = dr["SSS"].ToString();
                model.PagIbig = dr["PagIbig"].ToString();
                model.PhilHealth = dr["PhilHealth"].ToString();
                model.IdNum = dr["ID_Number"].ToString();
                model.IDType_Name = dr["IDType_Name"].ToString();
                model.TypeID = dr["TypeID"].ToString();
                model.ProfilePath = dr["ProfilePath"].ToString();
                model.FrontID_Path = dr["FrontID_Path"].ToString();
                model.BackID_Path = dr["BackID_Path"].ToString();

                // This query names the JalbeBex database explicitly, so it runs against that
                // catalog whatever the connection's default is.
                string sql = @"SELECT [Id]
                                      ,[Area]
                                      ,[City]
                                      ,[FOID]
                                      ,[Status]
                                      ,[DateCreated]
                                      ,[DateUpdated]
                                      ,[AreaID]
                                  FROM [JalbeBex].[dbo].[tbl_Area_Model] where FOID='" + dr["FOID"].ToString().Replace("'", "''") + "'";
                // Fetches every area assigned to this officer, matched by FOID.
                DataTable dtArea = db.SelectDb(sql).Tables[0];

                // One area row gives "Area City" with no trailing comma. Several rows are
                // concatenated as "Area City," with no space after each comma, so (North, X) and
                // (South, Y) give "North X,South Y,". No rows leave "".
                string areaName = "";
                foreach (DataRow dr1 in dtArea.Rows)
                {


                    if (dtArea.Rows.Count == 1)
                    {
                        areaName = dr1["Area"].ToString() + " " + dr1["City"].ToString();
                    }
                    else
                    {

                        areaName = areaName + dr1["Area"].ToString() + " " + dr1["City"].ToString() + ",";
                    }


                }
                // arealists ends up as a single display string built from the area rows, not as a
                // collection.
                model.arealists = areaName;


                list.Add(model);
            }



            return list;
        }
        /// <summary>
        /// Stores its query in the class-level sql field rather than a local variable, so that
        /// field holds this statement after the call. The Id column is selected but not copied, so
        /// each IDTypeModel carries only Type and TypeID.
        /// </summary>
        public List<IDTypeModel> GetIDTypeList()
        {
            sql = $@"SELECT [Id]
                          ,[Type]
                          ,[TypeID]
                      FROM [dbo].[tbl_IDType_Model]";
            DataTable tblIDTypeResults = db.SelectDb(sql).Tables[0];

            List<IDTypeModel> list = new List<IDTypeModel>();

            foreach (DataRow dr in tblIDTypeResults.Rows)
            {
                IDTypeModel data = new IDTypeModel()
                {
                    Type = dr["Type"].ToString(),
                    TypeID = dr["TypeID"].ToString(),

                };

                list.Add(data);
            }
            return list;
        }
        /// <summary>
        /// Returns one FormulaVM per row of sp_getformula. The APFID column becomes FormulaID, and
        /// the Formula text is copied unchanged without being parsed or checked.
        /// </summary>
        public List<FormulaVM> GetLoanFormulaList()
        {
            List<FormulaVM> list = new List<FormulaVM>();
            DataTable tblformula = db.SelectDb_SP("sp_getformula").Tables[0];

            foreach (DataRow dr in tblformula.Rows)
            {
                string formula = dr["Formula"].ToString();
                FormulaVM formulaVM = new FormulaVM()
                {
                    FormulaID = dr["APFID"].ToString(),
                    Formula = formula
                };
                list.Add(formulaVM);
            }
            return list;
        }
    }
}
