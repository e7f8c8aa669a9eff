/*
 * Exercises DBMethods' helper routines and read queries against rows that each test inserts with
 * the inherited Insert helper. The pure helpers (Sunday counting, prepending to a text file,
 * string insertion and random strings) run without any seeding. Query tests insert rows into the
 * named tables and then check the string fields of the returned models. The static Seed helpers
 * build shared fixtures: SeedTypes must come before SeedTerm, because type ids 1 and 2 are what
 * resolve to Percentage and Amount. The loan computation tests all go through Compute, which fixes
 * one loan and varies only a few named options.
 */
using ObsaVel.Manager;
using Xunit;

namespace ObsaVel.Tests
{
    /// <summary>
    /// Many assertions use Assert.Single and expect ids such as "1", so each test relies on its
    /// tables holding only the rows it inserts itself.
    /// </summary>
    public class ReferenceTests : DatabaseTest
    {
        /// <summary>
        /// Both end dates are Sundays and both are counted, so dates one week apart give 2, not 1.
        /// </summary>
        [Fact]
        public void CountSundaysBetweenDates_counts_both_ends()
        {
            // 2026-12-06 and 2026-12-13 are Sundays.
            Assert.Equal(2, new DBMethods().CountSundaysBetweenDates(new DateTime(2026, 12, 6), new DateTime(2026, 12, 13)));
        }

        [Fact]
        public void Insertlgos_puts_the_entry_above_the_old_text()
        {
            // insertlgos rewrites an existing file as the new entry, a dashed separator line, then
            // the previous contents. The file is deleted before the asserts run, so a failing
            // assertion still leaves no temp file behind.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "older entry");

            new DBMethods().insertlgos(file, "newer entry");

            string text = File.ReadAllText(file);
            File.Delete(file);
            Assert.StartsWith("newer entry \n------------------", text);
            Assert.EndsWith("--------------- \nolder entry", text);
        }

        [Fact]
        public void InsertStringsAtIndexes_shifts_later_indexes_by_earlier_inserts()
        {
            // Indexes refer to positions in the original "abcd". X goes before b, making "aXbcd".
            // Original index 3 has shifted to 4, so Y goes before d, giving "aXbcYd". Original
            // index 4 is now the end, where Z is appended.
            Assert.Equal("aXbcYdZ", new DBMethods().InsertStringsAtIndexes("abcd", 1, "X", 3, "Y", 4, "Z"));
        }

        [Fact]
        public void GenerateRandomString_uses_letters_and_digits()
        {
            var db = new DBMethods();
            string text = db.GenerateRandomString(40);

            Assert.Equal(40, text.Length);
            Assert.True(text.All(char.IsAsciiLetterOrDigit));
            // A length of zero gives an empty string rather than an error.
            Assert.Equal("", db.GenerateRandomString(0));
        }

        [Fact]
        public void Reference_lists_are_read_from_their_tables()
        {
            // DisplayReset is stored as the number 1 but read back as the string "1".
            // MonthlyTarget is seeded but never asserted.
            Insert("tbl_Settings_Model", new { MonthlyTarget = 50000, DisplayReset = 1, CompanyCno = "0917", CompanyAddress = "Main St", CompanyEmail = "a@b.c" });
            Insert("tbl_TermsTypeOfCollection_Model", new { TypeOfCollection = "Daily", Value = 1 });
            Insert("tbl_IDType_Model", new { Type = "Passport", TypeID = "ID-1" });
            Insert("tbl_Formula_Model", new { APFID = "APFID-01", Formula = "(+)/" });
            Insert("tbl_MonthlyReference_Model", new { ReferenceNo = "REF-2026-12", DateCreated = "2026-12-01 08:00:00" });
            var db = new DBMethods();

            var setting = Assert.Single(db.GetSettingList());
            var collectionType = Assert.Single(db.GetTypeOfCollection());
            var idType = Assert.Single(db.GetIDTypeList());
            var formula = Assert.Single(db.GetLoanFormulaList());
            var reference = Assert.Single(db.GetMonthlyReferenceNo());

            Assert.Equal(("1", "0917", "Main St", "a@b.c"), (setting.DisplayReset, setting.CompanyCno, setting.CompanyAddress, setting.CompanyEmail));
            Assert.Equal(("1", "Daily"), (collectionType.Id, collectionType.TypeOfCollection));
            Assert.Equal(("Passport", "ID-1"), (idType.Type, idType.TypeID));
            Assert.Equal(("APFID-01", "(+)/"), (formula.FormulaID, formula.Formula));
            Assert.Equal(("REF-2026-12", "2026-12-01 08:00:00"), (reference.ReferenceNo, reference.DateCreated));
        }

