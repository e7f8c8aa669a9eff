-- The database of the loan and collection app (JalbeBex): tables, views and stored procedures, T-SQL for SQL Server.

CREATE TABLE tbl_Notifications_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Actions varchar(500),
    DateCreated datetime,
    Module varchar(100),
    Name varchar(200),
    UserId varchar(50),
    isRead varchar(10),
    Reference varchar(100)
)
GO
CREATE TABLE tbl_Status_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Name varchar(100)
)
GO
CREATE TABLE tbl_UserType_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    UserType varchar(100)
)
GO
CREATE TABLE tbl_FieldOfficer_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    FOID varchar(50),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Suffix varchar(20),
    Gender varchar(20),
    Age varchar(10),
    DOB varchar(20),
    POB varchar(100),
    CivilStatus varchar(50),
    Cno varchar(50),
    EmailAddress varchar(100),
    HouseNo varchar(100),
    Barangay varchar(100),
    City varchar(100),
    Region varchar(100),
    Country varchar(100),
    SSS varchar(50),
    PagIbig varchar(50),
    PhilHealth varchar(50),
    TypeID varchar(50),
    ID_Number varchar(50),
    ProfilePath varchar(300),
    FrontID_Path varchar(300),
    BackID_Path varchar(300),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_FOFile_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    FOID varchar(50),
    FilePath varchar(300),
    FileType varchar(50),
    DateCreated datetime
)
GO
CREATE TABLE tbl_User_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Username varchar(100),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Cno varchar(50),
    Address varchar(300),
    Status int,
    UserTypeId int,
    UserId varchar(50),
    ProfilePath varchar(300),
    FOID varchar(50),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_Module_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    module_name varchar(100),
    module_code varchar(50),
    module_category varchar(100),
    created_by varchar(100),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_UserModule_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    user_id varchar(50),
    module_code varchar(50),
    CreatedBy varchar(100),
    DateCreated datetime,
    DateUpdated datetime
)
GO

CREATE TABLE tbl_Settings_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    MonthlyTarget decimal(18,2),
    DisplayReset int,
    CompanyCno varchar(50),
    CompanyAddress varchar(300),
    CompanyEmail varchar(100)
)
GO
CREATE TABLE tbl_Holiday_Model (
    HolidayID INTEGER IDENTITY(1,1) PRIMARY KEY,
    HolidayName varchar(200),
    Date datetime,
    Location varchar(200),
    RepeatYearly varchar(10),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_TypesModel (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    TypeName varchar(100)
)
GO
CREATE TABLE tbl_TermsTypeOfCollection_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    TypeOfCollection varchar(50),
    Value int
)
GO
CREATE TABLE tbl_IDType_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Type varchar(100),
    TypeID varchar(50)
)
GO
CREATE TABLE tbl_Formula_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    APFID varchar(50),
    Formula varchar(100)
)
GO
CREATE TABLE tbl_MonthlyReference_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    ReferenceNo varchar(50),
    DateCreated datetime
)
GO
CREATE TABLE tbl_LoanType_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    LoanTypeID varchar(50),
    LoanTypeName varchar(100),
    Savings decimal(18,2),
    LoanAmount_Min decimal(18,2),
    LoanAmount_Max decimal(18,2),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_TermsOfPayment_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    TopId varchar(50),
    NameOfTerms varchar(100),
    LoanTypeId varchar(50),
    CollectionTypeId int,
    Days int,
    InterestRate decimal(18,4),
    InterestType varchar(50),
    IR_TypeID int,
    APFID varchar(50),
    NoAdvancePayment int,
    NotarialFeeOrigin varchar(50),
    Loan_amount_Lessthan_Value decimal(18,2),
    LessThanNotarialAmount decimal(18,4),
    LALV_TypeID int,
    Loan_amount_GreaterEqual_Value decimal(18,2),
    GreaterThanEqualNotarialAmount decimal(18,4),
    LAGEF_TypeID int,
    LoanInsuranceAmount decimal(18,4),
    LoanI_TypeID int,
    LifeInsuranceAmount decimal(18,4),
    LifeI_TypeID int,
    DeductInterest int,
    OldFormula int,
    InterestApplied varchar(50),
    Status int
)
GO
CREATE TABLE tbl_Member_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    MemId varchar(50),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Suffix varchar(20),
    Cno varchar(50),
    Barangay varchar(100),
    City varchar(100),
    Province varchar(100),
    Country varchar(100),
    ZipCode varchar(20),
    HouseNo varchar(100),
    HouseStatusId int,
    YearsStay varchar(20),
    Gender varchar(20),
    Age varchar(10),
    DOB datetime,
    POB varchar(100),
    Civil_Status varchar(50),
    EmailAddress varchar(100),
    ElectricBill decimal(18,2),
    WaterBill decimal(18,2),
    OtherBills decimal(18,2),
    DailyExpenses decimal(18,2),
    Emp_Status varchar(50),
    BO_Status varchar(10),
    OtherSOC varchar(200),
    MonthlySalary decimal(18,2),
    CompanyName varchar(200),
    CompanyAddress varchar(300),
    YOS varchar(20),
    JobDescription varchar(200),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_FamBackground_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    FamId varchar(50),
    MemId varchar(50),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Suffix varchar(20),
    DOB datetime,
    Age varchar(10),
    NOD varchar(10),
    YOS varchar(20),
    EmpStatus varchar(50),
    RTTB varchar(50),
    CompanyName varchar(200),
    Position varchar(100)
)
GO
CREATE TABLE tbl_ChildInfo_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    FamId varchar(50),
    Fname varchar(100),
    Mname varchar(100),
    Lname varchar(100),
    Age int,
    NOS varchar(100),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_BusinessInformation_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    BIID varchar(50),
    MemId varchar(50),
    BusinessName varchar(200),
    BusinessType varchar(100),
    BusinessAddress varchar(300),
    YOB int,
    NOE int,
    Salary decimal(18,2),
    VOS decimal(18,2),
    AOS decimal(18,2),
    B_status int,
    Status int,
    FilesUploaded varchar(1000),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_AssetsProperties_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    MemId varchar(50),
    MotorVehicles varchar(200)
)
GO
CREATE TABLE tbl_Property_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    MemId varchar(50),
    Property varchar(200)
)
GO
CREATE TABLE tbl_BankAccounts_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    BankID varchar(50),
    MemId varchar(50),
    BankName varchar(200),
    Address varchar(300),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_Appliance_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    NAID varchar(50),
    Brand varchar(100),
    Description varchar(200)
)
GO
CREATE TABLE tbl_fileupload_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    MemId varchar(50),
    FileName varchar(200),
    FilePath varchar(300),
    Type int,
    Status int
)
GO
CREATE TABLE tbl_CoMakerFileUpload_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    CMID varchar(50),
    FileName varchar(200),
    FilePath varchar(300),
    Status int,
    DateCreated datetime
)
GO
CREATE TABLE tbl_Group_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    GroupID varchar(50),
    GroupName varchar(100),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_GroupDetails_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    GroupId varchar(50),
    MemId varchar(50),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_CoMaker_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    CMID varchar(50),
    MemId varchar(50),
    Fname varchar(100),
    Mname varchar(100),
    Lnam varchar(100),
    Suffi varchar(20),
    Cno varchar(50),
    Gender varchar(20),
    Age varchar(10),
    DOB datetime,
    POB varchar(100),
    CivilStatus varchar(50),
    EmailAddress varchar(100),
    HouseNo varchar(100),
    HouseStatusId int,
    Barangay varchar(100),
    City varchar(100),
    Region varchar(100),
    Country varchar(100),
    ZipCode varchar(20),
    YOS varchar(20),
    RTTB varchar(50),
    JobDescription varchar(200),
    Job_YOS varchar(20),
    CompanyName varchar(200),
    CompanyAddress varchar(300),
    MonthlySalary decimal(18,2),
    OtherSOC varchar(200),
    Emp_Status varchar(50),
    BO_Status varchar(10)
)
GO
CREATE TABLE tbl_MemberSavings_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    MemId varchar(50),
    TotalSavingsAmount decimal(18,2),
    UsedSavings decimal(18,2)
)
GO
CREATE TABLE tbl_Area_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    AreaID varchar(50),
    Area varchar(100),
    City varchar(1000),
    FOID varchar(50),
    Status int,
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_Application_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    NAID varchar(50),
    MemId varchar(50),
    RefNo varchar(50),
    Status int,
    Remarks varchar(500),
    CI_Status varchar(50),
    DateCreated datetime,
    DateApproval datetime,
    DateSubmitted datetime,
    SubmittedBy varchar(50),
    CreatedBy varchar(50),
    CI_ApprovedBy varchar(50),
    CI_ApprovalDate datetime,
    DeclinedBy varchar(50),
    DeclineDate datetime,
    App_ApprovedBy_1 varchar(50),
    App_ApprovalDate_1 datetime,
    App_ApprovedBy_2 varchar(50),
    App_ApprovalDate_2 datetime,
    App_Note varchar(500),
    App_Notedby varchar(50),
    App_NotedDate datetime,
    ReleasedBy varchar(50),
    ReleasingDate datetime
)
GO
CREATE TABLE tbl_LoanDetails_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    LDID varchar(50),
    NAID varchar(50),
    MemId varchar(50),
    GroupId varchar(50),
    LoanAmount decimal(18,2),
    LoanTypeID varchar(50),
    TermsOfPayment varchar(50),
    Purpose varchar(300),
    ApprovedLoanAmount decimal(18,2),
    ApprovedTermsOfPayment varchar(50),
    ApprovedDailyAmountDue decimal(18,2),
    ApprovedAdvancePayment decimal(18,2),
    ApprovedNotarialFee decimal(18,2),
    ApproveedInterest decimal(18,2),
    ApprovedReleasingAmount decimal(18,2),
    ModeOfRelease varchar(50),
    ModeOfReleaseReference varchar(100),
    Courerier varchar(100),
    CourierCNo varchar(50),
    CourerierName varchar(100),
    Denomination varchar(100),
    DateCreated datetime,
    DateUpdated datetime
)
GO
CREATE TABLE tbl_LoanHistory_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    NAID varchar(50),
    MemId varchar(50),
    RefNo varchar(50),
    LoanAmount decimal(18,2),
    Savings decimal(18,2),
    Penalty decimal(18,2),
    OutstandingBalance decimal(18,2),
    DueDate datetime,
    DateOfFullPayment datetime,
    DateReleased datetime,
    Status int,
    DateCreated datetime
)
GO

