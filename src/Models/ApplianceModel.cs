/*
 * ApplianceModel holds an appliance, its Brand and an NAID, all strings.
 */
namespace AuthSystem.Models
{
    public class ApplianceModel
    {
        public string? Appliances { get; set; }
        public string? Brand { get; set; }
        public string? NAID { get; set; }
    }
}
