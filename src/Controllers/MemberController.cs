/*
 * MemberController declares no members of its own: it only nests plain data classes for member
 * profiles, loan applications, member listings and decline reports, each made of auto-properties
 * with no logic. MemberModelVM and GroupModelVM hold lists of BusinessModelVM, ApplicationVM2 or
 * GroupApplicationVM2 together with the AuthSystem.Models classes imported here, so one object can
 * carry a whole profile with its businesses, files and loans. Almost every scalar is a nullable
 * string, including ages, amounts and dates. An unset property therefore reads as null, and any
 * number or date parsing is left to the code that fills or reads the object. BusinessModelVM is
 * the only class here with numeric types.
 */
using AuthSystem.Models;

namespace ObsaVel.Controllers
{
    public class MemberController
    {
        /// <summary>
        /// One member's full profile. The unprefixed properties describe the member. Properties
        /// prefixed Co_ repeat most of the same fields for a second person, and properties prefixed
        /// F_ form a smaller third set. Each List property has no initializer and stays null until
        /// assigned, so a reader has to handle a null list as well as an empty one.
        /// </summary>
        public class MemberModelVM
        {
            /// <summary>
            /// Age is text here while ChildModel.Age is an int, so copying a value between them
            /// needs a parse that fails on blank or non-numeric text.
            /// </summary>
            public string? Age { get; set; }
            public List<ApplianceModel>? Appliances { get; set; }
            public string? ApplicationStatus { get; set; }
            public List<AssetsModel>? Assets { get; set; }
            public List<BankModel>? Bank { get; set; }
            public string? Barangay { get; set; }
            public string? BO_Status { get; set; }
            /// <summary>
            /// Business uses this file's BusinessModelVM rather than an AuthSystem.Models class, so
            /// its amounts and counts arrive already typed as numbers.
            /// </summary>
            public List<BusinessModelVM>? Business { get; set; }
            public List<ChildModel>? Child { get; set; }
            public string? City { get; set; }
            public string? Civil_Status { get; set; }
            public string? CMID { get; set; }
            public string? Cno { get; set; }
            public string? Co_Age { get; set; }
            public string? Co_Barangay { get; set; }
            public string? Co_BO_Status { get; set; }
            public string? Co_City { get; set; }
            public string? Co_Civil_Status { get; set; }
            public string? Co_Cno { get; set; }
            public string? Co_CompanyAddress { get; set; }
            public string? Co_CompanyName { get; set; }
            public string? Co_Country { get; set; }
            public string? Co_DOB { get; set; }
            public string? Co_EmailAddress { get; set; }
            public string? Co_Emp_Status { get; set; }
            /// <summary>
            /// Co_Files is a list separate from Files, so documents for the Co_ person and for the
            /// member are kept apart.
            /// </summary>
            public List<FileModel>? Co_Files { get; set; }
            public string? Co_Fname { get; set; }
            public string? Co_Gender { get; set; }
            public string? Co_House_Stats { get; set; }
            public string? Co_HouseNo { get; set; }
            /// <summary>
            /// Co_HouseStatusId sits beside Co_House_Stats, as HouseStatusId sits beside
            /// House_Stats, so an id and a text value travel together; nothing here keeps each pair
            /// consistent.
            /// </summary>
            public string? Co_HouseStatusId { get; set; }
            public string? Co_JobDescription { get; set; }
            public string? Co_Lname { get; set; }
            public string? Co_Mname { get; set; }
            public string? Co_MonthlySalary { get; set; }
            public string? Co_OtherSOC { get; set; }
            public string? Co_POB { get; set; }
            public string? Co_Province { get; set; }
            public string? Co_RTTB { get; set; }
            public string? Co_Suffix { get; set; }
            public string? Co_YearsStay { get; set; }
            public string? Co_ZipCode { get; set; }
            public string? Coj_YOS { get; set; }
            public string? CompanyAddress { get; set; }
            public string? CompanyName { get; set; }
            public string? Country { get; set; }
            /// <summary>
            /// DailyExpenses, ElectricBill, OtherBills and WaterBill are strings, so they must be
            /// parsed before they can be totalled; a null or blank value has no numeric meaning
            /// until the consumer gives it one.
            /// </summary>
            public string? DailyExpenses { get; set; }
            /// <summary>
            /// DateCreated is text, so sorting on it follows time only when every value uses one
            /// fixed, zero-padded format.
            /// </summary>
            public string? DateCreated { get; set; }
            public string? DOB { get; set; }
            public string? ElectricBill { get; set; }
            public string? EmailAddress { get; set; }
            public string? Emp_Status { get; set; }
            public string? F_Age { get; set; }
            public string? F_CompanyName { get; set; }
            public string? F_DOB { get; set; }
            public string? F_Emp_Status { get; set; }
            public string? F_Fname { get; set; }
            public string? F_Job { get; set; }
            public string? F_Lname { get; set; }
            public string? F_Mname { get; set; }
            public string? F_NOD { get; set; }
            public string? F_RTTB { get; set; }
            public string? F_Suffix { get; set; }
            public string? F_YOS { get; set; }
            public string? FamId { get; set; }
            public List<FileModel>? Files { get; set; }
            public string? Fname { get; set; }
            public string? Fullname { get; set; }
            public string? Gender { get; set; }
            /// <summary>
            /// GroupLoan holds GroupApplicationVM2 entries, which carry a GroupId. IndividualLoan
            /// holds ApplicationVM2 entries, which carry LoanTypeID, NameOfTerms and DeclinedBy
            /// instead.
            /// </summary>
            public List<GroupApplicationVM2>? GroupLoan { get; set; }
            public string? House_Stats { get; set; }
            public string? HouseNo { get; set; }
            public string? HouseStatusId { get; set; }
            public List<ApplicationVM2>? IndividualLoan { get; set; }
            public string? JobDescription { get; set; }
            public string? Lname { get; set; }
            /// <summary>
            /// MemId, CMID and FamId are separate string ids. ChildModel entries carry their own
            /// FamId, and nothing in this class forces them to match this one.
            /// </summary>
            public string? MemId { get; set; }
            public string? Mname { get; set; }
            public string? MonthlySalary { get; set; }
            public string? OtherBills { get; set; }
            public string? OtherSOC { get; set; }
            public string? POB { get; set; }
            public List<PropertyDetailsModel>? Property { get; set; }
            public string? Province { get; set; }
            /// <summary>
            /// Purpose and TermsOfPayment have no counterpart on GroupModelVM, like
            /// ApplicationStatus and IndividualLoan, so they can't be carried over to a
            /// GroupModelVM.
            /// </summary>
            public string? Purpose { get; set; }
            public string? Status { get; set; }
            public string? Suffix { get; set; }
            public string? TermsOfPayment { get; set; }
            public string? WaterBill { get; set; }
            public string? YearsStay { get; set; }
            public string? YOS { get; set; }
            public string? ZipCode { get; set; }
        }
        /// <summary>
        /// One entry in a profile's Business list. Unlike the string-based classes around it, AOS,
        /// Salary and VOS are decimals, and NOE and YOB are ints. These are non-nullable and read
        /// as 0 when never set, so an unset value can't be told apart from a real zero.
        /// </summary>
        public class BusinessModelVM
        {
            public decimal AOS { get; set; }
            public string? B_status { get; set; }
            /// <summary>
            /// B_statusID sits beside B_status, so a business's status id and its text travel
            /// together.
            /// </summary>
            public string? B_statusID { get; set; }
            public string? BusinessAddress { get; set; }
            /// <summary>
            /// BusinessFiles keeps files for each business, separate from the profile-level Files
            /// and Co_Files lists.
            /// </summary>
            public List<FileModel>? BusinessFiles { get; set; }
            public string? BusinessName { get; set; }
            public string? BusinessType { get; set; }
            public int NOE { get; set; }
            public decimal Salary { get; set; }
            public decimal VOS { get; set; }
            public int YOB { get; set; }
        }
        /// <summary>
        /// One loan application held as text fields for its submission, noting, approvals, decline
        /// and release. Amounts, rates, terms and dates are all strings, so they must be parsed
        /// before they are compared or summed. MemberModelVM.IndividualLoan and
        /// GroupModelVM.GroupLoan both use this type.
        /// </summary>
        public class ApplicationVM2
        {
            /// <summary>
            /// Two approval slots, _1 and _2, each with its own date and approver, plus the
            /// separate CI_ pair, store three approver/date pairs independently of one another.
            /// </summary>
            public string? App_ApprovalDate_1 { get; set; }
            public string? App_ApprovalDate_2 { get; set; }
            public string? App_ApprovedBy_1 { get; set; }
            public string? App_ApprovedBy_2 { get; set; }
            public string? App_Note { get; set; }
            public string? App_Notedby { get; set; }
            public string? App_NotedDate { get; set; }
            /// <summary>
            /// ApprovedLoanAmount and ApprovedTermsOfPayment are separate from LoanAmount and
            /// Terms, so both pairs are kept side by side and may hold different values.
            /// </summary>
            public string? ApprovedLoanAmount { get; set; }
            public string? ApprovedTermsOfPayment { get; set; }
            public string? AreaName { get; set; }
            public string? CI_ApprovalDate { get; set; }
            public string? CI_ApprovedBy { get; set; }
            public string? Courerier { get; set; }
            public string? CourerierName { get; set; }
            public string? CourierCNo { get; set; }
            public string? CreatedBy { get; set; }
            public string? DateSubmitted { get; set; }
            public string? Days { get; set; }
            public string? DeclineDate { get; set; }
            public string? DeclinedBy { get; set; }
            public string? Denomination { get; set; }
            public string? InterestRate { get; set; }
            public string? LDID { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanType { get; set; }
            public string? LoanTypeID { get; set; }
            public string? ModeOfRelease { get; set; }
            public string? ModeOfReleaseReference { get; set; }
            public string? NameOfTerms { get; set; }
            public string? ReleasedBy { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Remarks { get; set; }
            public string? SubmittedBy { get; set; }
            public string? Terms { get; set; }
        }
        /// <summary>
        /// Matches ApplicationVM2 field for field, except that it adds GroupId and lacks
        /// DeclinedBy, LoanTypeID and NameOfTerms. A field added to one class is not added to the
        /// other.
        /// </summary>
        public class GroupApplicationVM2
        {
            public string? App_ApprovalDate_1 { get; set; }
            public string? App_ApprovalDate_2 { get; set; }
            public string? App_ApprovedBy_1 { get; set; }
            public string? App_ApprovedBy_2 { get; set; }
            public string? App_Note { get; set; }
            public string? App_Notedby { get; set; }
            public string? App_NotedDate { get; set; }
            public string? ApprovedLoanAmount { get; set; }
            public string? ApprovedTermsOfPayment { get; set; }
            public string? AreaName { get; set; }
            public string? CI_ApprovalDate { get; set; }
            public string? CI_ApprovedBy { get; set; }
            public string? Courerier { get; set; }
            public string? CourerierName { get; set; }
            public string? CourierCNo { get; set; }
            public string? CreatedBy { get; set; }
            public string? DateSubmitted { get; set; }
            public string? Days { get; set; }
            public string? DeclineDate { get; set; }
            public string? Denomination { get; set; }
            /// <summary>
            /// GroupId is the only property here that ApplicationVM2 doesn't also have.
            /// </summary>
            public string? GroupId { get; set; }
            public string? InterestRate { get; set; }
            public string? LDID { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanType { get; set; }
            public string? ModeOfRelease { get; set; }
            public string? ModeOfReleaseReference { get; set; }
            public string? ReleasedBy { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Remarks { get; set; }
            public string? SubmittedBy { get; set; }
            public string? Terms { get; set; }
        }
        /// <summary>
        /// Carries the same profile fields as MemberModelVM except ApplicationStatus,
        /// IndividualLoan, Purpose and TermsOfPayment.
        /// </summary>
        public class GroupModelVM
        {
            public string? Age { get; set; }
            public List<ApplianceModel>? Appliances { get; set; }
            public List<AssetsModel>? Assets { get; set; }
            public List<BankModel>? Bank { get; set; }
            public string? Barangay { get; set; }
            public string? BO_Status { get; set; }
            public List<BusinessModelVM>? Business { get; set; }
            public List<ChildModel>? Child { get; set; }
            public string? City { get; set; }
            public string? Civil_Status { get; set; }
            public string? CMID { get; set; }
            public string? Cno { get; set; }
            public string? Co_Age { get; set; }
            public string? Co_Barangay { get; set; }
            public string? Co_BO_Status { get; set; }
            public string? Co_City { get; set; }
            public string? Co_Civil_Status { get; set; }
            public string? Co_Cno { get; set; }
            public string? Co_CompanyAddress { get; set; }
            public string? Co_CompanyName { get; set; }
            public string? Co_Country { get; set; }
            public string? Co_DOB { get; set; }
            public string? Co_EmailAddress { get; set; }
            public string? Co_Emp_Status { get; set; }
            public List<FileModel>? Co_Files { get; set; }
            public string? Co_Fname { get; set; }
            public string? Co_Gender { get; set; }
            public string? Co_House_Stats { get; set; }
            public string? Co_HouseNo { get; set; }
            public string? Co_HouseStatusId { get; set; }
            public string? Co_JobDescription { get; set; }
            public string? Co_Lname { get; set; }
            public string? Co_Mname { get; set; }
            public string? Co_MonthlySalary { get; set; }
            public string? Co_OtherSOC { get; set; }
            public string? Co_POB { get; set; }
            public string? Co_Province { get; set; }
            public string? Co_RTTB { get; set; }
            public string? Co_Suffix { get; set; }
            public string? Co_YearsStay { get; set; }
            public string? Co_ZipCode { get; set; }
            public string? Coj_YOS { get; set; }
            public string? CompanyAddress { get; set; }
            public string? CompanyName { get; set; }
            public string? Country { get; set; }
            public string? DailyExpenses { get; set; }
            public string? DateCreated { get; set; }
            public string? DOB { get; set; }
            public string? ElectricBill { get; set; }
            public string? EmailAddress { get; set; }
            public string? Emp_Status { get; set; }
            public string? F_Age { get; set; }
            public string? F_CompanyName { get; set; }
            public string? F_DOB { get; set; }
            public string? F_Emp_Status { get; set; }
            public string? F_Fname { get; set; }
            public string? F_Job { get; set; }
            public string? F_Lname { get; set; }
            public string? F_Mname { get; set; }
            public string? F_NOD { get; set; }
            public string? F_RTTB { get; set; }
            public string? F_Suffix { get; set; }
            public string? F_YOS { get; set; }
            public string? FamId { get; set; }
            public List<FileModel>? Files { get; set; }
            public string? Fname { get; set; }
            public string? Fullname { get; set; }
            public string? Gender { get; set; }
            /// <summary>
            /// GroupLoan here is a list of ApplicationVM2, not GroupApplicationVM2 as on
            /// MemberModelVM, so its entries carry no GroupId. Moving a list between the two
            /// classes requires converting each entry.
            /// </summary>
            public List<ApplicationVM2>? GroupLoan { get; set; }
            public string? House_Stats { get; set; }
            public string? HouseNo { get; set; }
            public string? HouseStatusId { get; set; }
            public string? JobDescription { get; set; }
            public string? Lname { get; set; }
            public string? MemId { get; set; }
            public string? Mname { get; set; }
            public string? MonthlySalary { get; set; }
            public string? OtherBills { get; set; }
            public string? OtherSOC { get; set; }
            public string? POB { get; set; }
            public List<PropertyDetailsModel>? Property { get; set; }
            public string? Province { get; set; }
            public string? Status { get; set; }
            public string? Suffix { get; set; }
            public string? WaterBill { get; set; }
            public string? YearsStay { get; set; }
            public string? YOS { get; set; }
            public string? ZipCode { get; set; }
        }
        /// <summary>
        /// A flat member row with no lists. The name is a single Member string rather than Fname,
        /// Mname and Lname. HouseStatus and HouseStatusID, and STATUS and StatusID, each pair a
        /// text value with its id.
        /// </summary>
        public class AllMemberModel
        {
            public string? Age { get; set; }
            public string? Barangay { get; set; }
            public string? City { get; set; }
            public string? Civil_Status { get; set; }
            public string? Cno { get; set; }
            public string? Country { get; set; }
            public string? DateCreated { get; set; }
            /// <summary>
            /// DateUpdated appears on this row but not on MemberModelVM or GroupModelVM.
            /// </summary>
            public string? DateUpdated { get; set; }
            public string? DOB { get; set; }
            public string? EmailAddress { get; set; }
            public string? HouseNo { get; set; }
            public string? HouseStatus { get; set; }
            public string? HouseStatusID { get; set; }
            public string? Member { get; set; }
            public string? MemId { get; set; }
            public string? POB { get; set; }
            public string? Province { get; set; }
            public string? STATUS { get; set; }
            public string? StatusID { get; set; }
            public string? YearsStay { get; set; }
            public string? ZipCode { get; set; }
        }
        /// <summary>
        /// Pairs a TypeID with its Type text; both are nullable strings.
        /// </summary>
        public class IDTypeModel
        {
            public string? Type { get; set; }
            public string? TypeID { get; set; }
        }
        /// <summary>
        /// A summary row for each member. OutstandingBalance and CurrentLoan are strings, so
        /// sorting a list by them compares text: "900" comes after "1000" because '9' follows '1'.
        /// </summary>
        public class MemberDisplay
        {
            public string? Borrower { get; set; }
            public string? CurrentLoan { get; set; }
            public string? DateCreated { get; set; }
            public string? LastUpdated { get; set; }
            public string? MemId { get; set; }
            public string? Naid { get; set; }
            public string? OutstandingBalance { get; set; }
            /// <summary>
            /// ProfilePath holds a path string, not file contents.
            /// </summary>
            public string? ProfilePath { get; set; }
            public string? Status { get; set; }
        }
        /// <summary>
        /// One row of a decline report: four strings and no date, so rows can't be filtered by date
        /// once they are built.
        /// </summary>
        public class DeclineReports
        {
            public string? Borrower { get; set; }
            public string? LoanAmount { get; set; }
            public string? NAID { get; set; }
            public string? Remarks { get; set; }
        }
    }
}