CREATE TABLE tbl_CollectionModel (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    RefNo varchar(50),
    DateCreated datetime
)
GO
CREATE TABLE tbl_CollectionStatus_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Status varchar(50)
)
GO
CREATE TABLE tbl_CollectionArea_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    AreaId varchar(50),
    Area_RefNo varchar(50),
    CollectionRefNo varchar(50),
    Collection_Status int,
    FieldExpenses decimal(18,2),
    Printed_Status int,
    Denomination varchar(200),
    Remarks varchar(500)
)
GO
-- The itemised expenses of a field officer's collection: "description,amount" pairs separated by '|'.
CREATE TABLE tbl_FieldExpenses_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Area_RefNo varchar(50),
    AreaId varchar(50),
    FOID varchar(50),
    FieldExpenses varchar(1000)
)
GO
CREATE TABLE tbl_Collection_AreaMember_Model (
    Id INTEGER IDENTITY(1,1) PRIMARY KEY,
    Area_RefNo varchar(50),
    NAID varchar(50),
    AdvancePayment decimal(18,2),
    AdvanceStatus int,
    Savings decimal(18,2),
    LapsePayment decimal(18,2),
    CollectedAmount decimal(18,2),
    DateCollected datetime,
    Payment_Status int,
    Payment_Method varchar(50)
)
GO

CREATE PROCEDURE sp_NotificationList
AS
SELECT Id, Actions, DateCreated, Module, Name, UserId, isRead, Reference
FROM tbl_Notifications_Model
ORDER BY Id DESC
GO
CREATE PROCEDURE sp_userlist
AS
SELECT tbl_User_Model.Id AS id, tbl_User_Model.Username, tbl_User_Model.Fname, tbl_User_Model.Lname, tbl_User_Model.Mname,
    tbl_User_Model.Cno, tbl_User_Model.Address, tbl_Status_Model.Name AS Status, tbl_UserType_Model.UserType,
    tbl_User_Model.UserTypeId, tbl_User_Model.DateCreated, tbl_User_Model.DateUpdated, tbl_User_Model.UserId,
    tbl_User_Model.ProfilePath, tbl_User_Model.FOID, tbl_FieldOfficer_Model.Fname AS FO_Fname, tbl_FieldOfficer_Model.Lname AS FO_Lname
FROM tbl_User_Model
    LEFT JOIN tbl_Status_Model ON tbl_Status_Model.Id = tbl_User_Model.Status
    LEFT JOIN tbl_UserType_Model ON tbl_UserType_Model.Id = tbl_User_Model.UserTypeId
    LEFT JOIN tbl_FieldOfficer_Model ON tbl_FieldOfficer_Model.FOID = tbl_User_Model.FOID
GO
CREATE PROCEDURE sp_userModuleList
AS
SELECT tbl_Module_Model.module_name, tbl_UserModule_Model.module_code, tbl_Module_Model.module_category,
    CONCAT(tbl_User_Model.Fname, ' ', tbl_User_Model.Lname) AS Fullname, tbl_UserModule_Model.CreatedBy,
    tbl_UserModule_Model.user_id, tbl_UserModule_Model.DateCreated, tbl_UserModule_Model.DateUpdated
FROM tbl_UserModule_Model
    INNER JOIN tbl_Module_Model ON tbl_Module_Model.module_code = tbl_UserModule_Model.module_code
    LEFT JOIN tbl_User_Model ON tbl_User_Model.UserId = tbl_UserModule_Model.user_id
