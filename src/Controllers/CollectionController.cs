/*
 * Defines the data shapes for collection runs, nested in CollectionController. ColVM holds one
 * collection reference with a list of ColAreaVM, and each area holds a list of CollectionVM2 rows.
 * CollectionTotals pairs a list of the fuller CollectionVM rows with summed figures. Per-row
 * amounts, dates and statuses are nullable strings, while AreaDetailsVM, CollectionPrintedVM and
 * CollectionTotals keep their totals as double, so moving a row amount into a total needs a parse
 * step.
 */
namespace ObsaVel.Controllers
{
    public class CollectionController
    {
        /// <summary>
        /// Full per-borrower collection row: borrower and co-borrower name parts, loan figures,
        /// savings and penalty, plus a collection status and a payment status, each with its own
        /// *_Id string.
        /// </summary>
        public class CollectionVM
        {
            public string? AdvancePayment { get; set; }
            public string? AdvanceStatus { get; set; }
            public string? AmountDue { get; set; }
            public string? ApprovedAdvancePayment { get; set; }
            public string? Area_RefNo { get; set; }
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? Borrower { get; set; }
            public string? Cno { get; set; }
            public string? Co_Borrower { get; set; }
            public string? Co_Cno { get; set; }
            public string? Co_Fname { get; set; }
            public string? Co_Lname { get; set; }
            public string? Co_Mname { get; set; }
            public string? Co_Suffix { get; set; }
            public string? CollectedAmount { get; set; }
            public string? Collection_RefNo { get; set; }
            /// <summary>
            /// The status text and its id are independent strings; nothing keeps them in step, so
            /// change both together.
            /// </summary>
            public string? Collection_Status { get; set; }
            public string? Collection_Status_Id { get; set; }
            public string? DailyCollectibles { get; set; }
            public string? DailySavings { get; set; }
            public string? DateCollected { get; set; }
            public string? DateCreated { get; set; }
            public string? DateOfFullPayment { get; set; }
            public string? DueDate { get; set; }
            public string? FieldExpenses { get; set; }
            public string? FieldOfficer { get; set; }
            public string? FilePath { get; set; }
            public string? Fname { get; set; }
            public string? FOID { get; set; }
            public string? LapsePayment { get; set; }
            public string? Lname { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanInsurance { get; set; }
            public string? LoanPrincipal { get; set; }
            public string? MemId { get; set; }
            public string? Mname { get; set; }
            public string? NAID { get; set; }
            public string? PastDue { get; set; }
            public string? Payment_Method { get; set; }
            public string? Payment_Status { get; set; }
            public string? Payment_Status_Id { get; set; }
            public string? Penalty { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Remarks { get; set; }
            public string? Suffix { get; set; }
            public string? TotalSavingsAmount { get; set; }
            public string? TypeOfCollection { get; set; }
        }
        /// <summary>
        /// Slimmer row used under ColAreaVM.Collection. Compared with CollectionVM it drops the
        /// name parts, LoanAmount, LoanInsurance, Penalty, FieldExpenses, Remarks and the
        /// collection status fields, so copying a CollectionVM into this type loses those values.
        /// </summary>
        public class CollectionVM2
        {
            public string? AdvancePayment { get; set; }
            public string? AmountDue { get; set; }
            public string? ApprovedAdvancePayment { get; set; }
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? Borrower { get; set; }
            public string? Cno { get; set; }
            public string? Co_Borrower { get; set; }
            public string? Co_Cno { get; set; }
            public string? CollectedAmount { get; set; }
            public string? DailyCollectibles { get; set; }
            public string? DateCollected { get; set; }
            public string? DateCreated { get; set; }
            public string? DateOfFullPayment { get; set; }
            public string? DueDate { get; set; }
            public string? FieldOfficer { get; set; }
            public string? FilePath { get; set; }
            public string? FOID { get; set; }
            public string? LapsePayment { get; set; }
            public string? LoanPrincipal { get; set; }
            public string? MemId { get; set; }
            public string? NAID { get; set; }
            public string? PastDue { get; set; }
            public string? Payment_Method { get; set; }
            public string? Payment_Status { get; set; }
            public string? Payment_Status_Id { get; set; }
            public string? ReleasingDate { get; set; }
            public string? TotalSavingsAmount { get; set; }
            public string? TypeOfCollection { get; set; }
        }
        /// <summary>
        /// Per-area summary. AdvancePayment and the Total_* figures are double, so they default to
        /// 0 rather than null, and an area with no rows reads as zero totals that look the same as
        /// real zeros; TotalItems stays a string.
        /// </summary>
        public class AreaDetailsVM
        {
            public double AdvancePayment { get; set; }
            public string? Area_RefNo { get; set; }
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? Collection_RefNo { get; set; }
            public string? DateCreated { get; set; }
            /// <summary>
            /// ExpectedCollection and TotalCollectible are separate doubles; nothing in this type
            /// derives one from the other or from the Total_* fields.
            /// </summary>
            public double ExpectedCollection { get; set; }
            public string? FieldOfficer { get; set; }
            public string? FOID { get; set; }
            public double Total_advance { get; set; }
            public double Total_Balance { get; set; }
            public double Total_collectedAmount { get; set; }
            public double Total_FieldExpenses { get; set; }
            public double Total_lapses { get; set; }
            public double Total_savings { get; set; }
            public double TotalCollectible { get; set; }
            public string? TotalItems { get; set; }
        }
        /// <summary>
        /// Top of the nesting: one collection reference and date, with its areas in ColArea; a null
        /// ColArea throws if iterated.
        /// </summary>
        public class ColVM
        {
            public List<ColAreaVM>? ColArea { get; set; }
            public string? CollectionRef { get; set; }
            public string? DateCreated { get; set; }
        }
        /// <summary>
        /// One area within a collection run, with its rows in Collection; Denomination,
        /// FieldExpenses, Printed_Status and Remarks are per-area text.
        /// </summary>
        public class ColAreaVM
        {
            public string? Area_RefNo { get; set; }
            public string? AreaId { get; set; }
            public string? AreaName { get; set; }
            public List<CollectionVM2>? Collection { get; set; }
            public string? Collection_Status { get; set; }
            public string? CollectionRefNo { get; set; }
            public string? Denomination { get; set; }
            public string? FieldExpenses { get; set; }
            public string? Printed_Status { get; set; }
            public string? Remarks { get; set; }
        }
        /// <summary>
        /// Mixes single values kept as strings (CollectedAmount, OutstandingBalance, Savings,
        /// FieldExpenses) with double totals; the two sets are separate properties with no link
        /// between them.
        /// </summary>
        public class CollectionPrintedVM
        {
            public string? AdvancePayment { get; set; }
            public string? ApprovedAdvancePayment { get; set; }
            public string? ApprovedDailyAmountDue { get; set; }
            public string? Area_RefNo { get; set; }
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? CollectedAmount { get; set; }
            public string? Collection_Status { get; set; }
            public string? DateCollected { get; set; }
            public string? DateCreated { get; set; }
            public double ExpectedCollection { get; set; }
            public string? FieldExpenses { get; set; }
            public string? FieldOfficer { get; set; }
            public string? FOID { get; set; }
            public string? LapsePayment { get; set; }
            public string? OutstandingBalance { get; set; }
            public string? RefNo { get; set; }
            public string? Savings { get; set; }
            public double Total_advance { get; set; }
            public double Total_Balance { get; set; }
            public double Total_collectedAmount { get; set; }
            public double Total_lapses { get; set; }
            public double Total_savings { get; set; }
            public double TotalCollectible { get; set; }
            public string? TotalItems { get; set; }
        }
        /// <summary>
        /// Id and name pair for TypeOfCollection; Id is a string, so comparing it to a number needs
        /// a parse.
        /// </summary>
        public class CollectionTypeVM
        {
            public string? Id { get; set; }
            public string? TypeOfCollection { get; set; }
        }
        /// <summary>
        /// The six totals are plain settable doubles, not computed from Collection, so code that
        /// adds or removes rows must recompute them. For example, rows with CollectedAmount "150"
        /// and "250" must be parsed and summed to give Total_collectedAmount 400.
        /// </summary>
        public class CollectionTotals
        {
            public List<CollectionVM>? Collection { get; set; }
            public double Total_advance { get; set; }
            public double Total_Balance { get; set; }
            public double Total_collectedAmount { get; set; }
            public double Total_lapses { get; set; }
            public double Total_savings { get; set; }
            public double TotalCollectible { get; set; }
        }
    }
}
