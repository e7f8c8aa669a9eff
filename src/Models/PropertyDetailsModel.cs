/*
 * PropertyDetailsModel holds a single Property string for each list entry.
 */
namespace AuthSystem.Models
{
    public class PropertyDetailsModel
    {
        public string? Property { get; set; }
    }
}