GO
CREATE PROCEDURE sp_modulelist
AS
SELECT module_name, module_code, module_category, created_by, DateCreated, DateUpdated
FROM tbl_Module_Model
GO
CREATE PROCEDURE sp_settingslist
AS
SELECT Id, MonthlyTarget, DisplayReset, CompanyCno, CompanyAddress, CompanyEmail
FROM tbl_Settings_Model
GO
CREATE PROCEDURE GetHolidayList
AS
SELECT HolidayID, HolidayName, Date, Location, RepeatYearly, Status, DateCreated, DateUpdated
FROM tbl_Holiday_Model
GO
CREATE PROCEDURE sp_CollectionType
AS
SELECT Id, TypeOfCollection
FROM tbl_TermsTypeOfCollection_Model
GO
CREATE PROCEDURE sp_getformula
AS
SELECT APFID, Formula
FROM tbl_Formula_Model
GO
CREATE PROCEDURE GetMonthlyProcedure
AS
SELECT Id, ReferenceNo, DateCreated
FROM tbl_MonthlyReference_Model
GO
CREATE PROCEDURE sp_LoanTypes
AS
SELECT LoanTypeID, LoanTypeName, Savings, LoanAmount_Min, LoanAmount_Max, Status, DateCreated, DateUpdated
FROM tbl_LoanType_Model
GO
CREATE PROCEDURE sp_termslist
AS
SELECT TopId, NameOfTerms, LoanTypeId
FROM tbl_TermsOfPayment_Model
GO
CREATE PROCEDURE sp_TermsFilterByLoanTypeID @LoanTypeId varchar(50)
AS
SELECT terms.NameOfTerms, terms.LoanTypeId, collection.TypeOfCollection, terms.TopId, terms.Days AS Terms,
    terms.InterestRate, ir.TypeName AS IR_Type, terms.APFID, tbl_Formula_Model.Formula, terms.NoAdvancePayment,
    terms.NotarialFeeOrigin, terms.LessThanNotarialAmount, lalv.TypeName AS LALV_Type, terms.LALV_TypeID,
    terms.GreaterThanEqualNotarialAmount, lagef.TypeName AS LAGEF_Type, terms.LAGEF_TypeID,
    terms.LoanInsuranceAmount, loani.TypeName AS LoanI_Type, terms.LoanI_TypeID,
    terms.LifeInsuranceAmount, lifei.TypeName AS LifeI_Type, terms.LifeI_TypeID,
    terms.DeductInterest, terms.OldFormula, terms.InterestApplied, terms.CollectionTypeId AS TypeOfCollectionID, terms.Status
FROM tbl_TermsOfPayment_Model AS terms
    LEFT JOIN tbl_TermsTypeOfCollection_Model AS collection ON collection.Id = terms.CollectionTypeId
    LEFT JOIN tbl_Formula_Model ON tbl_Formula_Model.APFID = terms.APFID
    LEFT JOIN tbl_TypesModel AS ir ON ir.Id = terms.IR_TypeID
    LEFT JOIN tbl_TypesModel AS lalv ON lalv.Id = terms.LALV_TypeID
    LEFT JOIN tbl_TypesModel AS lagef ON lagef.Id = terms.LAGEF_TypeID
    LEFT JOIN tbl_TypesModel AS loani ON loani.Id = terms.LoanI_TypeID
    LEFT JOIN tbl_TypesModel AS lifei ON lifei.Id = terms.LifeI_TypeID
WHERE terms.LoanTypeId = @LoanTypeId
GO
CREATE PROCEDURE sp_creditList
AS
SELECT app.DateCreated, app.DateApproval, app.CI_ApprovalDate, app.ReleasingDate, app.Remarks, app.NAID, app.CI_Status,
    mem.Fname, mem.Mname, mem.Lname, mem.Suffix, mem.Cno, mem.MemId, loan.LoanAmount, loan.LoanTypeID, tbl_LoanType_Model.LoanTypeName,
    terms.NameOfTerms, terms.Days, lalv.TypeName AS LAL_Type, terms.LessThanNotarialAmount AS Loan_amount_Lessthan,
    lagef.TypeName AS LAG_Type, terms.GreaterThanEqualNotarialAmount AS Loan_amount_GreaterEqual,
    terms.LoanInsuranceAmount AS LoanInsurance, loani.TypeName AS LoanI_Type, terms.LifeInsuranceAmount AS LifeInsurance,
    lifei.TypeName AS LifeI_Type, terms.InterestRate, ir.TypeName AS IR_Type, tbl_Formula_Model.Formula
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_LoanType_Model ON tbl_LoanType_Model.LoanTypeID = loan.LoanTypeID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
    LEFT JOIN tbl_Formula_Model ON tbl_Formula_Model.APFID = terms.APFID
    LEFT JOIN tbl_TypesModel AS ir ON ir.Id = terms.IR_TypeID
    LEFT JOIN tbl_TypesModel AS lalv ON lalv.Id = terms.LALV_TypeID
    LEFT JOIN tbl_TypesModel AS lagef ON lagef.Id = terms.LAGEF_TypeID
    LEFT JOIN tbl_TypesModel AS loani ON loani.Id = terms.LoanI_TypeID
    LEFT JOIN tbl_TypesModel AS lifei ON lifei.Id = terms.LifeI_TypeID
GO
CREATE PROCEDURE GetLoanHistory
AS
SELECT hist.LoanAmount, hist.Savings, hist.Penalty, hist.OutstandingBalance AS OutStandingBalance, hist.DateReleased, hist.DueDate,
    hist.DateOfFullPayment, hist.DateCreated, hist.MemId, hist.RefNo, hist.NAID, mem.Fname, mem.Mname, mem.Lname, mem.Suffix,
    tbl_Status_Model.Name AS Status
FROM tbl_LoanHistory_Model AS hist
    LEFT JOIN tbl_Member_Model AS mem ON mem.MemId = hist.MemId
    LEFT JOIN tbl_Status_Model ON tbl_Status_Model.Id = hist.Status
GO
CREATE PROCEDURE GetPaymentHistory
AS
SELECT hist.MemId, paid.DateCollected AS DateCreated, hist.LoanAmount, hist.OutstandingBalance AS OutStandingBalance,
    paid.CollectedAmount AS PaidAmount, CONCAT(fo.Fname, ' ', fo.Lname) AS Collector, paid.DateCollected AS PaymentDate,
    paid.Payment_Method AS PaymentType, paid.LapsePayment AS Penalty
FROM tbl_Collection_AreaMember_Model AS paid
    INNER JOIN tbl_LoanHistory_Model AS hist ON hist.NAID = paid.NAID
    LEFT JOIN tbl_CollectionArea_Model AS area ON area.Area_RefNo = paid.Area_RefNo
    LEFT JOIN tbl_Area_Model ON tbl_Area_Model.AreaID = area.AreaId
    LEFT JOIN tbl_FieldOfficer_Model AS fo ON fo.FOID = tbl_Area_Model.FOID
GO
CREATE PROCEDURE GetLoanDetailsIndividual
AS
SELECT app.MemId, app.DateCreated, app.DateApproval, app.Remarks, app.NAID, tbl_Status_Model.Name AS Status, tbl_LoanType_Model.LoanTypeName,
    terms.NameOfTerms AS TermsOfPayment, loan.LoanAmount, loan.Purpose, loan.LDID, app.RefNo
FROM tbl_Application_Model AS app
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_Status_Model ON tbl_Status_Model.Id = app.Status
    LEFT JOIN tbl_LoanType_Model ON tbl_LoanType_Model.LoanTypeID = loan.LoanTypeID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
