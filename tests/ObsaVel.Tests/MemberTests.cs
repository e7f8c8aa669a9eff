/*
 * Tests DBMethods' member, application and group queries, which assemble nested lists around each
 * member: family, business files, assets, loans and co-maker files. SeedLookups supplies the
 * statuses, type names, loan types, terms and approving user that the queries turn ids into text
 * with. SeedMember, SeedArea and SeedApplication build a member, the North area holding that
 * member's barangay and city, and an individual or group application. SeedBlankDetails adds rows
 * with their numbers left null, and the lists are still expected to load with them present.
 */
using ObsaVel.Manager;
using Xunit;

namespace ObsaVel.Tests
{
    public class MemberTests : DatabaseTest
    {
        /// <summary>A member of San Roque, Marikina with family, business, assets, files and a co-maker.</summary>
        static void SeedMember(string memId, string fname, string filesUploaded = "a.jpg|b.jpg")
        {
            // BO_Status is the text "true" and is expected to read back as "1". HouseStatusId 3 is
            // read as Owned.
            Insert("tbl_Member_Model", new { MemId = memId, Fname = fname, Mname = "B", Lname = "Cruz", Suffix = "Jr", Cno = "0917", Barangay = "San Roque", City = "Marikina", Status = 1, BO_Status = "true", HouseStatusId = 3, DateCreated = "2026-10-01 08:00:00", DateUpdated = "2026-10-02 08:00:00" });
            Insert("tbl_FamBackground_Model", new { FamId = "F-" + memId, MemId = memId, Fname = "Rosa", NOD = "2" });
            Insert("tbl_ChildInfo_Model", new { FamId = "F-" + memId, Fname = "Lia", Age = 7, NOS = "Grade 2" });
            // FilesUploaded packs file names separated by a bar, and each name becomes one
            // BusinessFiles entry.
            Insert("tbl_BusinessInformation_Model", new { MemId = memId, BusinessName = "Store", YOB = 2019, NOE = 2, Salary = 1500.5, VOS = 200, AOS = 300, B_status = 1, Status = 1, FilesUploaded = filesUploaded });
            Insert("tbl_AssetsProperties_Model", new { MemId = memId, MotorVehicles = "Tricycle" });
            Insert("tbl_Property_Model", new { MemId = memId, Property = "Lot" });
            Insert("tbl_BankAccounts_Model", new { MemId = memId, BankName = "BPI", Address = "Main St" });
            // Type 1 is expected to read as the file type Profile.
            Insert("tbl_fileupload_Model", new { MemId = memId, FileName = "id.jpg", FilePath = "/files/" + memId + ".jpg", Type = 1, Status = 1 });
            // The co-maker is linked to the member by MemId, and its file is linked by CMID.
            Insert("tbl_CoMaker_Model", new { CMID = "CM-" + memId, MemId = memId, Fname = "Dan", Lnam = "Reyes", Cno = "0918", HouseStatusId = 3 });
            Insert("tbl_CoMakerFileUpload_Model", new { CMID = "CM-" + memId, FileName = "co.jpg", FilePath = "/co/" + memId + ".jpg", Status = 1 });
        }

        /// <summary>A child and a business of the member with their numbers left empty.</summary>
        static void SeedBlankDetails(string memId)
        {
            Insert("tbl_ChildInfo_Model", new { FamId = "F-" + memId, Fname = "Tom" });
            Insert("tbl_BusinessInformation_Model", new { MemId = memId, BusinessName = "Stall", B_status = 1, Status = 1 });
        }

        static void SeedLookups()
        {
            Insert("tbl_Status_Model", new { Name = "Active" });
            // The expectations read type 1 as Profile and type 3 as Owned, so the order of these
            // three rows matters.
            Insert("tbl_TypesModel", new { TypeName = "Profile" });
            Insert("tbl_TypesModel", new { TypeName = "Amount" });
            Insert("tbl_TypesModel", new { TypeName = "Owned" });
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual" });
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-02", LoanTypeName = "Group" });
            // Terms are shown as name, days and "Days", and the rate as rate and type, e.g. "Daily
            // 60 Days" and "0.1 Percentage".
            Insert("tbl_TermsOfPayment_Model", new { TopId = "TOP-01", NameOfTerms = "Daily", LoanTypeId = "LT-01", Days = 60, InterestRate = 0.1, InterestType = "Percentage" });
            Insert("tbl_TermsOfPayment_Model", new { TopId = "TOP-02", NameOfTerms = "Weekly", LoanTypeId = "LT-02", Days = 90, InterestRate = 0.2, InterestType = "Percentage" });
            // CI_ApprovedBy stores U1, and the queries show that user's Username instead.
            Insert("tbl_User_Model", new { Username = "carla", UserId = "U1" });
        }