        [Fact]
        public void GetHolidayList_gives_the_date_without_time()
        {
            // The Date column carries a midnight time that GetHolidayList drops, while DateCreated
            // keeps its time. DateUpdated is never seeded and reads back as an empty string.
            Insert("tbl_Holiday_Model", new { HolidayName = "Rizal Day", Date = "2026-12-30 00:00:00", Location = "All", RepeatYearly = "1", Status = 1, DateCreated = "2026-01-02 03:04:05" });

            var holiday = Assert.Single(new DBMethods().GetHolidayList());

            Assert.Equal(("Rizal Day", "2026-12-30", "2026-01-02 03:04:05", "", "1"), (holiday.HolidayName, holiday.Date, holiday.DateCreatd, holiday.DateUpdated, holiday.HolidayID));
        }

        /// <summary>
        /// Insertion order fixes the ids the term tests rely on: type id 1 reads as Percentage,
        /// type id 2 as Amount, and collection type 1 as Daily.
        /// </summary>
        static void SeedTypes()
        {
            Insert("tbl_TypesModel", new { TypeName = "Percentage" });
            Insert("tbl_TypesModel", new { TypeName = "Amount" });
            Insert("tbl_TermsTypeOfCollection_Model", new { TypeOfCollection = "Daily", Value = 1 });
        }

        /// <summary>
        /// Every term is ten days at rate 0.1 for loan type LT-01 on collection type 1. Only the
        /// id, the formula and the below-threshold fee and its type id vary. All other fee,
        /// insurance and interest type ids are 1, so they display as percentages.
        /// </summary>
        static void SeedTerm(string topId, string formulaId, string formula, int feeTypeId, double lessThanFee)
        {
            Insert("tbl_Formula_Model", new { APFID = formulaId, Formula = formula });
            Insert("tbl_TermsOfPayment_Model", new
            {
                TopId = topId, NameOfTerms = "Ten days", LoanTypeId = "LT-01", CollectionTypeId = 1, Days = 10, InterestRate = 0.1, InterestType = "Compound",
                IR_TypeID = 1, APFID = formulaId, NoAdvancePayment = 1, NotarialFeeOrigin = "2", Loan_amount_Lessthan_Value = 5000, LessThanNotarialAmount = lessThanFee,
                LALV_TypeID = feeTypeId, Loan_amount_GreaterEqual_Value = 5000, GreaterThanEqualNotarialAmount = 0.02, LAGEF_TypeID = 1, LoanInsuranceAmount = 0.01, LoanI_TypeID = 1,
                LifeInsuranceAmount = 0.005, LifeI_TypeID = 1, DeductInterest = 1, OldFormula = 2, InterestApplied = "Yes", Status = 1
            });
        }

        [Fact]
        public void Loan_types_carry_their_terms()
        {
            SeedTypes();
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual", Savings = 100, LoanAmount_Min = 1000, LoanAmount_Max = 50000, Status = 1 });
            SeedTerm("TOP-01", "APFID-01", "(+)/", 1, 0.03);
            var db = new DBMethods();

            // The term is reached through the loan type's TermsofPayment list, where rate 0.1
            // shows as "10" because IR_TypeID 1 is Percentage. The filtered list returns 0.1 and
            // 0.03 unscaled.
            var loanType = Assert.Single(db.GetLoanTypeDetails());
            var term = Assert.Single(loanType.TermsofPayment!);
            var listed = Assert.Single(db.getTermsList());
            var filtered = Assert.Single(db.getTermsListFilterbyLoanTypeID("LT-01"));

            Assert.Equal(("Individual", "Ten days", "Daily", "10", "10", "Percentage"), (loanType.LoanTypeName, term.NameOfTerms, term.TypeOfCollection, term.Terms, term.InterestRate, term.IR_Type));
            Assert.Equal("(Loan Amount+Interest)/Days", term.Formula);
            Assert.Equal(("Ten days", "TOP-01", "LT-01"), (listed.TermsofPayment, listed.TopId, listed.LoanTypeId));
            Assert.Equal(("0.1", "0.03", "(Loan Amount+Interest)/Days"), (filtered.InterestRate, filtered.LessThanNotarialAmount, filtered.Formula));
            // An unknown loan type id gives an empty list, not null.
            Assert.Empty(db.getTermsListFilterbyLoanTypeID("LT-09"));
        }

