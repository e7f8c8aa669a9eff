/*
 * UserVM carries one user row, with the name both split into Fname, Mname and Lname and whole as
 * Fullname, and the user type both as text and as id. Id is an int that reads 0 when unset and is
 * distinct from the string UserId, so lookups must use one of the two consistently.
 */
namespace ObsaVel.Controllers
{
    public class TypeController
    {
        public class UserVM
        {
            public string? Address { get; set; }
            public string? Cno { get; set; }
            public string? DateCreated { get; set; }
            public string? DateUpdated { get; set; }
            public string? FieldOfficer { get; set; }
            public string? Fname { get; set; }
            public string? FOID { get; set; }
            public string? Fullname { get; set; }
            public int Id { get; set; }
            public string? Lname { get; set; }
            public string? Mname { get; set; }
            public string? ProfilePath { get; set; }
            public string? StatusName { get; set; }
            public string? UserId { get; set; }
            public string? Username { get; set; }
            public string? UserType { get; set; }
            public string? UserTypeId { get; set; }
        }
    }
}
