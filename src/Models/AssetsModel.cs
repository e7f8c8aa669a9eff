/*
 * AssetsModel holds only a MotorVehicles string, one per list entry.
 */
namespace AuthSystem.Models
{
    public class AssetsModel
    {
        public string? MotorVehicles { get; set; }
    }
}
