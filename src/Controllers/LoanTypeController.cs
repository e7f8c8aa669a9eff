/*
 * Defines loan-type shapes nested in LoanTypeController. LoanTypeDetailsVM describes a loan type
 * with its amount range and a TermsofPayment list of TermOfPaymentVM; each of those is a full set
 * of terms carrying TopId and LoanTypeId. TermsVM is a short link of TopId, LoanTypeId and a terms
 * label, and LoanHistoryVM is a separate per-loan history row. All scalars are nullable strings.
 */
namespace ObsaVel.Controllers
{
    public class LoanTypeController
    {
        /// <summary>
        /// Some names here start in lower case (amountDue, loanPrincipal, releasingDate,
        /// totalSavingsAmount), unlike AmountDue, LoanPrincipal, ReleasingDate and
        /// TotalSavingsAmount on CollectionVM. C# is case-sensitive, so copying by property name
        /// needs these mapped explicitly.
        /// </summary>
        public class LoanHistoryVM
        {
            public string? amountDue { get; set; }
            public string? DateCreated { get; set; }
            public string? DateOfFullPayment { get; set; }
            public string? DateReleased { get; set; }
            public string? DueDate { get; set; }
            public string? Fname { get; set; }
            public string? Lname { get; set; }
            public string? LoanAmount { get; set; }
            public string? loanPrincipal { get; set; }
            public string? MemId { get; set; }
            public string? Mname { get; set; }
            public string? NAID { get; set; }
            public string? OutStandingBalance { get; set; }
            public string? Penalty { get; set; }
            public string? RefNo { get; set; }
            public string? releasingDate { get; set; }
            public string? Savings { get; set; }
            public string? Status { get; set; }
            public string? Suffix { get; set; }
            public string? totalSavingsAmount { get; set; }
        }
        public class LoanTypeDetailsVM
        {
            public string? DateCreated { get; set; }
            public string? DateUpdated { get; set; }
            /// <summary>
            /// The range bounds are strings, so checking an amount against them needs numeric
            /// parsing; as text, "5000" would sort after "10000".
            /// </summary>
            public string? LoanAmount_Max { get; set; }
            public string? LoanAmount_Min { get; set; }
            public string? LoanTypeID { get; set; }
            public string? LoanTypeName { get; set; }
            public string? Savings { get; set; }
            public string? Status { get; set; }
            public List<TermOfPaymentVM>? TermsofPayment { get; set; }
        }
        /// <summary>
        /// LAGEF, LALV, LifeI, LoanI and TypeOfCollection each carry both a name and an id string,
        /// while IR_Type has no id beside it. The notarial thresholds LessThanNotarialAmount and
        /// GreaterThanEqualNotarialAmount are separate strings.
        /// </summary>
        public class TermOfPaymentVM
        {
            public string? DeductInterest { get; set; }
            public string? Formula { get; set; }
            public string? FormulaID { get; set; }
            public string? GreaterThanEqualNotarialAmount { get; set; }
            public string? InterestApplied { get; set; }
            public string? InterestRate { get; set; }
            public string? IR_Type { get; set; }
            public string? LAGEF_Type { get; set; }
            public string? LAGEF_TypeID { get; set; }
            public string? LALV_Type { get; set; }
            public string? LALV_TypeID { get; set; }
            public string? LessThanNotarialAmount { get; set; }
            public string? LifeI_Type { get; set; }
            public string? LifeI_TypeID { get; set; }
            public string? LifeInsuranceAmount { get; set; }
            public string? LoanI_Type { get; set; }
            public string? LoanI_TypeID { get; set; }
            public string? LoanInsuranceAmount { get; set; }
            public string? LoanTypeId { get; set; }
            public string? NameOfTerms { get; set; }
            public string? NoAdvancePayment { get; set; }
            public string? NotarialFeeOrigin { get; set; }
            public string? OldFormula { get; set; }
            public string? Status { get; set; }
            public string? Terms { get; set; }
            public string? TopId { get; set; }
            public string? TypeOfCollection { get; set; }
            public string? TypeOfCollectionID { get; set; }
        }
        public class TermsVM
        {
            public string? LoanTypeId { get; set; }
            public string? TermsofPayment { get; set; }
            public string? TopId { get; set; }
        }
    }
}