        static void SeedArea()
        {
            Insert("tbl_FieldOfficer_Model", new { FOID = "FO-1", Fname = "Carl" });
            Insert("tbl_Area_Model", new { AreaID = "A-1", Area = "North", City = "San Roque,Marikina", FOID = "FO-1" });
        }

        static void SeedApplication(string naid, string memId, int status = 1, string? groupId = null)
        {
            Insert("tbl_Application_Model", new { NAID = naid, MemId = memId, RefNo = "R-" + naid, Status = status, Remarks = "note " + naid, DateCreated = "2026-11-01 09:00:00", CI_ApprovedBy = "U1" });
            // A null groupId gives an individual loan (LT-01, TOP-01); any other value gives a
            // group loan (LT-02, TOP-02). ApprovedTermsOfPayment is TOP-01 in both cases.
            Insert("tbl_LoanDetails_Model", new { LDID = "LD-" + naid, NAID = naid, MemId = memId, GroupId = groupId, LoanAmount = 5000, LoanTypeID = groupId == null ? "LT-01" : "LT-02", TermsOfPayment = groupId == null ? "TOP-01" : "TOP-02", Purpose = "Store", ApprovedLoanAmount = 4500, ApprovedTermsOfPayment = "TOP-01" });
            Insert("tbl_Appliance_Model", new { NAID = naid, Brand = "Sharp", Description = "Fridge" });
        }

        [Fact]
        public void Member_list_carries_nested_details_and_filters_by_fullname()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedMember("M-2", "Ben");
            SeedBlankDetails("M-2");
            SeedApplication("NA-1", "M-1");
            var db = new DBMethods();

            var ana = db.GetMemberList().Single(m => m.MemId == "M-1");
            // "Ben B" is a part of M-2's full name only; "Zed" matches nobody.
            var filtered = Assert.Single(db.GetMembershipFilterByFullname("Ben B"));

