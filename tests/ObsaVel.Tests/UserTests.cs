/*
 * Checks DBMethods' notification, user and module queries against rows each test inserts, reading
 * back the string fields of the returned models. Notifications are written through
 * InsertNotification, while users, statuses, types, officers and modules are seeded directly with
 * Insert.
 */
using ObsaVel.Manager;
using Xunit;

namespace ObsaVel.Tests
{
    public class UserTests : DatabaseTest
    {
        [Fact]
        public void Notifications_are_recorded_and_listed_with_read_state()
        {
            var db = new DBMethods();
            // The first notification returns "1". Its sixth argument "2" is later listed as
            // Unread, while the "1" given to the second one is listed as Read.
            Assert.Equal("1", db.InsertNotification("Approved", "2026-12-01 09:30:00", "Loans", "Ana", "U1", "2", "NA-1"));
            db.InsertNotification("Released", "2026-12-02 10:00:00", "Loans", "Ben", "U2", "1", "NA-2");

            var list = db.GetNotificationList();

            Assert.Equal(2, list.Count);
            var unread = list.Single(n => n.Reference == "NA-1");
            Assert.Equal(("Approved", "2026-12-01 09:30:00", "Loans", "Ana", "U1", "Unread"), (unread.Actions, unread.DateCreated, unread.Module, unread.Name, unread.UserId, unread.isRead));
            Assert.Equal("Read", list.Single(n => n.Reference == "NA-2").isRead);
        }

        [Fact]
        public void GetUserList_joins_status_type_and_field_officer()
        {
            Insert("tbl_Status_Model", new { Name = "Active" });
            Insert("tbl_UserType_Model", new { UserType = "Collector" });
            Insert("tbl_FieldOfficer_Model", new { FOID = "FO-1", Fname = "Carl", Lname = "Diaz" });
            // The status, user type and field officer rows are each the first in their tables, so
            // ids 1 and FO-1 resolve to their names. The officer shows as first and last name
            // joined by a comma, and the unseeded DateUpdated reads back as an empty string.
            Insert("tbl_User_Model", new { Username = "ana", Fname = "Ana", Mname = "B", Lname = "Cruz", Status = 1, UserTypeId = 1, UserId = "U1", FOID = "FO-1", DateCreated = "2026-11-30 08:05:09" });

            var user = Assert.Single(new DBMethods().GetUserList());

            Assert.Equal((1, "Ana B Cruz", "Active", "Collector", "Carl, Diaz", "2026-11-30 08:05:09", ""), (user.Id, user.Fullname, user.StatusName, user.UserType, user.FieldOfficer, user.DateCreated, user.DateUpdated));
        }

        [Fact]
        public void User_modules_and_modules_are_listed()
        {
            // The user has no middle name, and the user module's Fullname joins first and last
            // name with a single space.
            Insert("tbl_User_Model", new { Fname = "Ana", Lname = "Cruz", UserId = "U1" });
            Insert("tbl_Module_Model", new { module_name = "Loans", module_code = "M1", module_category = "Main", created_by = "admin", DateCreated = "2026-10-01 07:00:00" });
            Insert("tbl_UserModule_Model", new { user_id = "U1", module_code = "M1", CreatedBy = "admin" });
            var db = new DBMethods();

            var userModule = Assert.Single(db.GetUserModuleList());
            var module = Assert.Single(db.GetModuleList());

            Assert.Equal(("Loans", "Main", "Ana Cruz", "U1"), (userModule.module_name, userModule.module_category, userModule.Fullname, userModule.UserId));
            Assert.Equal(("M1", "admin", "2026-10-01 07:00:00"), (module.module_code, module.created_by, module.DateCreated));
        }
    }
}