        [Fact]
        public void Term_rules_scale_rates_by_type_id_and_place_formula_words_by_length()
        {
            SeedTypes();
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual" });
            // The three terms are inserted in this order, and the assertions index terms[0] to
            // terms[2] in the same order.
            SeedTerm("TOP-01", "APFID-03", "(+)/", 1, 0.03);
            SeedTerm("TOP-02", "APFID-02", "(+)*/", 2, 150);
            SeedTerm("TOP-03", "APFID-04", "", 1, 0.03);
            var db = new DBMethods();

            var terms = Assert.Single(db.GetLoanTypeDetails()).TermsofPayment!;
            var filtered = db.getTermsListFilterbyLoanTypeID("LT-01");

            // Type id 1 is a rate shown as a percentage; any other id keeps the stored amount.
            Assert.Equal(("3", "2", "1", "0.5"), (terms[0].LessThanNotarialAmount, terms[0].GreaterThanEqualNotarialAmount, terms[0].LoanInsuranceAmount, terms[0].LifeInsuranceAmount));
            // The fee 150 with type id 2 (Amount) stays 150, whereas 0.03 with type id 1 became 3.
            Assert.Equal("150", terms[1].LessThanNotarialAmount);
            // APFID-03 names the first operand Loan Principal; a 4-character formula takes the words at 1, 2 and 4,
            // any other length at 2, 3 and 5.
            Assert.Equal("(Loan Principal+Interest)/Days", terms[0].Formula);
            Assert.Equal("(+Loan Amount)Interest*/Days", terms[1].Formula);
            // A term without a formula shows none, not the one before it.
            Assert.Equal(("", ""), (terms[2].Formula, filtered[2].Formula));
        }

        /// <summary>
        /// Each call adds a member, an application with status 9 and a 5000 LT-01 loan on TOP-01,
        /// with the R- and LD- ids derived from naid. Passing a null barangay gives a member
        /// without one.
        /// </summary>
        static void SeedLoan(string naid, string memId, string fname, string? barangay = "San Roque")
        {
            Insert("tbl_Member_Model", new { MemId = memId, Fname = fname, Mname = "B", Lname = "Cruz", Suffix = "", Cno = "0917", Barangay = barangay, City = "Marikina", Status = 1 });
            Insert("tbl_Application_Model", new { NAID = naid, MemId = memId, RefNo = "R-" + naid, Status = 9, Remarks = "ok", CI_Status = "Passed", DateCreated = "2026-11-02 09:00:00", CI_ApprovalDate = "2026-11-03 10:00:00", CI_ApprovedBy = "U1" });
            Insert("tbl_LoanDetails_Model", new { LDID = "LD-" + naid, NAID = naid, MemId = memId, LoanAmount = 5000, LoanTypeID = "LT-01", TermsOfPayment = "TOP-01", Purpose = "Store" });
        }

        [Fact]
        public void Credit_list_computes_interest_and_filters_by_borrower()
        {
            SeedTypes();
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual" });
            SeedTerm("TOP-01", "APFID-01", "(+)/", 1, 0.03);
            SeedLoan("NA-1", "M-1", "Ana");
            SeedLoan("NA-2", "M-2", "Ben");
            var db = new DBMethods();

            // Interest "500.00" is 5000 × 0.1 shown with two decimals. The full name keeps a
            // trailing space from the empty suffix.
            var credit = db.GetCreditList().Single(c => c.NAID == "NA-1");
            // The search text "Ben B" finds only the second borrower, while the lower-case "ben"
            // below finds nothing.
            var filtered = Assert.Single(db.GetCreditListFilter("Ben B"));

            Assert.Equal(("500.00", "Ana B Cruz ", "Individual", "Percentage", "2026-11-03 10:00:00"), (credit.InterestAmount, credit.Fullname, credit.LoanTypeName, credit.LAL_Type, credit.CI_ApprovalDate));
            Assert.Equal("(Loan Amount+Interest)/Days", credit.Formula);
            Assert.Equal("NA-2", filtered.NAID);
            Assert.Empty(db.GetCreditListFilter("ben"));
        }

