using ObsaVel.Manager;
using Xunit;

namespace ObsaVel.Tests
{
    public class CollectionTests : DatabaseTest
    {
        /// <summary>
        /// North has today's sheet AR-1 with Ana's payment; South has no sheet, and Ben's line of
        /// today is filed under a reference with no sheet. Ana also has the history row of an earlier loan.
        /// </summary>
        static void SeedCollections()
        {
            Insert("tbl_CollectionStatus_Model", new { Status = "Collected" });
            Insert("tbl_CollectionStatus_Model", new { Status = "Printed" });
            Insert("tbl_FieldOfficer_Model", new { FOID = "FO-1", Fname = "Carl", Mname = "M", Lname = "Diaz", Suffix = "" });
            Insert("tbl_FieldOfficer_Model", new { FOID = "FO-2", Fname = "Dina", Mname = "N", Lname = "Eco", Suffix = "" });
            Insert("tbl_Area_Model", new { AreaID = "A-1", Area = "North", City = "San Roque,Marikina|Tumana,Marikina", FOID = "FO-1" });
            Insert("tbl_Area_Model", new { AreaID = "A-2", Area = "South", City = "Poblacion,Pasig", FOID = "FO-2" });
            Insert("tbl_TypesModel", new { TypeName = "Percentage" });
            Insert("tbl_TermsTypeOfCollection_Model", new { TypeOfCollection = "Daily", Value = 1 });
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual", Savings = 0 });
            Insert("tbl_TermsOfPayment_Model", new
            {
                TopId = "TOP-D", NameOfTerms = "Ten days", LoanTypeId = "LT-01", CollectionTypeId = 1, Days = 10, InterestRate = 0.1, InterestType = "Compound",
                NoAdvancePayment = 0, NotarialFeeOrigin = "2", Loan_amount_Lessthan_Value = 0, LessThanNotarialAmount = 0, LALV_TypeID = 1,
                Loan_amount_GreaterEqual_Value = 0, GreaterThanEqualNotarialAmount = 0, LAGEF_TypeID = 1, LoanInsuranceAmount = 0, LoanI_TypeID = 1,
                LifeInsuranceAmount = 0, DeductInterest = 1, OldFormula = 2
            });
            Insert("tbl_Member_Model", new { MemId = "M-1", Fname = "Ana", Mname = "B", Lname = "Cruz", Suffix = "", Barangay = "San Roque", City = "Marikina", Status = 1 });
            Insert("tbl_Member_Model", new { MemId = "M-2", Fname = "Ben", Mname = "C", Lname = "Diaz", Suffix = "", Barangay = "Poblacion", City = "Pasig", Status = 1 });
            Insert("tbl_CoMaker_Model", new { MemId = "M-1", Fname = "Dan", Mname = "E", Lnam = "Reyes", Suffi = "", Cno = "0918" });
            Insert("tbl_Application_Model", new { NAID = "NA-1", MemId = "M-1", Status = 14, ReleasingDate = Day(-5), App_ApprovalDate_1 = Day(0) });
            Insert("tbl_Application_Model", new { NAID = "NA-2", MemId = "M-2", Status = 14, ReleasingDate = Day(0) });
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-1", MemId = "M-1", LoanAmount = 5000, ApprovedLoanAmount = 5000, ApprovedDailyAmountDue = 550.5, ApprovedAdvancePayment = 30, LoanTypeID = "LT-01", TermsOfPayment = "TOP-D" });
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-2", MemId = "M-2", LoanAmount = 3000, ApprovedLoanAmount = 3000, ApprovedDailyAmountDue = 330, LoanTypeID = "LT-01", TermsOfPayment = "TOP-D" });
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-1", MemId = "M-1", OutstandingBalance = 4000, DueDate = Day(-3) + " 09:00:00", Penalty = 12, DateCreated = Day(-5) });
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-2", MemId = "M-2", OutstandingBalance = 3000, DueDate = Day(10), Penalty = 0, DateCreated = Day(-1) });
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-0", MemId = "M-1", OutstandingBalance = 0, DueDate = Day(-60), Penalty = 0, DateCreated = Day(-90) });
            Insert("tbl_CollectionModel", new { RefNo = "COL-1", DateCreated = Day(0) + " 08:30:00.250" });
            Insert("tbl_CollectionArea_Model", new { AreaId = "A-1", Area_RefNo = "AR-1", CollectionRefNo = "COL-1", Collection_Status = 1, FieldExpenses = 100, Printed_Status = 2, Denomination = "1000x1", Remarks = "ok" });
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-1", NAID = "NA-1", CollectedAmount = 1000, LapsePayment = 20.5, AdvancePayment = 50, Savings = 10, DateCollected = Day(0), Payment_Status = 1, Payment_Method = "Cash" });
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-9", NAID = "NA-2", CollectedAmount = 0, LapsePayment = 0, AdvancePayment = 0, Savings = 0, DateCollected = Day(0) });
        }

