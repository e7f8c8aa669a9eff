/*
 * Describes one loan payment nested in LoanPaymentController: the member, amounts paid and
 * outstanding, penalty, payment date and type, and collector, all as nullable strings.
 */
namespace ObsaVel.Controllers
{
    public class LoanPaymentController
    {
        public class PaymentModel
        {
            public string? Collector { get; set; }
            public string? DateCreated { get; set; }
            public string? LoanAmount { get; set; }
            public string? MemId { get; set; }
            public string? OutStandingBalance { get; set; }
            public string? PaidAmount { get; set; }
            public string? PaymentDate { get; set; }
            public string? PaymentType { get; set; }
            public string? Penalty { get; set; }
        }
    }
}
