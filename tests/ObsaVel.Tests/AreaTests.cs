/*
 * Checks the area, field-officer, expense, collection-total, dashboard and report queries of
 * DBMethods against rows seeded into a fresh database for each test. SeedAreas builds two officers
 * and two areas. SeedPrintedCollection adds to that a printed and an unprinted sheet of one batch,
 * with three member lines between them. The total, dashboard and report tests then add rows of
 * their own before querying. Every expected value is traced from the seeded numbers, so a change
 * to a seed row has to be followed through each assertion that reads it.
 */
using ObsaVel.Manager;
using Xunit;

namespace ObsaVel.Tests
{
    public class AreaTests : DatabaseTest
    {
        /// <summary>
        /// The Active row is the only status row, and Status = 1 is expected to read back as
        /// Active. Each City value packs town,city pairs separated by a bar, which the queries
        /// below either split, rewrite or keep. FO-2 is seeded without a status, ID type or
        /// creation date.
        /// </summary>
        static void SeedAreas()
        {
            Insert("tbl_Status_Model", new { Name = "Active" });
            Insert("tbl_FieldOfficer_Model", new { FOID = "FO-1", Fname = "Carl", Mname = "M", Lname = "Diaz", Suffix = "", Status = 1, TypeID = "ID-1", DateCreated = "2026-09-01 07:00:00" });
            Insert("tbl_FieldOfficer_Model", new { FOID = "FO-2", Fname = "Dina", Mname = "N", Lname = "Eco", Suffix = "" });
            Insert("tbl_Area_Model", new { AreaID = "A-1", Area = "North", City = "San Roque,Marikina|Tumana,Marikina", FOID = "FO-1", Status = 1 });
            Insert("tbl_Area_Model", new { AreaID = "A-2", Area = "South", City = "Poblacion,Pasig", FOID = "FO-2", Status = 1 });
        }

        [Fact]
        public void Areas_are_listed_viewed_and_left_unassigned()
        {
            SeedAreas();
            // A-3 reuses the area name North, so the area list has to merge two rows into one
            // entry.
            Insert("tbl_Area_Model", new { AreaID = "A-3", Area = "North", City = "Concepcion,Marikina", FOID = "FO-1", Status = 1 });
            // A-4 has no FOID, and it is the only row the unassigned list is expected to return.
            Insert("tbl_Area_Model", new { AreaID = "A-4", Area = "Spare", City = "Ugong,Pasig", Status = 1 });
            var db = new DBMethods();

            var north = db.GetAreaList().Single(a => a.AreaName == "North");
            var field = db.GetFieldAreas().Single(a => a.AreaID == "A-1");
            var viewed = Assert.Single(db.GetAreaViewing("A-1"));
            var unassigned = Assert.Single(db.GetUnAssignedLocationList());

            // Two rows under one area name are joined with commas.
            Assert.Equal(("A-1,A-3", "San Roque,Marikina|Tumana,Marikina,Concepcion,Marikina", "Carl Diaz", "Active"), (north.AreaID, north.Location, north.Fullname, north.Status));
            // GetFieldAreas rewrites the bar between locations as a comma and joins first, middle,
            // last and suffix with spaces, so the empty suffix leaves a trailing space.
            // GetAreaList, above, keeps the bar and gives only first and last name.
            Assert.Equal(("San Roque,Marikina,Tumana,Marikina", "Carl M Diaz ", "Active"), (field.Location, field.Fullname, field.Status));
            // GetAreaViewing splits the packed City on the bar, giving one location entry per
            // town,city pair.
            Assert.Equal(new[] { "San Roque,Marikina", "Tumana,Marikina" }, viewed.Location!.Select(l => l.Location));
            Assert.Equal("Ugong,Pasig", unassigned.Location);
        }

        [Fact]
        public void GetFieldExpenses_splits_the_packed_items()
        {
            // Items are separated by a bar, and each item is a description and an amount separated
            // by a comma. An item with no comma, such as Food, comes back with an empty amount.
            Insert("tbl_FieldExpenses_Model", new { Area_RefNo = "AR-1", AreaId = "A-1", FOID = "FO-1", FieldExpenses = "Gas,100|Food" });
            // This row is on the same sheet but belongs to FO-2, so the officer filter leaves it
            // out.
            Insert("tbl_FieldExpenses_Model", new { Area_RefNo = "AR-1", AreaId = "A-1", FOID = "FO-2", FieldExpenses = "Toll,40" });

            var items = new DBMethods().GetFieldExpenses("AR-1", "FO-1");

            Assert.Equal(new[] { ("Gas", "100", "A-1"), ("Food", "", "A-1") }, items.Select(i => (i.ExpensesDescription!, i.FieldExpenses!, i.AreaId!)));
        }