WHERE loan.GroupId IS NULL
GO
-- A loan application with its member, terms, approvals and the member's area, as the loan summaries read it.
CREATE VIEW vw_LoanSummary
AS
SELECT app.Status AS ApplicationStatus, mem.Fname, mem.Mname, mem.Lname, mem.Suffix, mem.Cno, mem.MemId, tbl_Area_Model.Area AS AreaName, tbl_Area_Model.AreaID, mem.City,
    savings.UsedSavings, savings.TotalSavingsAmount, app.NAID, app.DateCreated, app.DateSubmitted, app.CI_ApprovalDate, app.DeclineDate,
    app.App_ApprovalDate_1, app.App_ApprovalDate_2, app.App_NotedDate, app.ReleasingDate,
    ci.Username AS CI_ApprovedBy, app.CI_ApprovedBy AS CI_ApprovedBy_UserId, declined.Username AS DeclinedBy, app.DeclinedBy AS DeclinedBy_UserId,
    approved1.Username AS App_ApprovedBy_1, app.App_ApprovedBy_1 AS App_ApprovedBy_1_UserId,
    approved2.Username AS App_ApprovedBy_2, app.App_ApprovedBy_2 AS App_ApprovedBy_2_UserId,
    noted.Username AS App_Notedby, app.App_Notedby AS App_Notedby_UserId, created.Username AS CreatedBy, app.CreatedBy AS CreatedBy_UserId,
    submitted.Username AS SubmittedBy, app.SubmittedBy AS SubmittedBy_UserId, released.Username AS ReleasedBy, app.ReleasedBy AS ReleasedBy_UserId,
    loan.LoanAmount, loan.ApprovedLoanAmount, loan.ApprovedNotarialFee, loan.ApprovedAdvancePayment, loan.ApproveedInterest, loan.ApprovedReleasingAmount,
    loan.ApprovedDailyAmountDue, loan.ApprovedTermsOfPayment, loan.ModeOfRelease, loan.ModeOfReleaseReference,
    terms.Days, terms.InterestRate, terms.InterestType, terms.Loan_amount_GreaterEqual_Value, terms.GreaterThanEqualNotarialAmount AS Loan_amount_GreaterEqual,
    lagef.TypeName AS LAGEF_Type, terms.Loan_amount_Lessthan_Value, terms.LessThanNotarialAmount AS Loan_amount_Lessthan, lalv.TypeName AS LALV_Type,
    terms.LoanInsuranceAmount AS LoanInsurance, loani.TypeName AS LoanI_Type, terms.LifeInsuranceAmount AS LifeInsurance,
    tbl_Formula_Model.Formula, terms.APFID, terms.OldFormula, terms.NoAdvancePayment, terms.InterestApplied, terms.DeductInterest,
    terms.NotarialFeeOrigin, collection.TypeOfCollection, collection.Value, tbl_LoanType_Model.Savings,
    comaker.Fname AS Co_Fname, comaker.Mname AS Co_Mname, comaker.Lnam AS Co_Lname, comaker.Suffi AS Co_Suffix, comaker.Cno AS Co_Cno
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_LoanType_Model ON tbl_LoanType_Model.LoanTypeID = loan.LoanTypeID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
    LEFT JOIN tbl_TermsTypeOfCollection_Model AS collection ON collection.Id = terms.CollectionTypeId
    LEFT JOIN tbl_Formula_Model ON tbl_Formula_Model.APFID = terms.APFID
    LEFT JOIN tbl_TypesModel AS lalv ON lalv.Id = terms.LALV_TypeID
    LEFT JOIN tbl_TypesModel AS lagef ON lagef.Id = terms.LAGEF_TypeID
    LEFT JOIN tbl_TypesModel AS loani ON loani.Id = terms.LoanI_TypeID
    LEFT JOIN tbl_MemberSavings_Model AS savings ON savings.MemId = mem.MemId
    LEFT JOIN tbl_CoMaker_Model AS comaker ON comaker.MemId = mem.MemId
    LEFT JOIN tbl_Area_Model ON tbl_Area_Model.City LIKE '%' + mem.Barangay + '%'
    LEFT JOIN tbl_User_Model AS ci ON ci.UserId = app.CI_ApprovedBy
    LEFT JOIN tbl_User_Model AS declined ON declined.UserId = app.DeclinedBy
    LEFT JOIN tbl_User_Model AS approved1 ON approved1.UserId = app.App_ApprovedBy_1
    LEFT JOIN tbl_User_Model AS approved2 ON approved2.UserId = app.App_ApprovedBy_2
    LEFT JOIN tbl_User_Model AS noted ON noted.UserId = app.App_Notedby
    LEFT JOIN tbl_User_Model AS created ON created.UserId = app.CreatedBy
    LEFT JOIN tbl_User_Model AS submitted ON submitted.UserId = app.SubmittedBy
    LEFT JOIN tbl_User_Model AS released ON released.UserId = app.ReleasedBy
GO
CREATE PROCEDURE sp_LoanSummary @ApplicationID varchar(50)
AS
SELECT Fname, Mname, Lname, Suffix, Cno, MemId, AreaName, AreaID, City, UsedSavings, TotalSavingsAmount, NAID, DateCreated, DateSubmitted,
    CI_ApprovalDate, DeclineDate, App_ApprovalDate_1, App_ApprovalDate_2, App_NotedDate, ReleasingDate, CI_ApprovedBy, CI_ApprovedBy_UserId,
    DeclinedBy, DeclinedBy_UserId, App_ApprovedBy_1, App_ApprovedBy_1_UserId, App_ApprovedBy_2, App_ApprovedBy_2_UserId, App_Notedby,
    App_Notedby_UserId, CreatedBy, CreatedBy_UserId, SubmittedBy, SubmittedBy_UserId, ReleasedBy, ReleasedBy_UserId, LoanAmount,
    ApprovedLoanAmount, ApprovedNotarialFee, ApprovedAdvancePayment, ApproveedInterest, ApprovedReleasingAmount, ApprovedDailyAmountDue,
    ApprovedTermsOfPayment, ModeOfRelease, ModeOfReleaseReference, Days, InterestRate, InterestType, Loan_amount_GreaterEqual_Value,
    Loan_amount_GreaterEqual, LAGEF_Type, Loan_amount_Lessthan_Value, Loan_amount_Lessthan, LALV_Type, LoanInsurance, LoanI_Type,
    LifeInsurance, Formula, APFID, OldFormula, NoAdvancePayment, InterestApplied, DeductInterest, NotarialFeeOrigin, TypeOfCollection,
    Value, Savings, Co_Fname, Co_Mname, Co_Lname, Co_Suffix, Co_Cno
