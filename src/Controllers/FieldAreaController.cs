/*
 * Describes field areas in two shapes nested in FieldAreaController. AreaVM keeps Location as one
 * string, while AreaVM2 holds a list of LocVM wrappers so one area can carry several locations.
 * Fieldexpenses ties an expense description and amount text to an area id.
 */
namespace ObsaVel.Controllers
{
    public class FieldAreaController
    {
        public class AreaVM
        {
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? DateCreated { get; set; }
            public string? DateUpdated { get; set; }
            public string? FOID { get; set; }
            public string? Fullname { get; set; }
            public string? Location { get; set; }
            public string? Status { get; set; }
            public string? StatusId { get; set; }
        }
        public class AreaVM2
        {
            public string? AreaID { get; set; }
            public string? AreaName { get; set; }
            public string? FOID { get; set; }
            public string? Fullname { get; set; }
            /// <summary>
            /// A null list means no locations were set; check for null before iterating.
            /// </summary>
            public List<LocVM>? Location { get; set; }
            public string? Status { get; set; }
            public string? StatusId { get; set; }
        }
        public class LocVM
        {
            public string? Location { get; set; }
        }
        public class Fieldexpenses
        {
            public string? AreaId { get; set; }
            public string? ExpensesDescription { get; set; }
            public string? FieldExpenses { get; set; }
        }
    }
}
