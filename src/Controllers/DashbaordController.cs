/*
 * Holds two per-area figures nested in DashbaordController: AreaActiveCollection, with active and
 * past-due amounts as doubles and a NoPayment count as int, and TotalLapses, which carries one
 * lapse total per area.
 */
namespace ObsaVel.Controllers
{
    public class DashbaordController
    {
        public class AreaActiveCollection
        {
            public double ActiveCollection { get; set; }
            public string? AreaId { get; set; }
            public string? MemId { get; set; }
            public int NoPayment { get; set; }
            public double PastDueCollection { get; set; }
        }
        public class TotalLapses
        {
            public string? AreaId { get; set; }
            public string? AreaName { get; set; }
            public double TotalLapsesPayment { get; set; }
        }
    }
}
