/*
 * Nests two report row shapes. Reports_Collection holds totals for an area, a field officer and a
 * collection date, and Reports_Release holds one released loan per row. Every field is a string,
 * so the Total values and LoanAmount must be parsed before summing; adding the strings directly
 * would concatenate them, so "10" + "5" gives "105".
 */
namespace ObsaVel.Controllers
{
    public class ReportsController
    {
        public class Reports_Collection
        {
            public string? AreaName { get; set; }
            public string? CashRemit { get; set; }
            public string? DateCollected { get; set; }
            public string? FieldOfficer { get; set; }
            public string? TotalAdvance { get; set; }
            public string? TotalCollection { get; set; }
            public string? TotalLapses { get; set; }
            public string? TotalNP { get; set; }
            public string? TotalSavings { get; set; }
        }
        public class Reports_Release
        {
            public string? AdvancePayment { get; set; }
            public string? Area { get; set; }
            public string? Borrower { get; set; }
            public string? Co_Borrower { get; set; }
            public string? DueDate { get; set; }
            public string? LoanAmount { get; set; }
            public string? LoanType { get; set; }
            public string? MemId { get; set; }
            public string? NAID { get; set; }
            public string? ReleasingDate { get; set; }
            public string? Status { get; set; }
            public string? TermofPayment { get; set; }
        }
    }
}