FROM vw_LoanSummary
WHERE NAID = @ApplicationID
GO
-- The member, family and co-maker columns that every member-detail procedure returns.
CREATE VIEW vw_MemberDetails
AS
SELECT
    m.DateCreated, m.BO_Status, CONCAT(m.Fname, ' ', m.Mname, ' ', m.Lname, ' ', m.Suffix) AS Fullname,
    m.Fname, m.Lname, m.Mname, m.Suffix, m.Age, m.Barangay, m.City, m.Civil_Status, m.Cno,
    house.TypeName AS House_Stats, m.HouseStatusId, m.Country, m.DOB, m.EmailAddress, m.Gender, m.HouseNo,
    m.POB, m.Province, m.MemId, memberstatus.Name AS MemberStatus, m.YearsStay, m.ZipCode, m.ElectricBill,
    m.WaterBill, m.OtherBills, m.DailyExpenses, m.Emp_Status, m.OtherSOC, m.MonthlySalary, m.CompanyName,
    m.CompanyAddress, m.YOS, m.JobDescription, fam.NOD AS Fam_NOD, fam.YOS AS Fam_YOS, fam.Age AS Fam_Age,
    fam.EmpStatus AS Fam_EmpStatus, fam.DOB AS Fam_DOB, fam.Fname AS Fam_Fname, fam.Lname AS Fam_Lname,
    fam.Mname AS Fam_Mname, fam.Suffix AS Fam_Suffix, fam.RTTB AS Fam_RTTB, fam.CompanyName AS Fam_CompanyName,
    fam.Position, fam.FamId, co.Fname AS Co_Fname, co.Mname AS Co_Mname, co.Lnam, co.Suffi AS Co_Suffix,
    co.Gender AS Co_Gender, co.DOB AS Co_DOB, co.POB AS Co_POB, co.Age AS Co_Age, co.Cno AS Co_Cno,
    co.CivilStatus, co.EmailAddress AS Co_EmailAddress, co.HouseNo AS Co_HouseNo, co.Barangay AS Co_Barangay,
    co.City AS Co_City, co.Region, co.Country AS Co_Country, co.ZipCode AS Co_ZipCode, co.YOS AS Co_YOS,
    co.RTTB AS Co_RTTB, co.CMID, co.JobDescription AS Co_JobDescription, co.Job_YOS AS Coj_YOS,
    co.CompanyName AS Co_CompanyName, co.CompanyAddress AS Co_CompanyAddress,
    co.MonthlySalary AS Co_MonthlySalary, co.OtherSOC AS Co_OtherSOC, co.Emp_Status AS Co_Emp_Status,
    co.BO_Status AS Co_BO_Status, cohouse.TypeName AS Co_House_Stats, co.HouseStatusId AS Co_HouseStatusId
FROM tbl_Member_Model AS m
    LEFT JOIN tbl_Status_Model AS memberstatus ON memberstatus.Id = m.Status
    LEFT JOIN tbl_TypesModel AS house ON house.Id = m.HouseStatusId
    LEFT JOIN tbl_FamBackground_Model AS fam ON fam.MemId = m.MemId
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = m.MemId
    LEFT JOIN tbl_TypesModel AS cohouse ON cohouse.Id = co.HouseStatusId
GO
CREATE PROCEDURE sp_Memberlist
AS
SELECT vw_MemberDetails.*, app.NAID, appstatus.Name AS ApplicationStatus, terms.NameOfTerms AS TermsOfPayment, loan.Purpose
FROM vw_MemberDetails
    LEFT JOIN tbl_Application_Model AS app ON app.MemId = vw_MemberDetails.MemId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
GO
CREATE PROCEDURE sp_ApplicationMemberList
AS
SELECT vw_MemberDetails.*, appstatus.Name AS ApplicationStatus, loan.LoanAmount, terms.NameOfTerms AS TermsOfPayment, loan.Purpose
FROM vw_MemberDetails
    INNER JOIN tbl_Application_Model AS app ON app.MemId = vw_MemberDetails.MemId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
GO
CREATE PROCEDURE sp_MemberDetailsVM @ApplicationID varchar(50)
AS
SELECT vw_MemberDetails.*, appstatus.Name AS ApplicationStatus, terms.NameOfTerms AS TermsOfPayment, loan.Purpose
FROM vw_MemberDetails
    INNER JOIN tbl_Application_Model AS app ON app.MemId = vw_MemberDetails.MemId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
WHERE app.NAID = @ApplicationID
GO
CREATE PROCEDURE sp_groupdetaillist @MemId varchar(50)
AS
SELECT vw_MemberDetails.*
FROM vw_MemberDetails
WHERE vw_MemberDetails.MemId IN (SELECT members.MemId FROM tbl_GroupDetails_Model AS members
    INNER JOIN tbl_GroupDetails_Model AS own ON own.GroupId = members.GroupId WHERE own.MemId = @MemId)
GO
CREATE PROCEDURE sp_AllMemberList_daily
AS
SELECT m.DateCreated, m.DateUpdated, m.MemId, m.Fname, m.Mname, m.Lname, m.Suffix, m.Age, m.Barangay, m.City, m.Civil_Status, m.Cno, m.ZipCode,
    m.Country, m.DOB, m.EmailAddress, m.HouseNo, house.TypeName AS HouseStatus, m.HouseStatusId AS HouseStatusID, m.POB, m.Province, m.YearsStay,
    memberstatus.Name AS STATUS, m.Status AS StatusID
FROM tbl_Member_Model AS m
    LEFT JOIN tbl_Status_Model AS memberstatus ON memberstatus.Id = m.Status
    LEFT JOIN tbl_TypesModel AS house ON house.Id = m.HouseStatusId
GO
CREATE PROCEDURE sp_GetIndividualList
AS
SELECT app.DateCreated, app.DateApproval, app.MemId, app.Remarks, app.NAID, appstatus.Name AS Status, app.Status AS StatusId,
    CONCAT(mem.Lname, ', ', mem.Fname, ', ', mem.Mname) AS Borrower, mem.Cno AS BorrowerCno, CONCAT(co.Lnam, ', ', co.Fname, ', ', co.Mname) AS CoBorrower,
    co.Cno AS Co_Cno, loan.LoanAmount, tbl_LoanType_Model.LoanTypeName
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_LoanType_Model ON tbl_LoanType_Model.LoanTypeID = loan.LoanTypeID
WHERE loan.GroupId IS NULL
GO
CREATE PROCEDURE sp_MemberApplicationList @ApplicationId varchar(50)
AS
SELECT app.DateCreated, app.DateApproval, app.CI_ApprovalDate, app.ReleasingDate, app.DeclineDate, app.App_ApprovalDate_1, app.App_ApprovalDate_2,
    app.App_NotedDate, app.DateSubmitted, app.MemId, app.Remarks, app.NAID, appstatus.Name AS Status, app.Status AS StatusId, app.RefNo, app.App_Note,
    CONCAT(mem.Lname, ', ', mem.Fname, ', ', mem.Mname) AS Borrower, mem.Cno AS BorrowerCno, CONCAT(co.Lnam, ', ', co.Fname, ', ', co.Mname) AS CoBorrower, co.Cno AS Co_Cno,
    tbl_Area_Model.Area,
    ci.Username AS CI_ApprovedBy, declined.Username AS DeclinedBy, approved1.Username AS App_ApprovedBy_1, approved2.Username AS App_ApprovedBy_2,
    noted.Username AS App_Notedby, created.Username AS CreatedBy, submitted.Username AS SubmittedBy, released.Username AS ReleasedBy,
    loan.LDID, loan.LoanAmount, tbl_LoanType_Model.LoanTypeName, loan.LoanTypeID, terms.InterestRate, terms.NameOfTerms AS TermsOfPayment, terms.Days,
    terms.NameOfTerms, loan.ModeOfRelease, loan.ModeOfReleaseReference, loan.Courerier, loan.CourierCNo, loan.CourerierName, loan.Denomination,
    loan.ApprovedLoanAmount, loan.ApprovedTermsOfPayment
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_Area_Model ON tbl_Area_Model.City LIKE '%' + mem.Barangay + '%'
    LEFT JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_LoanType_Model ON tbl_LoanType_Model.LoanTypeID = loan.LoanTypeID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
    LEFT JOIN tbl_User_Model AS ci ON ci.UserId = app.CI_ApprovedBy
    LEFT JOIN tbl_User_Model AS declined ON declined.UserId = app.DeclinedBy
    LEFT JOIN tbl_User_Model AS approved1 ON approved1.UserId = app.App_ApprovedBy_1
    LEFT JOIN tbl_User_Model AS approved2 ON approved2.UserId = app.App_ApprovedBy_2
    LEFT JOIN tbl_User_Model AS noted ON noted.UserId = app.App_Notedby
    LEFT JOIN tbl_User_Model AS created ON created.UserId = app.CreatedBy
    LEFT JOIN tbl_User_Model AS submitted ON submitted.UserId = app.SubmittedBy
    LEFT JOIN tbl_User_Model AS released ON released.UserId = app.ReleasedBy
