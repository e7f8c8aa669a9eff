/*
 * ChildModel holds a child's names, FamId and NOS as strings; Age is an int that reads 0 when
 * unset.
 */
namespace AuthSystem.Models
{
    public class ChildModel
    {
        public int Age { get; set; }
        public string? FamId { get; set; }
        public string? Fname { get; set; }
        public string? Lname { get; set; }
        public string? Mname { get; set; }
        public string? NOS { get; set; }
    }
}
