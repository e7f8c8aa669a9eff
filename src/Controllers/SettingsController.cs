/*
 * SettingsModel holds company settings, MonthlyTarget included, as text. MonthlyReferenceModel
 * pairs a ReferenceNo with its Id and creation date. Both classes use only strings.
 */
namespace ObsaVel.Controllers
{
    public class SettingsController
    {
        public class SettingsModel
        {
            public string? CompanyAddress { get; set; }
            public string? CompanyCno { get; set; }
            public string? CompanyEmail { get; set; }
            public string? DisplayReset { get; set; }
            public string? Id { get; set; }
            public string? MonthlyTarget { get; set; }
        }
        public class MonthlyReferenceModel
        {
            public string? DateCreated { get; set; }
            public string? Id { get; set; }
            public string? ReferenceNo { get; set; }
        }
    }
}