        /// <summary>
        /// Status id 1 is the first status row, Active. Both the history and the payment are tied
        /// to naid, and the payment's LapsePayment is what the payment list reports as Penalty.
        /// </summary>
        static void SeedHistoryAndPayment(string naid, string memId)
        {
            Insert("tbl_Status_Model", new { Name = "Active" });
            Insert("tbl_LoanHistory_Model", new { NAID = naid, MemId = memId, RefNo = "LH-1", LoanAmount = 5000, Savings = 200, Penalty = 0, OutstandingBalance = 3000, DateReleased = "2026-11-05 08:00:00", Status = 1, DateCreated = "2026-11-05 08:00:00" });
            Insert("tbl_Collection_AreaMember_Model", new { Area_RefNo = "AR-1", NAID = naid, CollectedAmount = 500, LapsePayment = 20, DateCollected = "2026-11-06 15:30:00", Payment_Method = "Cash" });
        }

        [Fact]
        public void Loan_and_payment_histories_are_listed_per_member()
        {
            Insert("tbl_Member_Model", new { MemId = "M-1", Fname = "Ana", Lname = "Cruz" });
            SeedHistoryAndPayment("NA-1", "M-1");
            var db = new DBMethods();

            // The outstanding balance 3000 also fills amountDue. With no due date seeded, DueDate
            // reads back as an empty string.
            var loan = Assert.Single(db.GetLoanHistory());
            var payment = Assert.Single(db.GetPaymentHistory());

            Assert.Equal(("5000", "3000", "3000", "2026-11-05 08:00:00", "", "Ana", "Active"), (loan.LoanAmount, loan.OutStandingBalance, loan.amountDue, loan.releasingDate, loan.DueDate, loan.Fname, loan.Status));
            Assert.Equal(("M-1", "500", "2026-11-06 15:30:00", "Cash", "20"), (payment.MemId, payment.PaidAmount, payment.PaymentDate, payment.PaymentType, payment.Penalty));
        }

        [Fact]
        public void GetLoanDetailsApproval_counts_each_members_loans_and_payments()
        {
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual" });
            Insert("tbl_TermsOfPayment_Model", new { TopId = "TOP-01", NameOfTerms = "Ten days" });
            SeedLoan("NA-1", "M-1", "Ana");
            SeedLoan("NA-2", "M-2", "Ben");
            SeedHistoryAndPayment("NA-1", "M-1");

            // M-1 has one history row and one payment from SeedHistoryAndPayment. M-2 has neither,
            // yet still appears, with both counts "0".
            var list = new DBMethods().GetLoanDetailsApproval();

            var ana = list.Single(l => l.MemId == "M-1");
            Assert.Equal(("Individual", "Ten days", "5000", "LD-NA-1", "1", "1"), (ana.LoanType, ana.TermsOfPayment, ana.LoanAmount, ana.LDID, ana.No_of_Loans, ana.No_of_Payment));
            Assert.Equal(("0", "0"), (list.Single(l => l.MemId == "M-2").No_of_Loans, list.Single(l => l.MemId == "M-2").No_of_Payment));
        }

        [Fact]
        public void Working_days_leave_out_sundays_and_holidays()
        {
            // DisplayReset 1 is a 30-day window: holidays and Sundays are looked for from today to 30 days on.
            Insert("tbl_Settings_Model", new { DisplayReset = 1 });
            Insert("tbl_Holiday_Model", new { HolidayName = "One", Date = Day(0) });
            Insert("tbl_Holiday_Model", new { HolidayName = "Two", Date = Day(1) });
            Insert("tbl_Holiday_Model", new { HolidayName = "Two again", Date = Day(1) });
            Insert("tbl_Holiday_Model", new { HolidayName = "Later", Date = Day(5) });
            var db = new DBMethods();

            var dashboard = db.dashdatecomputation();
            var term = db.datecomputation(Day(0), 7);

            Assert.Equal(("3", Sundays(Today, Today.AddDays(30)).ToString()), (dashboard.ctr_holiday, dashboard.sundaycount));
            Assert.Equal((30 - Sundays(Today, Today.AddDays(30)) - 3).ToString(), dashboard.totaldays);
            // Seven days from today, plus each Sunday and holiday the eight dates cover.
            Assert.Equal((7 + Sundays(Today, Today.AddDays(7)) + 3).ToString(), term.totaldays);
        }

