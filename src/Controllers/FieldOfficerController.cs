/*
 * Defines FoVM, a flat record for one field officer nested in FieldOfficerController. It holds
 * name parts and Fullname, contact and address fields, government numbers, ID and profile image
 * paths, and status. It also has a Files list of FileModel, which is what the AuthSystem.Models
 * import supplies.
 */
using AuthSystem.Models;

namespace ObsaVel.Controllers
{
    public class FieldOfficerController
    {
        public class FoVM
        {
            /// <summary>
            /// Age and DOB are separate strings; nothing here derives one from the other.
            /// </summary>
            public string? Age { get; set; }
            /// <summary>
            /// arealists is a single string, unlike the Files list, so it has no structure a reader
            /// can iterate.
            /// </summary>
            public string? arealists { get; set; }
            public string? BackID_Path { get; set; }
            public string? Barangay { get; set; }
            public string? City { get; set; }
            public string? CivilStatus { get; set; }
            public string? Cno { get; set; }
            public string? Country { get; set; }
            public string? DateCreated { get; set; }
            public string? DateUpdated { get; set; }
            public string? DOB { get; set; }
            public string? EmailAddress { get; set; }
            public List<FileModel>? Files { get; set; }
            public string? Fname { get; set; }
            public string? FOID { get; set; }
            public string? FrontID_Path { get; set; }
            public string? Fullname { get; set; }
            public string? Gender { get; set; }
            public string? HouseNo { get; set; }
            public string? Id { get; set; }
            public string? IdNum { get; set; }
            public string? IDType_Name { get; set; }
            public string? Lname { get; set; }
            public string? Mname { get; set; }
            public string? PagIbig { get; set; }
            public string? PhilHealth { get; set; }
            public string? POB { get; set; }
            public string? ProfilePath { get; set; }
            public string? Region { get; set; }
            public string? SSS { get; set; }
            public string? Status { get; set; }
            public string? StatusId { get; set; }
            public string? Suffix { get; set; }
            public string? TypeID { get; set; }
        }
    }
}