WHERE app.NAID = @ApplicationId
GO
CREATE PROCEDURE sp_newapplication
AS
SELECT app.DateCreated, app.DateApproval, app.MemId, app.Remarks, app.NAID, appstatus.Name AS Status, app.Status AS StatusId, app.RefNo,
    CONCAT(mem.Lname, ', ', mem.Fname, ', ', mem.Mname) AS Borrower, mem.Cno AS BorrowerCno, CONCAT(co.Lnam, ', ', co.Fname, ', ', co.Mname) AS CoBorrower,
    co.Cno AS Co_Cno, tbl_Area_Model.Area
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_Area_Model ON tbl_Area_Model.City LIKE '%' + mem.Barangay + '%'
GO
CREATE PROCEDURE GetGroupApplicationList
AS
SELECT app.DateCreated, app.DateApproval, app.CI_ApprovalDate, app.ReleasingDate, app.DeclineDate, app.App_ApprovalDate_1, app.App_ApprovalDate_2,
    app.App_NotedDate, app.DateSubmitted, app.MemId, app.Remarks, app.NAID, appstatus.Name AS Status, app.Status AS StatusId, app.App_Note,
    tbl_Group_Model.GroupName, tbl_Group_Model.GroupID AS GroupId, CONCAT(mem.Lname, ', ', mem.Fname, ', ', mem.Mname) AS Borrower, mem.Cno AS Borrower_Cno,
    CONCAT(co.Lnam, ', ', co.Fname, ', ', co.Mname) AS Co_Borrower, co.Cno AS Co_Borrower_Cno,
    ci.Username AS CI_ApprovedBy, declined.Username AS DeclinedBy, approved1.Username AS App_ApprovedBy_1, approved2.Username AS App_ApprovedBy_2,
    noted.Username AS App_Notedby, created.Username AS CreatedBy, submitted.Username AS SubmittedBy
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    INNER JOIN tbl_Group_Model ON tbl_Group_Model.GroupID = loan.GroupId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_User_Model AS ci ON ci.UserId = app.CI_ApprovedBy
    LEFT JOIN tbl_User_Model AS declined ON declined.UserId = app.DeclinedBy
    LEFT JOIN tbl_User_Model AS approved1 ON approved1.UserId = app.App_ApprovedBy_1
    LEFT JOIN tbl_User_Model AS approved2 ON approved2.UserId = app.App_ApprovedBy_2
    LEFT JOIN tbl_User_Model AS noted ON noted.UserId = app.App_Notedby
    LEFT JOIN tbl_User_Model AS created ON created.UserId = app.CreatedBy
    LEFT JOIN tbl_User_Model AS submitted ON submitted.UserId = app.SubmittedBy
    LEFT JOIN tbl_User_Model AS released ON released.UserId = app.ReleasedBy
GO
CREATE PROCEDURE sp_group
AS
SELECT tbl_Group_Model.GroupID, tbl_Group_Model.GroupName, tbl_Group_Model.Status AS StatusId, groupstatus.Name AS Status,
    tbl_Group_Model.DateCreated, tbl_Group_Model.DateUpdated, app.Status AS ApplicationStatusId, appstatus.Name AS ApplicationStatus, grouploan.NAID
FROM tbl_Group_Model
    LEFT JOIN tbl_Status_Model AS groupstatus ON groupstatus.Id = tbl_Group_Model.Status
    LEFT JOIN (SELECT GroupId, MIN(NAID) AS NAID FROM tbl_LoanDetails_Model GROUP BY GroupId) AS grouploan ON grouploan.GroupId = tbl_Group_Model.GroupID
    LEFT JOIN tbl_Application_Model AS app ON app.NAID = grouploan.NAID
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
GO
CREATE PROCEDURE sp_GroupApps
AS
SELECT tbl_Group_Model.GroupName, loan.GroupId, memberstatus.Name AS Mem_status, app.DateCreated, app.DateApproval, app.CI_ApprovalDate, app.ReleasingDate, app.DeclineDate, app.App_ApprovalDate_1, app.App_ApprovalDate_2,
    app.App_NotedDate, app.DateSubmitted, app.MemId, app.Remarks, app.NAID, appstatus.Name AS Status, app.Status AS StatusId, app.RefNo, app.App_Note,
    CONCAT(mem.Lname, ', ', mem.Fname, ', ', mem.Mname) AS Borrower, mem.Cno AS BorrowerCno, CONCAT(co.Lnam, ', ', co.Fname, ', ', co.Mname) AS CoBorrower, co.Cno AS Co_Cno,
    tbl_Area_Model.Area,
    ci.Username AS CI_ApprovedBy, declined.Username AS DeclinedBy, approved1.Username AS App_ApprovedBy_1, approved2.Username AS App_ApprovedBy_2,
    noted.Username AS App_Notedby, created.Username AS CreatedBy, submitted.Username AS SubmittedBy, released.Username AS ReleasedBy,
    loan.LDID, loan.LoanAmount, tbl_LoanType_Model.LoanTypeName, loan.LoanTypeID, terms.InterestRate, terms.NameOfTerms AS TermsOfPayment, terms.Days,
    terms.NameOfTerms, loan.ModeOfRelease, loan.ModeOfReleaseReference, loan.Courerier, loan.CourierCNo, loan.CourerierName, loan.Denomination,
    loan.ApprovedLoanAmount, loan.ApprovedTermsOfPayment