        [Fact]
        public void Area_loan_summaries_list_todays_borrowers_per_area()
        {
            SeedCollections();
            var db = new DBMethods();

            var today = db.getAreaLoanSummary_3();
            var pending = Assert.Single(db.getAreaLoanSummary_2("A-1", ""));
            var filed = Assert.Single(db.getAreaLoanSummary_2("A-1", "AR-1"));
            var unsheeted = Assert.Single(db.getAreaLoanSummary2());

            var ana = today.Single(c => c.AreaID == "A-1");
            Assert.Equal(("Ana B Cruz ", "4000", "550.5", "AR-1", "COL-1", "Collected", "1", "100", Day(0), "Cash", "Carl M Diaz "), (ana.Borrower, ana.AmountDue, ana.DailyCollectibles, ana.Area_RefNo, ana.Collection_RefNo, ana.Collection_Status, ana.Collection_Status_Id, ana.FieldExpenses, ana.DateCreated, ana.Payment_Method, ana.FieldOfficer));
            // An area with no sheet keeps the defaults rather than the previous area's values.
            var ben = today.Single(c => c.AreaID == "A-2");
            Assert.Equal(("3000", "PENDING", "PENDING", "NO PAYMENT", "0", ""), (ben.AmountDue, ben.Area_RefNo, ben.Collection_RefNo, ben.Collection_Status, ben.FieldExpenses, ben.DateCreated));
            // Past due: the balance grows by the rate, and the penalty is reported as PastDue.
            Assert.Equal(("4400", "400", "PENDING", "NO PAYMENT", "100", Day(0)), (pending.AmountDue, pending.PastDue, pending.Area_RefNo, pending.Collection_Status, pending.FieldExpenses, pending.DateCreated));
            Assert.Equal(("4400", "50", "10", "AR-1", "COL-1", "Collected"), (filed.AmountDue, filed.AdvancePayment, filed.TotalSavingsAmount, filed.Area_RefNo, filed.Collection_RefNo, filed.Collection_Status));
            Assert.Equal(("NA-2", "3000", "PENDING", "Dina N Eco "), (unsheeted.NAID, unsheeted.AmountDue, unsheeted.Collection_Status, unsheeted.FieldOfficer));
        }

        [Fact]
        public void Collection_sheet_of_an_area_totals_its_own_rows()
        {
            SeedCollections();
            // East has a loan released today and no payment.
            Insert("tbl_Area_Model", new { AreaID = "A-3", Area = "East", City = "Ugong,Pasig", FOID = "FO-2" });
            Insert("tbl_Member_Model", new { MemId = "M-3", Fname = "Cid", Barangay = "Ugong", City = "Pasig", Status = 1 });
            Insert("tbl_Application_Model", new { NAID = "NA-3", MemId = "M-3", Status = 14, ReleasingDate = Day(0) });
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-3", MemId = "M-3", LoanAmount = 2000, ApprovedDailyAmountDue = 220, TermsOfPayment = "TOP-D" });
            var db = new DBMethods();

            var north = Assert.Single(db.GetCollectionDetailList("A-1"));
            var south = Assert.Single(db.GetCollectionDetailList("A-2"));
            var east = Assert.Single(db.GetCollectionDetailList("A-3"));
            var none = Assert.Single(db.GetCollectionDetailList("A-9"));

            // Totals are rounded up, and each area counts only its own rows.
            Assert.Equal((551d, 4000d, 30d, 21d, 1000d), (north.TotalCollectible, north.Total_Balance, north.Total_advance, north.Total_lapses, north.Total_collectedAmount));
            Assert.Equal((330d, 3000d), (south.TotalCollectible, south.Total_Balance));
            // Collected today: the whole area is Paid. A due date before today makes the balance past due.
            var ana = Assert.Single(north.Collection!);
            Assert.Equal(("Paid", "4000", "Dan E Reyes", "2000-01-01 00:00:00"), (ana.Payment_Method, ana.PastDue, ana.Co_Borrower, ana.DateOfFullPayment));
            Assert.Equal(("Paid", "0.00"), (Assert.Single(south.Collection!).Payment_Method, south.Collection!.Single().PastDue));
            Assert.Equal(("No Payment", "2000"), (Assert.Single(east.Collection!).Payment_Method, east.Collection!.Single().AmountDue));
            Assert.Equal((0d, 0), (none.TotalCollectible, none.Collection!.Count));
        }