            Assert.Equal(("Ana B Cruz Jr", "1", "Active", "Owned", "Rosa", "Dan", "Reyes", "Store"), (ana.Fullname, ana.BO_Status, ana.Status, ana.House_Stats, ana.F_Fname, ana.Co_Fname, ana.Co_Lname, ana.Purpose));
            // The appliance's Description comes back as Appliances, and the file's Type 1 as its
            // FileType name.
            Assert.Equal((7, "Tricycle", "Lot", "BPI", "Fridge", "Profile"), (Assert.Single(ana.Child!).Age, Assert.Single(ana.Assets!).MotorVehicles, Assert.Single(ana.Property!).Property, Assert.Single(ana.Bank!).BankName, Assert.Single(ana.Appliances!).Appliances, Assert.Single(ana.Files!).FileType));
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, Assert.Single(ana.Business!).BusinessFiles!.Select(f => f.FilePath));
            var loan = Assert.Single(ana.IndividualLoan!);
            Assert.Equal(("5000", "Daily 60 Days", "0.1 Percentage", "carla"), (loan.LoanAmount, loan.Terms, loan.InterestRate, loan.CI_ApprovedBy));
            Assert.Equal("M-2", filtered.MemId);
            Assert.Empty(db.GetMembershipFilterByFullname("Zed"));
        }

        [Fact]
        public void Member_lists_for_forms_display_and_the_day()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedApplication("NA-1", "M-1");
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-1", MemId = "M-1", OutstandingBalance = 1200 });
            // M-0 has status 0 and is expected to be absent from GetMemberDisplay.
            Insert("tbl_Member_Model", new { MemId = "M-0", Fname = "Old", Status = 0 });
            SeedMember("M-3", "Ana");
            var db = new DBMethods();

            var formMember = db.MemApplicationList().Single(m => m.MemId == "M-1");
            var displayed = db.GetMemberDisplay();
            var display = displayed.Single(m => m.MemId == "M-1");
            var daily = db.GetAllMemberList_daily().Single(m => m.MemId == "M-1");

            Assert.Equal(("Ana B Cruz Jr", "M-1"), (formMember.Fullname, formMember.MemId));
            // Two members who share a first name are both shown.
            Assert.Equal(new[] { "M-1", "M-3" }, displayed.Select(m => m.MemId).OrderBy(m => m));
            // Borrower joins last, first, middle and suffix with commas. CurrentLoan is the loan
            // amount, OutstandingBalance comes from history, and LastUpdated is the date part of
            // DateUpdated.
            Assert.Equal(("Cruz, Ana, B, Jr", "Active", "5000", "1200", "2026-10-02", "NA-1", "/files/M-1.jpg"), (display.Borrower, display.Status, display.CurrentLoan, display.OutstandingBalance, display.LastUpdated, display.Naid, display.ProfilePath));
            // This list writes first, middle, then last and suffix separated by a space, and keeps
            // DateCreated whole.
            Assert.Equal(("Ana, B, Cruz Jr", "Owned", "Active", "2026-10-01 08:00:00"), (daily.Member, daily.HouseStatus, daily.STATUS, daily.DateCreated));
        }

        [Fact]
        public void Application_members_carry_their_business_files()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedBlankDetails("M-1");
            SeedArea();
            SeedApplication("NA-1", "M-1");
            var db = new DBMethods();

            var listed = Assert.Single(db.GetApplicationMemberList());
            var detailed = Assert.Single(db.GetApplicationMemberFilterList("NA-1"));

            // TermsOfPayment here is only the term's name, without its days.
            Assert.Equal(("1", "Daily", "5000"), (listed.BO_Status, listed.TermsOfPayment, Assert.Single(listed.IndividualLoan!).LoanAmount));
            // The Stall business from SeedBlankDetails has no files, so the Store business is
            // picked out by name.
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, listed.Business!.Single(b => b.BusinessName == "Store").BusinessFiles!.Select(f => f.FilePath));
            Assert.Equal("/co/M-1.jpg", Assert.Single(detailed.Co_Files!).FilePath);
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, detailed.Business!.Single(b => b.BusinessName == "Store").BusinessFiles!.Select(f => f.FilePath));
            // An unknown NAID gives an empty list.
            Assert.Empty(db.GetApplicationMemberFilterList("NA-9"));
        }

        [Fact]
        public void GetBusinessMemberFiles_splits_on_bars()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedBlankDetails("M-1");

            var business = new DBMethods().GetBusinessMemberFiles("M-1").Single(b => b.BusinessName == "Store");

            // Salary is read as a decimal, and B_status 1 becomes Active.
            Assert.Equal(("Store", 2019, 1500.5m, "Active"), (business.BusinessName, business.YOB, business.Salary, business.B_status));
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, business.BusinessFiles!.Select(f => f.FilePath));
        }

        [Fact]
        public void Applications_are_listed_by_area_and_found_by_id()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedMember("M-2", "Ben");
            SeedArea();
            SeedApplication("NA-1", "M-1");
            SeedApplication("NA-2", "M-2");
            var db = new DBMethods();

            var byArea = db.GetApplicationList();
            var byId = Assert.Single(db.GetApplicationListFilter("NA-2"));

            Assert.Equal(new[] { "NA-1", "NA-2" }, byArea.Select(a => a.NAID).OrderBy(n => n));
            Assert.Equal("carla", byArea.Single(a => a.NAID == "NA-2").CI_ApprovedBy);
            // AreaName North comes from the area whose City holds the member's barangay and city.
            // The application itself names no area.
            Assert.Equal(("Cruz, Ben, B", "North", "Individual", "Daily 60 Days", "0.1 Percentage", "carla", "2026-11-01 09:00:00"), (byId.Borrower, byId.AreaName, byId.LoanType, byId.TermsOfPayment, byId.Interest, byId.CI_ApprovedBy, byId.DateCreated));
        }

        [Fact]
        public void Individual_and_new_applications_are_listed()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedMember("M-2", "Ben");
            SeedArea();
            Insert("tbl_Group_Model", new { GroupID = "G-1", GroupName = "Alpha" });
            SeedApplication("NA-1", "M-1");
            SeedApplication("NA-2", "M-2", groupId: "G-1");
            var db = new DBMethods();

            // NA-2 carries a GroupId, so only NA-1 is an individual application.
            var individual = Assert.Single(db.GetIndividualList());
            var fresh = db.GetNewApplicationList();

            Assert.Equal(("NA-1", "Cruz, Ana, B", "Individual", "Active"), (individual.NAID, individual.Borrower, individual.LoanType, individual.Status));
            var single = fresh.Single(a => a.NAID == "NA-1");
            var grouped = fresh.Single(a => a.NAID == "NA-2");
            // Each application fills exactly one of the two loan lists, chosen by whether its loan
            // has a GroupId.
            Assert.Equal(("5000", 0), (Assert.Single(single.IndividualLoan!).LoanAmount, single.GroupLoan!.Count));
            Assert.Equal(("G-1", 0), (Assert.Single(grouped.GroupLoan!).GroupId, grouped.IndividualLoan!.Count));
            Assert.Equal(("carla", "note NA-2"), (grouped.GroupLoan!.Single().CI_ApprovedBy, grouped.GroupLoan!.Single().Remarks));
        }

        [Fact]
        public void Group_applications_carry_the_rate_and_approved_terms()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            Insert("tbl_Group_Model", new { GroupID = "G-1", GroupName = "Alpha" });
            SeedApplication("NA-1", "M-1", groupId: "G-1");
            // Another term of the group loan type, which the application did not take.
            Insert("tbl_TermsOfPayment_Model", new { TopId = "TOP-03", NameOfTerms = "Monthly", LoanTypeId = "LT-02", Days = 30, InterestRate = 0.3, InterestType = "Percentage" });

            var application = Assert.Single(new DBMethods().GetGroupApplicationList());

            // coBorrower joins last, first and middle with commas, so the co-maker's missing
            // middle name leaves a trailing separator.
            Assert.Equal(("Alpha", "Cruz, Ana, B", "Reyes, Dan, ", "carla"), (application.GroupName, application.Borrower, application.coBorrower, application.CI_ApprovedBy));
            var details = Assert.Single(application.Loandetails!);
            // Terms and rate come from the loan's own TOP-02, while ApprovedTermsOfPayment is
            // returned as the raw id TOP-01. The extra TOP-03 of the same loan type adds no second
            // details row.
            Assert.Equal(("Weekly 90 Days", "0.2 Percentage", "4500", "TOP-01", "Group"), (details.Terms, details.InterestRate, details.ApprovedLoanAmount, details.ApprovedTermsOfPayment, details.LoanType));
        }

        [Fact]
        public void Groups_list_every_member_of_the_group_and_their_applications()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedMember("M-2", "Ben");
            SeedBlankDetails("M-2");
            SeedMember("M-3", "Cid");
            Insert("tbl_Group_Model", new { GroupID = "G-1", GroupName = "Alpha", Status = 1 });
            // G-2 has no detail rows, and M-3 belongs to no group.
            Insert("tbl_Group_Model", new { GroupID = "G-2", GroupName = "Beta", Status = 1 });
            Insert("tbl_GroupDetails_Model", new { GroupId = "G-1", MemId = "M-1" });
            Insert("tbl_GroupDetails_Model", new { GroupId = "G-1", MemId = "M-2" });
            SeedApplication("NA-1", "M-1", groupId: "G-1");
            var db = new DBMethods();

            var groups = db.GetGroupListMember();
            var group = groups.Single(g => g.GroupID == "G-1");
            var app = Assert.Single(db.GetGroupList());

            // A group without members yet is listed with no members.
            Assert.Empty(groups.Single(g => g.GroupID == "G-2").MemberList!);

            Assert.Equal(("G-1", "Alpha", "Active"), (group.GroupID, group.GroupName, group.Status));
            Assert.Equal(new[] { "M-1", "M-2" }, group.MemberList!.Select(m => m.MemId).OrderBy(m => m));
            // The first member is expected to be M-1, because M-2 also has the Stall business and
            // Single would fail on its two businesses.
            Assert.Equal(new[] { "a.jpg", "b.jpg" }, group.MemberList!.First().Business!.Single().BusinessFiles!.Select(f => f.FilePath));
            // Both members carry NA-1's group loan, although only M-1 applied.
            Assert.All(group.MemberList!, m => Assert.Equal("LD-NA-1", Assert.Single(m.GroupLoan!).LDID));
            Assert.Equal(("Alpha", "G-1", "NA-1", "Active", "Cruz, Ana, B"), (app.GroupName, app.GroupId, app.NAID, app.Mem_status, app.Borrower));
        }

        [Fact]
        public void Report_Decline_lists_applications_with_status_11()
        {
            SeedLookups();
            SeedMember("M-1", "Ana");
            SeedMember("M-2", "Ben");
            // NA-1 gets status 11. NA-2 keeps the default status 1 and is expected to be left out
            // of the decline report.
            SeedApplication("NA-1", "M-1", status: 11);
            SeedApplication("NA-2", "M-2");

            var declined = Assert.Single(new DBMethods().Report_Decline());

            // Borrower joins last, first, middle and suffix with commas. Remarks and LoanAmount
            // come from the application and its loan details.
            Assert.Equal(("Cruz, Ana, B, Jr", "NA-1", "note NA-1", "5000"), (declined.Borrower, declined.NAID, declined.Remarks, declined.LoanAmount));
        }
    }
}
