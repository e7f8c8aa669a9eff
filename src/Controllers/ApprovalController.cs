/*
 * Holds two data shapes nested in ApprovalController, both made of nullable strings. CreditModel
 * gathers a member's name parts, the loan amount and terms, interest and insurance values with
 * their *_Type companions, and loan-amount bounds. LoanDetailsVM2 is a smaller per-loan summary
 * with counts of loans and payments.
 */
namespace ObsaVel.Controllers
{
    public class ApprovalController
    {
        /// <summary>
        /// InterestRate, LifeInsurance and LoanInsurance each sit beside a matching *_Type string;
        /// both are plain text, so nothing here ties a value to its type or checks it.
        /// </summary>
        public class CreditModel
        {
            public string? CI_ApprovalDate { get; set; }
            public string? CI_Status { get; set; }
            public string? Cno { get; set; }
            public string? DateApproval { get; set; }
            public string? DateCreated { get; set; }
            public string? Days { get; set; }
            public string? Fname { get; set; }
            public string? Formula { get; set; }
            public string? Fullname { get; set; }
            public string? InterestAmount { get; set; }
            public string? InterestRate { get; set; }
            public string? IR_Type { get; set; }
            public string? LAG_Type { get; set; }
            public string? LAL_Type { get; set; }
            public string? LifeI_Type { get; set; }
            public string? LifeInsurance { get; set; }
            public string? Lname { get; set; }
            /// <summary>
            /// The bounds are strings, so comparing them with LoanAmount needs numeric parsing
            /// first; an ordinal string comparison would rank "900" above "1000".
            /// </summary>
            public string? Loan_amount_Greater { get; set; }
            public string? Loan_amount_Lessthan { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanI_Type { get; set; }
            public string? LoanInsurance { get; set; }
            public string? LoanTypeID { get; set; }
            public string? LoanTypeName { get; set; }
            public string? MemId { get; set; }
            public string? Mname { get; set; }
            public string? NAID { get; set; }
            public string? NameOfTerms { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Remarks { get; set; }
            public string? Suffix { get; set; }
        }
        /// <summary>
        /// Per-loan summary; No_of_Loans and No_of_Payment are counts kept as strings, so they are
        /// null, not zero, when never set.
        /// </summary>
        public class LoanDetailsVM2
        {
            public string? DateApproval { get; set; }
            public string? DateCreated { get; set; }
            public string? LDID { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanType { get; set; }
            public string? MemId { get; set; }
            public string? NAID { get; set; }
            public string? No_of_Loans { get; set; }
            public string? No_of_Payment { get; set; }
            public string? Purpose { get; set; }
            public string? RefNo { get; set; }
            public string? Remarks { get; set; }
            public string? Status { get; set; }
            public string? TermsOfPayment { get; set; }
        }
    }
}