        [Fact]
        public void GetFieldOfficer_carries_files_id_type_and_areas()
        {
            SeedAreas();
            // TypeID ID-1 matches the officer's TypeID, which gives IDType_Name Passport.
            Insert("tbl_IDType_Model", new { Type = "Passport", TypeID = "ID-1" });
            Insert("tbl_FOFile_Model", new { FOID = "FO-1", FilePath = "/fo/1.jpg" });

            var officer = new DBMethods().GetFieldOfficer().Single(o => o.FOID == "FO-1");

            // Unlike GetFieldAreas, this full name has no trailing space. arealists joins the area
            // name and its unsplit City with a single space.
            Assert.Equal(("Carl M Diaz", "Active", "Passport", "2026-09-01 07:00:00", "North San Roque,Marikina|Tumana,Marikina"), (officer.Fullname, officer.Status, officer.IDType_Name, officer.DateCreated, officer.arealists));
            Assert.Equal("/fo/1.jpg", Assert.Single(officer.Files!).FilePath);
        }

        /// <summary>Printed sheet AR-1 of area A-1 with two member lines; sheet AR-2 of A-2 is not printed.</summary>
        static void SeedPrintedCollection(string dateCollected = "2026-12-01 10:00:00")
        {
            SeedAreas();
            // The assertions expect Collection_Status 1 to read as PAID.
            Insert("tbl_CollectionStatus_Model", new { Status = "PAID" });
            Insert("tbl_CollectionStatus_Model", new { Status = "NO PAYMENT" });
            Insert("tbl_CollectionModel", new { RefNo = "COL-1", DateCreated = "2026-12-01 08:00:00" });
            Insert("tbl_CollectionArea_Model", new { AreaId = "A-1", Area_RefNo = "AR-1", CollectionRefNo = "COL-1", Collection_Status = 1, FieldExpenses = 100, Printed_Status = 1 });
            Insert("tbl_CollectionArea_Model", new { AreaId = "A-2", Area_RefNo = "AR-2", CollectionRefNo = "COL-1", Collection_Status = 2, FieldExpenses = 70 });
            // NA-2 has no MemId and no history row, so every balance total comes from NA-1 alone.
            // NA-1's approved advance of 30 is kept apart from the 50 the lines record.
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-1", MemId = "M-1", LoanTypeID = "LT-01", TermsOfPayment = "TOP-01", ApprovedDailyAmountDue = 250.25, ApprovedAdvancePayment = 30 });
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-2", ApprovedDailyAmountDue = 250.25 });
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-1", MemId = "M-1", OutstandingBalance = 1000.5 });
            // dateCollected is a parameter so that the report test can move all three lines to the
            // last day of its window.
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-1", NAID = "NA-1", AdvancePayment = 50, Savings = 20.5, LapsePayment = 10, CollectedAmount = 300, DateCollected = dateCollected, Payment_Method = "NO PAYMENT" });
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-1", NAID = "NA-2", AdvancePayment = 0, Savings = 10, LapsePayment = 5.2, CollectedAmount = 200.1, DateCollected = dateCollected, Payment_Method = "NO PAYMENT" });
            // NA-3 sits on the unprinted sheet AR-2 and has no loan details. Its value of 1 in
            // each column shows up only where a query also reads that sheet, as GetTotalLapses
            // does.
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-2", NAID = "NA-3", AdvancePayment = 0, Savings = 1, LapsePayment = 1, CollectedAmount = 1, DateCollected = dateCollected });
        }