        /// <summary>
        /// Fixes a 10000 principal at rate 0.1 over 10 days for member M-1, with a 0.02
        /// above-threshold fee, 0.01 loan insurance and 0.005 life insurance. The named parameters
        /// are the only inputs the tests vary, and approvalDate defaults to empty.
        /// </summary>
        static DBMethods.MultipleStrings Compute(string deductInterest, string typeOfCollection, string interestType, string approvalDate = "", string feeThreshold = "5000", string lessThanValue = "0", string feeType = "Percentage", string oldFormula = "2")
        {
            return new DBMethods().GetMultipleStrings(approvalDate, "10", "M-1", "0.1", "10000", feeThreshold, "0.02", feeType, lessThanValue, "75", "Amount",
                "0.01", "Percentage", "Loan Amount/Terms", "APFID-01", interestType, oldFormula, "1", "Yes", deductInterest, typeOfCollection, "2", "0.005", "0", "2");
        }

        [Fact]
        public void GetMultipleStrings_computes_the_loan_with_interest_deducted()
        {
            Insert("tbl_Holiday_Model", new { HolidayName = "Feast", Date = Day(1) });
            // The history row belongs to M-1, the member Compute passes, and is dated today.
            Insert("tbl_LoanHistory_Model", new { NAID = "NA-1", MemId = "M-1", DateCreated = Day(0) + " 09:00:00" });

            // Traced: 10000 − 200 − 50 − 100 − 1000 − 1000 − 1100 = 6550, the receivable asserted
            // below.
            var loan = Compute("1", "Daily", "Compound", approvalDate: Day(-7));

            // 10000 at 0.1 over 10 days: 11000 to collect, 1100 a day; one holiday is charged one day.
            Assert.Equal(("11000", "1000", "1100", "1", "1100"), (loan.total_loan_amount, loan.total, loan.daily_collectibles, loan.HolidayDaysCount, loan.HolidayAmount));
            // Fee 200, life 50, loan insurance 100, advance 1000, interest 1000 and the holiday 1100 come off.
            Assert.Equal(("200", "50", "100", "1000", "6550", "7900", "0.1"), (loan.total_notarial, loan.LifeInsurance, loan.total_loaninsurance, loan.AdvancePayment, loan.loanreceivable, loan.LoanBalance, loan.Deduct_Interest));
            // The term starts today though the loan was approved a week ago: the Sundays and the holiday from today
            // lengthen it; the day with a history row shortens it.
            Assert.Equal((10 + Sundays(Today, Today.AddDays(10)) + 1 - 1).ToString(), loan.total_days);
            Assert.Equal((Day(0), "2", "2: " + Day(1)), (loan.add_dueday, loan.DayOfHoliday, loan.DateOfHoliday));
        }

        [Fact]
        public void GetMultipleStrings_fee_tiers()
        {
            // The base (principal, 10000) above the first threshold takes the GreaterEqual setting, here as an amount.
            Assert.Equal("0.02", Compute("1", "Daily", "Compound", feeType: "Amount").total_notarial);
            // Otherwise a second threshold at or above the base takes the Lessthan setting.
            Assert.Equal("75", Compute("1", "Daily", "Compound", feeThreshold: "20000", lessThanValue: "10000").total_notarial);
            // Neither: no fee.
            Assert.Equal("0", Compute("1", "Daily", "Compound", feeThreshold: "20000", lessThanValue: "9999").total_notarial);
            // No approval date: no term days.
            Assert.Equal("0", Compute("1", "Daily", "Compound").total_days);
        }

