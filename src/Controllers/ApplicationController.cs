/*
 * Declares two view-model shapes for loan applications as nested types of ApplicationController.
 * ApplicationVM is a flat record that carries one application's borrower, approval, release and
 * loan-term fields. NewApplicationVM keeps the application header and attaches its loans as lists
 * of MemberController types, split into group loans and individual loans. Every scalar is a
 * nullable string, so amounts, dates and ids arrive as text and any caller doing arithmetic or
 * comparison must parse them first.
 */
namespace ObsaVel.Controllers
{
    public class ApplicationController
    {
        /// <summary>
        /// One row per application and loan; dates, amounts and the Days count are all strings, and
        /// any property left unset stays null rather than defaulting to zero or empty.
        /// </summary>
        public class ApplicationVM
        {
            /// <summary>
            /// The two approval stages are held side by side as numbered date and approver pairs;
            /// the _1 and _2 suffixes are the only thing that keeps them apart, with no collection
            /// behind them.
            /// </summary>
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
            public string? Borrower { get; set; }
            public string? BorrowerCno { get; set; }
            public string? CI_ApprovalDate { get; set; }
            public string? CI_ApprovedBy { get; set; }
            public string? Cno { get; set; }
            public string? Co_Cno { get; set; }
            public string? CoBorrower { get; set; }
            public string? Courerier { get; set; }
            public string? CourerierName { get; set; }
            public string? CourierCNo { get; set; }
            public string? CreatedBy { get; set; }
            public string? DateApproval { get; set; }
            public string? DateCreated { get; set; }
            public string? DateSubmitted { get; set; }
            public string? Days { get; set; }
            public string? DeclineDate { get; set; }
            public string? DeclinedBy { get; set; }
            public string? Denomination { get; set; }
            public string? GroupId { get; set; }
            public string? GroupName { get; set; }
            public string? Interest { get; set; }
            public string? LDID { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanType { get; set; }
            public string? LoanTypeID { get; set; }
            public string? Mem_status { get; set; }
            public string? MemId { get; set; }
            public string? ModeOfRelease { get; set; }
            public string? ModeOfReleaseReference { get; set; }
            public string? NAID { get; set; }
            public string? NameOfTerms { get; set; }
            public string? RefNo { get; set; }
            public string? ReleasedBy { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Remarks { get; set; }
            public string? Status { get; set; }
            public string? StatusId { get; set; }
            public string? SubmittedBy { get; set; }
            public string? TermsOfPayment { get; set; }
        }
        /// <summary>
        /// Header for an application whose loan lines are nested in two separate nullable lists,
        /// GroupLoan and IndividualLoan; iterating a null list throws, so check each for null
        /// before looping.
        /// </summary>
        public class NewApplicationVM
        {
            public string? AreaName { get; set; }
            public string? Borrower { get; set; }
            public string? BorrowerCno { get; set; }
            public string? Co_Cno { get; set; }
            public string? CoBorrower { get; set; }
            public string? DateApproval { get; set; }
            public string? DateCreated { get; set; }
            public List<MemberController.GroupApplicationVM2>? GroupLoan { get; set; }
            public List<MemberController.ApplicationVM2>? IndividualLoan { get; set; }
            public string? MemId { get; set; }
            public string? NAID { get; set; }
            public string? RefNo { get; set; }
            public string? Remarks { get; set; }
            public string? Status { get; set; }
            public string? StatusId { get; set; }
        }
    }
}