        [Fact]
        public void Printed_collections_are_totalled_per_sheet()
        {
            SeedPrintedCollection();
            // North's sheet AR-3 of the next day's batch has one line.
            Insert("tbl_CollectionModel", new { RefNo = "COL-2", DateCreated = "2026-12-02 08:00:00" });
            Insert("tbl_CollectionArea_Model", new { AreaId = "A-1", Area_RefNo = "AR-3", CollectionRefNo = "COL-2", Collection_Status = 1, FieldExpenses = 0, Printed_Status = 1 });
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-3", NAID = "NA-1", AdvancePayment = 0, Savings = 5, LapsePayment = 0, CollectedAmount = 250, DateCollected = "2026-12-02 10:00:00" });
            var db = new DBMethods();

            // All three queries are read for batch COL-1, which holds printed AR-1 and unprinted
            // AR-2.
            var grouped = db.CollectionGroupby().Single(g => g.RefNo == "COL-1");
            var area = db.ShowArea().Single(a => a.Collection_RefNo == "COL-1");
            var area1 = db.ShowArea1().Single(a => a.Collection_RefNo == "COL-1");

            // Each sheet counts its own lines.
            Assert.Equal(("1", "1", "1"), (db.CollectionGroupby().Single(g => g.RefNo == "COL-2").TotalItems, db.ShowArea().Single(a => a.Collection_RefNo == "COL-2").TotalItems, db.ShowArea1().Single(a => a.Collection_RefNo == "COL-2").TotalItems));

            // Sums are rounded up: 500.5 due gives 501, 30.5 savings 31, 15.2 lapses 16, 500.1 collected 501.
            Assert.Equal(("A-1", "North", "Carl M Diaz ", "COL-1", "PAID", "2026-12-01 08:00:00"), (grouped.AreaID, grouped.AreaName, grouped.FieldOfficer, grouped.RefNo, grouped.Collection_Status, grouped.DateCreated));
            // Total_Balance is NA-1's 1000.5 rounded up to 1001. Total_advance is the approved 30,
            // while AdvancePayment sums the lines' own 50 + 0. FieldExpenses 200 is the sheet's
            // 100 on each of its two lines. Lapses of 16 rather than 17 show that AR-2's line is
            // not counted.
            Assert.Equal((501d, 1001d, 31d, 30d, 16d, 501d, "200", "2", "50"), (grouped.TotalCollectible, grouped.Total_Balance, grouped.Total_savings, grouped.Total_advance, grouped.Total_lapses, grouped.Total_collectedAmount, grouped.FieldExpenses, grouped.TotalItems, grouped.AdvancePayment));
            Assert.Equal(("COL-1", 501d, 1001d, 31d, 16d, 501d, 50d, "2"), (area.Collection_RefNo, area.TotalCollectible, area.Total_Balance, area.Total_savings, area.Total_lapses, area.Total_collectedAmount, area.AdvancePayment, area.TotalItems));
            // ShowArea1 gives the rounded daily due, 2 × 250.25 = 500.5 → 501, as
            // ExpectedCollection.
            Assert.Equal(("COL-1", 501d, 30d, 50d), (area1.Collection_RefNo, area1.ExpectedCollection, area1.Total_advance, area1.AdvancePayment));
        }

        [Fact]
        public void Dashboard_counts_unpaid_lines_of_recent_released_applications()
        {
            SeedPrintedCollection();
            // Dates are written relative to the clock in the same text form as the seeded rows.
            // The 30-day window therefore holds NA-1 at 5 days old and leaves out NA-2 at 40 days.
            string recent = DateTime.Now.AddDays(-5).ToString("yyyy-MM-dd HH:mm:ss");
            Insert("tbl_Application_Model", new { NAID = "NA-1", MemId = "M-1", Status = 14, DateCreated = recent });
            Insert("tbl_Application_Model", new { NAID = "NA-2", MemId = "M-2", Status = 14, DateCreated = DateTime.Now.AddDays(-40).ToString("yyyy-MM-dd HH:mm:ss") });
            Insert("tbl_Member_Model", new { MemId = "M-1" });
            Insert("tbl_Member_Model", new { MemId = "M-2" });
            var db = new DBMethods();

            // Both AR-1 lines have method NO PAYMENT, yet NoPayment is 1. ActiveCollection is
            // NA-1's single daily due, and PastDueCollection is its lapse payment of 10.
            var byArea = Assert.Single(db.GetActiveCollectionDashboard(30, "A-1"));
            var byMember = db.GetActiveCollectionMemberDashboard(30, "A-1");
            var lapses = db.GetTotalLapses();

            // Only NA-1 falls in the last 30 days; both members count without the window.
            Assert.Equal((1, "A-1", 250.25, 10d), (byArea.NoPayment, byArea.AreaId, byArea.ActiveCollection, byArea.PastDueCollection));
            Assert.Equal(new[] { "M-1", "M-2" }, byMember.Select(m => m.MemId).OrderBy(m => m));
            // Lapses are summed per area, including the unprinted AR-2: 10 + 5.2 for A-1 and 1 for
            // A-2. Rounding to two places only absorbs the floating-point error in 15.2.
            Assert.Equal(new[] { ("A-1", "North", 15.2), ("A-2", "South", 1d) }, lapses.Select(l => (l.AreaId!, l.AreaName!, Math.Round(l.TotalLapsesPayment, 2))).OrderBy(l => l.Item1));
        }

