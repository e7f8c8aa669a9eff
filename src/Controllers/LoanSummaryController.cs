/*
 * Defines LoanSummaryVM, one wide flat record for a loan, nested in LoanSummaryController. It
 * brings together borrower and co-borrower name parts, loan and approved figures, interest,
 * insurance, notarial fee and savings values, holiday counts and amounts, and the approval trail.
 * Every value is a nullable string, so any sum or comparison needs a parse step first.
 */
namespace ObsaVel.Controllers
{
    public class LoanSummaryController
    {
        public class LoanSummaryVM
        {
            public string? AdvancePayment { get; set; }
            public string? APFID { get; set; }
            /// <summary>
            /// Each step of the trail pairs a display name with a *_UserId string: CI approval, two
            /// approval stages, note, decline, release, submission and creation. The two are
            /// separate fields, so updating one does not update the other.
            /// </summary>
            public string? App_ApprovalDate_1 { get; set; }
            public string? App_ApprovalDate_2 { get; set; }
            public string? App_ApprovedBy_1 { get; set; }
            public string? App_ApprovedBy_1_UserId { get; set; }
            public string? App_ApprovedBy_2 { get; set; }
            public string? App_ApprovedBy_2_UserId { get; set; }
            public string? App_Notedby { get; set; }
            public string? App_Notedby_UserId { get; set; }
            public string? App_NotedDate { get; set; }
            /// <summary>
            /// Approved* fields hold values next to unprefixed ones such as AdvancePayment,
            /// LoanAmount and NotarialFee; the two versions are separate strings with no link
            /// between them.
            /// </summary>
            public string? ApprovedAdvancePayment { get; set; }
            public string? ApprovedDailyAmountDue { get; set; }
            public string? ApprovedLoanAmount { get; set; }
            public string? ApprovedNotarialFee { get; set; }
            public string? ApprovedReleasingAmount { get; set; }
            public string? ApprovedTermsOfPayment { get; set; }
            public string? ApproveedInterest { get; set; }
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? Borrower { get; set; }
            public string? CI_ApprovalDate { get; set; }
            public string? CI_ApprovedBy { get; set; }
            public string? CI_ApprovedBy_UserId { get; set; }
            public string? City { get; set; }
            public string? Cno { get; set; }
            public string? Co_Cno { get; set; }
            public string? Co_Fname { get; set; }
            public string? Co_Lname { get; set; }
            public string? Co_Mname { get; set; }
            public string? Co_Suffix { get; set; }
            public string? CreatedBy { get; set; }
            public string? CreatedBy_UserId { get; set; }
            public string? DailyCollectibles { get; set; }
            public string? Date { get; set; }
            public string? DateCreated { get; set; }
            /// <summary>
            /// Holiday values are flat strings rather than a list. A count such as HolidayDaysCount
            /// "3" must be parsed to a number before it can take part in any arithmetic.
            /// </summary>
            public string? DateOfHoliday { get; set; }
            public string? DateSubmitted { get; set; }
            public string? DayOfHoliday { get; set; }
            public string? Days { get; set; }
            public string? DeclineDate { get; set; }
            public string? DeclinedBy { get; set; }
            public string? DeclinedBy_UserId { get; set; }
            public string? DeductInterest { get; set; }
            public string? DueDate { get; set; }
            public string? Fname { get; set; }
            public string? HolidayAmount { get; set; }
            public string? HolidayDaysCount { get; set; }
            public string? InterestRate { get; set; }
            public string? LifeInsurance { get; set; }
            public string? Lname { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanBalance { get; set; }
            public string? LoanI_Type { get; set; }
            public string? LoanInsurance { get; set; }
            public string? MemId { get; set; }
            public string? Mname { get; set; }
            public string? ModeOfRelease { get; set; }
            public string? ModeOfReleaseReference { get; set; }
            public string? NAID { get; set; }
            public string? NoAdvancePayment { get; set; }
            public string? NotarialFee { get; set; }
            public string? PrincipalLoan { get; set; }
            public string? ReleasedBy { get; set; }
            public string? ReleasedBy_UserId { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Savings { get; set; }
            public string? SubmittedBy { get; set; }
            public string? SubmittedBy_UserId { get; set; }
            public string? Suffix { get; set; }
            /// <summary>
            /// These totals are stored values, not computed from the fields above, so they keep
            /// whatever was set even if the inputs change.
            /// </summary>
            public string? Total_InterestAmount { get; set; }
            public string? Total_LoanReceivable { get; set; }
            public string? TotalSavingsAmount { get; set; }
            public string? TotalSavingUsed { get; set; }
            public string? TypeOfCollection { get; set; }
        }
    }
}