FROM tbl_Application_Model AS app
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    LEFT JOIN tbl_Status_Model AS appstatus ON appstatus.Id = app.Status
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_Area_Model ON tbl_Area_Model.City LIKE '%' + mem.Barangay + '%'
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    INNER JOIN tbl_Group_Model ON tbl_Group_Model.GroupID = loan.GroupId
    LEFT JOIN tbl_Status_Model AS memberstatus ON memberstatus.Id = mem.Status
    LEFT JOIN tbl_LoanType_Model ON tbl_LoanType_Model.LoanTypeID = loan.LoanTypeID
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
    LEFT JOIN tbl_User_Model AS ci ON ci.UserId = app.CI_ApprovedBy
    LEFT JOIN tbl_User_Model AS declined ON declined.UserId = app.DeclinedBy
    LEFT JOIN tbl_User_Model AS approved1 ON approved1.UserId = app.App_ApprovedBy_1
    LEFT JOIN tbl_User_Model AS approved2 ON approved2.UserId = app.App_ApprovedBy_2
    LEFT JOIN tbl_User_Model AS noted ON noted.UserId = app.App_Notedby
    LEFT JOIN tbl_User_Model AS created ON created.UserId = app.CreatedBy
    LEFT JOIN tbl_User_Model AS submitted ON submitted.UserId = app.SubmittedBy
    LEFT JOIN tbl_User_Model AS released ON released.UserId = app.ReleasedBy
GO
CREATE PROCEDURE sp_GetAreaList
AS
SELECT DISTINCT tbl_Area_Model.Area, areastatus.Name AS Status, tbl_Area_Model.Status AS StatusId
FROM tbl_Area_Model
    LEFT JOIN tbl_Status_Model AS areastatus ON areastatus.Id = tbl_Area_Model.Status
GO
CREATE PROCEDURE sp_GetAreaFilterbyAreaList @Area varchar(100)
AS
SELECT tbl_Area_Model.City, CONCAT(tbl_FieldOfficer_Model.Fname, ' ', tbl_FieldOfficer_Model.Lname) AS Fullname, tbl_Area_Model.FOID, tbl_Area_Model.AreaID
FROM tbl_Area_Model
    LEFT JOIN tbl_FieldOfficer_Model ON tbl_FieldOfficer_Model.FOID = tbl_Area_Model.FOID
WHERE tbl_Area_Model.Area = @Area
GO
CREATE PROCEDURE sp_fieldareas
AS
SELECT tbl_Area_Model.Area AS AreaName, tbl_Area_Model.AreaID, tbl_Area_Model.City, tbl_Area_Model.FOID, areastatus.Name AS AreaStatus,
    tbl_Area_Model.Status AS AreaStatusId, tbl_Area_Model.DateCreated, tbl_Area_Model.DateUpdated,
    tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix
FROM tbl_Area_Model
    INNER JOIN tbl_FieldOfficer_Model ON tbl_FieldOfficer_Model.FOID = tbl_Area_Model.FOID
    LEFT JOIN tbl_Status_Model AS areastatus ON areastatus.Id = tbl_Area_Model.Status
GO
CREATE PROCEDURE sp_fieldareas_getdetails @AreaID varchar(50)
AS
SELECT tbl_Area_Model.Area AS AreaName, tbl_Area_Model.AreaID, tbl_Area_Model.City, tbl_Area_Model.FOID, areastatus.Name AS AreaStatus,
    tbl_Area_Model.Status AS AreaStatusId,
    tbl_FieldOfficer_Model.Fname, tbl_FieldOfficer_Model.Mname, tbl_FieldOfficer_Model.Lname, tbl_FieldOfficer_Model.Suffix
FROM tbl_Area_Model
    INNER JOIN tbl_FieldOfficer_Model ON tbl_FieldOfficer_Model.FOID = tbl_Area_Model.FOID
    LEFT JOIN tbl_Status_Model AS areastatus ON areastatus.Id = tbl_Area_Model.Status
WHERE tbl_Area_Model.AreaID = @AreaID
GO
CREATE PROCEDURE sp_fieldareas_unassigned
AS
SELECT tbl_Area_Model.City, areastatus.Name AS AreaStatus, tbl_Area_Model.Status AS AreaStatusId, tbl_Area_Model.DateCreated, tbl_Area_Model.DateUpdated
FROM tbl_Area_Model
    LEFT JOIN tbl_Status_Model AS areastatus ON areastatus.Id = tbl_Area_Model.Status
WHERE tbl_Area_Model.FOID IS NULL
GO
CREATE PROCEDURE sp_fieldexpenses @AreaRefNo varchar(50), @FOID varchar(50)
AS
SELECT AreaId, FieldExpenses
FROM tbl_FieldExpenses_Model
WHERE Area_RefNo = @AreaRefNo AND FOID = @FOID
GO
CREATE PROCEDURE sp_FieldOfficerDetails
AS
SELECT fo.Id, fo.FOID, fo.Fname, fo.Mname, fo.Lname, fo.Suffix, fo.Gender, fo.Age, fo.DOB, fo.POB, fo.CivilStatus, fo.Cno, fo.EmailAddress,
    fo.HouseNo, fo.Barangay, fo.City, fo.Region, fo.Country, fo.SSS, fo.PagIbig, fo.PhilHealth, fo.TypeID, tbl_IDType_Model.Type AS IDType_Name,
    fo.ID_Number, fo.ProfilePath, fo.FrontID_Path, fo.BackID_Path, fostatus.Name AS Status, fo.Status AS StatusId, fo.DateCreated, fo.DateUpdated
FROM tbl_FieldOfficer_Model AS fo
    LEFT JOIN tbl_Status_Model AS fostatus ON fostatus.Id = fo.Status
    LEFT JOIN tbl_IDType_Model ON tbl_IDType_Model.TypeID = fo.TypeID
GO
-- The released loans (application status 14) of the members living in each area's barangays.
CREATE VIEW vw_AreaLoans
AS
SELECT tbl_Area_Model.AreaID, tbl_Area_Model.Area AS AreaName, tbl_Area_Model.FOID, fo.Fname AS FO_Fname, fo.Mname AS FO_Mname, fo.Lname AS FO_Lname,
    fo.Suffix AS FO_Suffix, mem.MemId, mem.Fname, mem.Mname, mem.Lname, mem.Suffix, mem.Cno, profile.FilePath, app.NAID, app.Remarks, app.DateCreated,
    app.ReleasingDate, co.Fname AS Co_Fname, co.Mname AS Co_Mname, co.Lnam AS Co_Lname, co.Suffi AS Co_Suffix, co.Cno AS Co_Cno,
    loan.ApprovedDailyAmountDue AS DailyCollectibles, loan.ApprovedAdvancePayment, loan.LoanAmount, loan.ApprovedLoanAmount AS LoanPrincipal,
    hist.OutstandingBalance AS AmountDue, hist.Penalty, hist.DueDate, hist.DateOfFullPayment, savings.TotalSavingsAmount, terms.InterestRate,
    terms.DeductInterest, collection.TypeOfCollection
FROM tbl_Area_Model
    INNER JOIN tbl_Member_Model AS mem ON tbl_Area_Model.City LIKE '%' + mem.Barangay + '%'
    INNER JOIN tbl_Application_Model AS app ON app.MemId = mem.MemId AND app.Status = 14
    INNER JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = app.NAID
    LEFT JOIN tbl_LoanHistory_Model AS hist ON hist.NAID = app.NAID
    LEFT JOIN tbl_FieldOfficer_Model AS fo ON fo.FOID = tbl_Area_Model.FOID
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_MemberSavings_Model AS savings ON savings.MemId = mem.MemId
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
    LEFT JOIN tbl_TermsTypeOfCollection_Model AS collection ON collection.Id = terms.CollectionTypeId
    LEFT JOIN (SELECT FilePath, MemId FROM tbl_fileupload_Model WHERE Type = 1) AS profile ON profile.MemId = mem.MemId