        [Fact]
        public void Reports_total_collections_in_the_date_window_and_list_releases()
        {
            // All seeded lines fall at midnight on the window's last day, which checks that the
            // end bound takes them in.
            SeedPrintedCollection("2026-12-05 00:00:00");
            Insert("tbl_Settings_Model", new { DisplayReset = 3 });
            // With savings of 500 and a collected amount of 900, this earlier line would change
            // every window total if it were counted by mistake.
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-1", NAID = "NA-1", AdvancePayment = 0, Savings = 500, LapsePayment = 0, CollectedAmount = 900, DateCollected = "2026-11-01 10:00:00" });
            Insert("tbl_Member_Model", new { MemId = "M-1", Fname = "Ana", Mname = "B", Lname = "Cruz", Suffix = "", Barangay = "San Roque", City = "Marikina", Status = 1 });
            Insert("tbl_Application_Model", new { NAID = "NA-1", MemId = "M-1", Status = 14, ReleasingDate = "2026-11-20 09:00:00" });
            Insert("tbl_CoMaker_Model", new { MemId = "M-1", Fname = "Dan", Mname = "", Lnam = "Reyes", Suffi = "" });
            // Ana's earlier loan keeps its own history row.
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-0", MemId = "M-1", OutstandingBalance = 0, DueDate = "2026-01-10 00:00:00", DateCreated = "2025-12-01 00:00:00" });
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual" });
            Insert("tbl_TermsTypeOfCollection_Model", new { TypeOfCollection = "Daily", Value = 1 });
            Insert("tbl_TermsOfPayment_Model", new { TopId = "TOP-01", NameOfTerms = "Daily", CollectionTypeId = 1, InterestRate = 0.1 });
            Insert("tbl_Status_Model", new { Id = 14, Name = "Released" });
            // East has a released borrower and no collection sheet yet.
            Insert("tbl_Area_Model", new { AreaID = "A-3", Area = "East", City = "Ugong,Pasig", FOID = "FO-2" });
            Insert("tbl_Member_Model", new { MemId = "M-3", Barangay = "Ugong", City = "Pasig", Status = 1 });
            Insert("tbl_Application_Model", new { NAID = "NA-5", MemId = "M-3", Status = 14 });
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-5", MemId = "M-3", LoanAmount = 2000, TermsOfPayment = "TOP-01" });
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-5", MemId = "M-3", OutstandingBalance = 2000 });
            var db = new DBMethods();

            // Savings 20.5 + 10 = 30.5 → 31 and lapses 10 + 5.2 = 15.2 → 16 show that the earlier
            // line is excluded. FieldOfficer is written as last, first, middle.
            var window = db.ShowAreaReports(new DateTime(2026, 11, 15), new DateTime(2026, 12, 5)).Single(r => r.AreaName == "North");
            // The earlier date's TotalCollection is one daily due, 250.25 → 251, next to its own
            // savings of 500 and cash of 900. The later date has savings of 31 rather than 32, so
            // AR-2's line at that date is not counted.
            var collections = db.GetReport_CollectionList();
            var release = Assert.Single(db.GetReport_ReleaseList());

            // The November line is outside the window; the lines at the window's last midnight are inside, and so is
            // the borrower left unpaid on the sheet of 2026-12-01.
            Assert.Equal(("Diaz, Carl, M", "501", "31", "16", "501", "30", "1"), (window.FieldOfficer, window.TotalCollection, window.TotalSavings, window.TotalLapses, window.CashRemit, window.TotalAdvance, window.TotalNP));
            // Each collection date totals its own lines.
            Assert.Equal(new[] { ("2026-11-01 10:00:00", "251", "500", "900"), ("2026-12-05 00:00:00", "501", "31", "501") }, collections.Select(c => (c.DateCollected!, c.TotalCollection!, c.TotalSavings!, c.CashRemit!)).OrderBy(c => c.Item1));
            // The history row of the earlier loan NA-0 adds no second release row, and East's NA-5
            // is not the single result either. Names are joined last, first, middle, suffix with
            // commas, so empty parts leave trailing separators. ReleasingDate keeps only the date.
            Assert.Equal(("NA-1", "Cruz, Ana, B, ", "Reyes, Dan, , ", "North", "Individual", "Daily", "2026-11-20"), (release.NAID, release.Borrower, release.Co_Borrower, release.Area, release.LoanType, release.TermofPayment, release.ReleasingDate));
        }
    }
}