        [Fact]
        public void GetMultipleStrings_interest_branches_when_interest_is_not_deducted()
        {
            // Receivable 8550 is 10000 less the 200 fee, 50 life insurance, 100 loan insurance and
            // the 1100 advance. The balance 9900 is 11000 less that advance.
            var dailyCompound = Compute("2", "Daily", "Compound");
            // With oldFormula "1", 10000 − 200 − 100 − 50 = 9650, since no advance is taken.
            var dailyCompoundOld = Compute("2", "Daily", "Compound", oldFormula: "1");
            // On 11000 the fee is 0.02 × 11000 = 220, life insurance is 55 and loan insurance is
            // 110. Then 10000 − 220 − 55 − 110 − 1100 = 8515.
            var dailySimple = Compute("2", "Daily", "Simple");
            var weeklyCompound = Compute("2", "Weekly", "Compound");
            // 0.1 × 10 / 2 = 0.5 of the 10000 principal gives the 5000 interest and the 15000
            // total.
            var weeklySimple = Compute("2", "Weekly", "Simple");

            // Daily compound: flat interest, 11000 over 10 days; advance one day; deductions rounded up.
            Assert.Equal(("1000", "1100", "1100", "8550", "9900"), (dailyCompound.total, dailyCompound.daily_collectibles, dailyCompound.AdvancePayment, dailyCompound.loanreceivable, dailyCompound.LoanBalance));
            // With the other formula, fee 200, loan insurance 100 and life insurance 50 come off, and no advance.
            Assert.Equal("9650", dailyCompoundOld.loanreceivable);
            // Daily simple: the fee and insurances are rates of principal plus interest, and one day's advance is taken.
            Assert.Equal(("1000", "11000", "220", "1100", "8515", "9900"), (dailySimple.total, dailySimple.total_loan_amount, dailySimple.total_notarial, dailySimple.AdvancePayment, dailySimple.loanreceivable, dailySimple.LoanBalance));
            // Outside daily collection, compound interest stays flat.
            Assert.Equal(("1000", "11000", "1100"), (weeklyCompound.total, weeklyCompound.total_loan_amount, weeklyCompound.daily_collectibles));
            // Simple interest outside daily collection is rate × days / 2 of the principal.
            Assert.Equal(("5000", "15000", "1100"), (weeklySimple.total, weeklySimple.total_loan_amount, weeklySimple.daily_collectibles));
        }

        /// <summary>
        /// Builds one complete application, NA-1, with an approver user U1, a loan type with zero
        /// savings, area A-1 whose City value holds the member's barangay and city joined by a
        /// comma, and a co-maker for M-1.
        /// </summary>
        static void SeedSummary()
        {
            SeedTypes();
            Insert("tbl_User_Model", new { Username = "carla", UserId = "U1" });
            Insert("tbl_LoanType_Model", new { LoanTypeID = "LT-01", LoanTypeName = "Individual", Savings = 0 });
            SeedTerm("TOP-01", "APFID-01", "(+)/", 1, 0.03);
            Insert("tbl_Area_Model", new { AreaID = "A-1", Area = "North", City = "San Roque,Marikina", FOID = "FO-1" });
            SeedLoan("NA-1", "M-1", "Ana");
            Insert("tbl_CoMaker_Model", new { MemId = "M-1", Fname = "Dan", Lnam = "Reyes" });
        }

        [Fact]
        public void Loan_summary_and_recompute_work_out_the_loan_of_an_application()
        {
            SeedSummary();
            SeedLoan("NA-2", "M-2", "Ben", barangay: null);
            var db = new DBMethods();

            // The approver id U1 comes back as that user's username in CI_ApprovedBy, with the id
            // itself kept in CI_ApprovedBy_UserId.
            var summary = Assert.Single(db.GetLoanSummary("NA-1"));
            // Recompute is given the amount 8000 and loan insurance type Amount. 8000 × 0.1 gives
            // 800 interest, 8800 in all and 800 a day over 10 days.
            var recomputed = Assert.Single(db.LoanSummaryRecompute("NA-1", "8000", "Amount"));

            // 5000 at 0.1 over 10 days with interest deducted; the formula spreads the principal alone, 500 a day.
            Assert.Equal(("Ana B Cruz ", "North", "A-1", "Dan", "carla", "U1"), (summary.Borrower, summary.AreaName, summary.AreaID, summary.Co_Fname, summary.CI_ApprovedBy, summary.CI_ApprovedBy_UserId));
            Assert.Equal(("5500", "500", "500", "3775", "3775", ""), (summary.LoanAmount, summary.DailyCollectibles, summary.AdvancePayment, summary.Total_LoanReceivable, summary.ApprovedReleasingAmount, summary.DueDate));
            // The recompute takes the given amount, and the given loan insurance type (a flat 0.01 here).
            Assert.Equal(("8800", "800", "800", "6240"), (recomputed.LoanAmount, recomputed.DailyCollectibles, recomputed.AdvancePayment, recomputed.Total_LoanReceivable));
            // An application id with no rows gives an empty list.
            Assert.Empty(db.GetLoanSummary("NA-9"));
            // A member with no barangay lies in no area.
            Assert.Equal("", Assert.Single(db.GetLoanSummary("NA-2")).AreaID);
        }
    }
}