GO
CREATE PROCEDURE sp_collectionList @AreaID varchar(50)
AS
SELECT mem.Fname, mem.Mname, mem.Lname, mem.Suffix, mem.Cno, profile.FilePath, mem.MemId, line.NAID, co.Fname AS Co_Fname, co.Mname AS Co_Mname,
    co.Lnam AS Co_Lname, co.Suffi AS Co_Suffix, co.Cno AS Co_Cno, loan.ApprovedDailyAmountDue AS DailyCollectibles, hist.OutstandingBalance AS AmountDue,
    hist.DueDate, hist.DateOfFullPayment, savings.TotalSavingsAmount, loan.ApprovedAdvancePayment, loan.ApprovedLoanAmount AS LoanPrincipal,
    app.ReleasingDate, collection.TypeOfCollection, line.CollectedAmount, line.LapsePayment, line.AdvancePayment, line.Payment_Status AS Payment_Status_Id,
    paymentstatus.Status AS Payment_Status, areastatus.Status AS Collection_Status, sheet.Collection_Status AS Collection_Status_Id, line.Payment_Method,
    tbl_Area_Model.Area AS AreaName, sheet.AreaId AS AreaID, sheet.Area_RefNo, sheet.CollectionRefNo AS Collection_RefNo
FROM tbl_Collection_AreaMember_Model AS line
    INNER JOIN tbl_CollectionArea_Model AS sheet ON sheet.Area_RefNo = line.Area_RefNo
    INNER JOIN tbl_Application_Model AS app ON app.NAID = line.NAID
    INNER JOIN tbl_Member_Model AS mem ON mem.MemId = app.MemId
    LEFT JOIN tbl_LoanDetails_Model AS loan ON loan.NAID = line.NAID
    LEFT JOIN tbl_LoanHistory_Model AS hist ON hist.NAID = line.NAID
    LEFT JOIN tbl_CoMaker_Model AS co ON co.MemId = mem.MemId
    LEFT JOIN tbl_MemberSavings_Model AS savings ON savings.MemId = mem.MemId
    LEFT JOIN tbl_TermsOfPayment_Model AS terms ON terms.TopId = loan.TermsOfPayment
    LEFT JOIN tbl_TermsTypeOfCollection_Model AS collection ON collection.Id = terms.CollectionTypeId
    LEFT JOIN tbl_CollectionStatus_Model AS paymentstatus ON paymentstatus.Id = line.Payment_Status
    LEFT JOIN tbl_CollectionStatus_Model AS areastatus ON areastatus.Id = sheet.Collection_Status
    LEFT JOIN tbl_Area_Model ON tbl_Area_Model.AreaID = sheet.AreaId
    LEFT JOIN (SELECT FilePath, MemId FROM tbl_fileupload_Model WHERE Type = 1) AS profile ON profile.MemId = mem.MemId
WHERE sheet.AreaId = @AreaID
GO
CREATE PROCEDURE sp_CollectionDetails @AreaID varchar(50)
AS
SELECT Fname, Mname, Lname, Suffix, Cno, MemId, AreaName, AreaID, City, TotalSavingsAmount, NAID, DateCreated, DateSubmitted, CI_ApprovalDate,
    DeclineDate, App_ApprovalDate_1, App_ApprovalDate_2, App_NotedDate, ReleasingDate, CI_ApprovedBy, CI_ApprovedBy_UserId, DeclinedBy,
    DeclinedBy_UserId, App_ApprovedBy_1, App_ApprovedBy_1_UserId, App_ApprovedBy_2, App_ApprovedBy_2_UserId, App_Notedby, App_Notedby_UserId,
    CreatedBy, CreatedBy_UserId, SubmittedBy, SubmittedBy_UserId, ReleasedBy, ReleasedBy_UserId, LoanAmount, Days, InterestRate, InterestType,
    Loan_amount_GreaterEqual_Value, Loan_amount_GreaterEqual, LAGEF_Type, Loan_amount_Lessthan_Value, Loan_amount_Lessthan, LALV_Type,
    LoanInsurance, LoanI_Type, LifeInsurance, Formula, APFID, OldFormula, NoAdvancePayment, InterestApplied, DeductInterest, NotarialFeeOrigin,
    TypeOfCollection, Value, Savings, Co_Fname, Co_Mname, Co_Lname, Co_Suffix, Co_Cno
FROM vw_LoanSummary
WHERE AreaID = @AreaID AND ApplicationStatus = 14
GO
CREATE PROCEDURE sp_fieldarealist
AS
SELECT tbl_Area_Model.AreaID, tbl_Area_Model.Area AS AreaName, tbl_Area_Model.FOID, fo.Fname, fo.Mname, fo.Lname, fo.Suffix,
    COALESCE(SUM(vw_AreaLoans.DailyCollectibles), 0) AS DailyCollectibles, COALESCE(SUM(vw_AreaLoans.Penalty), 0) AS Penalty
FROM tbl_Area_Model
    INNER JOIN tbl_FieldOfficer_Model AS fo ON fo.FOID = tbl_Area_Model.FOID
    LEFT JOIN vw_AreaLoans ON vw_AreaLoans.AreaID = tbl_Area_Model.AreaID
GROUP BY tbl_Area_Model.AreaID, tbl_Area_Model.Area, tbl_Area_Model.FOID, fo.Fname, fo.Mname, fo.Lname, fo.Suffix
GO
CREATE PROCEDURE sp_collection_arealistnull
AS
SELECT Fname, Mname, Lname, Suffix, Remarks, Penalty, MemId, Cno, NAID, Co_Fname, Co_Mname, Co_Lname, Co_Suffix, Co_Cno, DailyCollectibles,
    AmountDue, DueDate, DateOfFullPayment, TotalSavingsAmount, ApprovedAdvancePayment, LoanPrincipal, ReleasingDate, TypeOfCollection, AreaName,
    AreaID, FO_Fname, FO_Mname, FO_Lname, FO_Suffix, FOID, FilePath
FROM vw_AreaLoans
WHERE NOT EXISTS (SELECT 1 FROM tbl_CollectionArea_Model WHERE tbl_CollectionArea_Model.AreaId = vw_AreaLoans.AreaID)
GO
CREATE PROCEDURE sp_colelction_memberinfo @AreaId varchar(50)
AS
SELECT Fname, Mname, Lname, Cno, MemId, FilePath AS ProfilePath, NAID, Co_Fname, Co_Mname, Co_Lname, Co_Cno, DailyCollectibles, AmountDue,
    Penalty AS PastDue, DueDate, DateOfFullPayment, TotalSavingsAmount, ApprovedAdvancePayment, LoanAmount, InterestRate, DeductInterest,
    ReleasingDate, AreaName, AreaID, FOID, FO_Fname, FO_Mname, FO_Lname, DateCreated, TypeOfCollection
FROM vw_AreaLoans
WHERE AreaID = @AreaId
GO
