/*
 * Result shapes nested in the partial DBMethods class, each made only of nullable strings.
 * dashdayresult carries ctr_holiday, sundaycount and totaldays, while dayresult carries only
 * totaldays. MultipleStrings groups many loan and holiday figures as text, so each value needs a
 * null check and a parse before any arithmetic.
 */
namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        public class dashdayresult
        {
            public string? ctr_holiday { get; set; }
            public string? sundaycount { get; set; }
            public string? totaldays { get; set; }
        }
        public class dayresult
        {
            public string? totaldays { get; set; }
        }
        public class MultipleStrings
        {
            public string? add_dueday { get; set; }
            public string? AdvancePayment { get; set; }
            public string? daily_collectibles { get; set; }
            public string? DateOfHoliday { get; set; }
            public string? DayOfHoliday { get; set; }
            public string? Deduct_Interest { get; set; }
            public string? HolidayAmount { get; set; }
            public string? HolidayDaysCount { get; set; }
            public string? LifeInsurance { get; set; }
            public string? LoanBalance { get; set; }
            public string? loanreceivable { get; set; }
            public string? total { get; set; }
            public string? total_days { get; set; }
            public string? total_loan_amount { get; set; }
            public string? total_loaninsurance { get; set; }
            public string? total_notarial { get; set; }
        }
    }
}
