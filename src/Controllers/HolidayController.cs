/*
 * Describes one holiday entry nested in HolidayController: its name, date, location, status and a
 * RepeatYearly flag, all held as strings.
 */
namespace ObsaVel.Controllers
{
    public class HolidayController
    {
        public class HolidayListVM
        {
            public string? Date { get; set; }
            public string? DateCreatd { get; set; }
            public string? DateUpdated { get; set; }
            public string? HolidayID { get; set; }
            public string? HolidayName { get; set; }
            public string? Location { get; set; }
            public string? RepeatYearly { get; set; }
            public string? Status { get; set; }
        }
    }
}