        [Fact]
        public void Collection_totals_per_area()
        {
            SeedCollections();
            // Tumana, also in North, has a loan released today and no payment: a second, pending entry of North.
            Insert("tbl_Member_Model", new { MemId = "M-4", Fname = "Dee", Barangay = "Tumana", City = "Marikina", Status = 1 });
            Insert("tbl_Application_Model", new { NAID = "NA-4", MemId = "M-4", Status = 14, ReleasingDate = Day(0) });
            Insert("tbl_LoanDetails_Model", new { NAID = "NA-4", MemId = "M-4", LoanAmount = 1000, ApprovedDailyAmountDue = 100, TermsOfPayment = "TOP-D" });
            var db = new DBMethods();

            var values = db.getCollectionValue();
            var areas = db.GetAreasCollection();

            // Each entry totals its own rows.
            var north = values.Single(v => v.AreaID == "A-1" && v.Area_RefNo == "AR-1");
            Assert.Equal(("550.5", "4000", "20.5", "30", "1000", "50"), (north.dailyCollectiblesSum, north.balance, north.lapses, north.advance, north.collectedamount, north.advance_payment));
            var pending = values.Single(v => v.AreaID == "A-1" && v.Area_RefNo == "PENDING");
            Assert.Equal(("100", "1000"), (pending.dailyCollectiblesSum, pending.balance));
            Assert.Equal("330", values.Single(v => v.AreaID == "A-2").dailyCollectiblesSum);
            Assert.Equal(new[] { ("A-1", 651d, 50d), ("A-2", 330d, 0d) }, areas.Select(a => (a.AreaID!, a.ExpectedCollection, a.AdvancePayment)).OrderBy(a => a.Item1));
        }

        [Fact]
        public void Collection_lists_by_area()
        {
            SeedCollections();
            var db = new DBMethods();

            var line = Assert.Single(db.GetCollectionList("A-1"));
            var summary = Assert.Single(db.GetCollectionListbyArea("A-1"));

            Assert.Equal(("Ana B Cruz ", "Dan E Reyes ", "1000", "4000", "Collected", "Collected", "AR-1", "COL-1", "North"), (line.Borrower, line.Co_Borrower, line.CollectedAmount, line.AmountDue, line.Payment_Status, line.Collection_Status, line.Area_RefNo, line.Collection_RefNo, line.AreaName));
            // 5000 over 10 days; the term runs from today for its days plus the Sundays it covers.
            Assert.Equal(("Ana B Cruz ", "North", "500", Day(10 + Sundays(Today, Today.AddDays(10)))), (summary.Borrower, summary.AreaName, summary.DailyCollectibles, summary.DueDate));
        }

        [Fact]
        public void Area_amounts_and_the_make_collection_list()
        {
            SeedCollections();
            var db = new DBMethods();

            var amount = Assert.Single(db.getAmount("A-1"));
            var make = db.getMAkeCollectionList();

            Assert.Equal(("550.5", "4000", "10", "1000", "20.5", "50"), (amount.DailyCollectibles, amount.AmountDue, amount.TotalSavingsAmount, amount.CollectedAmount, amount.LapsePayment, amount.AdvancePayment));
            Assert.Equal("0", Assert.Single(db.getAmount("A-9")).AdvancePayment);
            var north = make.Single(m => m.AreaID == "A-1");
            Assert.Equal((550.5, 12d, "Carl, M, Diaz ", "1"), (north.TotalCollectible, north.Total_lapses, north.FieldOfficer, north.TotalItems));
            Assert.Equal(330d, make.Single(m => m.AreaID == "A-2").TotalCollectible);
        }

        [Fact]
        public void Collection_areas_and_batches()
        {
            SeedCollections();
            var db = new DBMethods();

            var sheet = Assert.Single(db.GetAreaListCollection());
            var batch = Assert.Single(db.GetCollectionsList());

            Assert.Equal(("A-1", "North", "Printed", "Collected", "1000x1", "100", "COL-1", "ok"), (sheet.AreaId, sheet.AreaName, sheet.Printed_Status, sheet.Collection_Status, sheet.Denomination, sheet.FieldExpenses, sheet.CollectionRefNo, sheet.Remarks));
            Assert.Equal("COL-1", batch.CollectionRef);
            var entry = Assert.Single(Assert.Single(batch.ColArea!).Collection!);
            // DeductInterest 1 shows the loan less its interest (5000 - 5000 × 0.1) as the principal. The line of the
            // batch's day is found although the batch was made at 08:30.
            Assert.Equal(("Ana, B, Cruz", "4500", "1000", "20.5", "50", "Collected", "1", "Cash", "Carl, M, Diaz"), (entry.Borrower, entry.LoanPrincipal, entry.CollectedAmount, entry.LapsePayment, entry.AdvancePayment, entry.Payment_Status, entry.Payment_Status_Id, entry.Payment_Method, entry.FieldOfficer));
        }
    }
}
