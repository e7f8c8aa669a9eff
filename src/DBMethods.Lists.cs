    /*
     * Runs stored procedures through the db field's SelectDb_SP, reads the first table of each
     * result, and turns every row into a view model whose fields are all strings. Nullable date
     * columns are turned into an empty string or reformatted as "yyyy-MM-dd HH:mm:ss", so callers
     * get one fixed text layout whatever the server culture. GetCreditList also computes an
     * interest amount and rebuilds the formula text through InsertStringsAtIndexes, and
     * GetCreditListFilter narrows that list by borrower name. GetLoanDetailsApproval builds on
     * GetLoanHistory and GetPaymentHistory, calling both for each row to count a member's loans
     * and payments. No state is shared between the methods apart from db, so they can be called in
     * any order.
     */
    using AuthSystem;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using static AuthSystem.DbManager;
    using static ObsaVel.Controllers.ApplicationController;
    using static ObsaVel.Controllers.ApprovalController;
    using static ObsaVel.Controllers.CollectionController;
    using static ObsaVel.Controllers.HolidayController;
    using static ObsaVel.Controllers.LoanPaymentController;
    using static ObsaVel.Controllers.LoanTypeController;
    using static ObsaVel.Controllers.MemberController;
    using static ObsaVel.Controllers.SettingsController;
    using static ObsaVel.Controllers.UserRegistrationController;
    using AuthSystem.Models;

    namespace ObsaVel.Manager
    {
        public partial class DBMethods
        {
            /// <summary>
            /// Makes one AllMemberModel for each row that sp_AllMemberList_daily returns in its
            /// first table, in the order the procedure gives them. An empty table gives an empty
            /// list, not null.
            /// </summary>
            public List<AllMemberModel> GetAllMemberList_daily()
            {
                List<AllMemberModel> allMemberModels = new List<AllMemberModel>();
                DataSet ds = db.SelectDb_SP("sp_AllMemberList_daily");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    // A DBNull column gives "" from ToString, so missing dates stay empty instead
                    // of failing. Any other value is parsed by Convert.ToDateTime with the current
                    // culture and written back in a fixed 24-hour layout; text that does not parse
                    // throws FormatException and stops the whole list.
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var DateUpdated = row["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    AllMemberModel allMemberModel = new AllMemberModel();
                    allMemberModel.MemId = row["MemId"].ToString();
                    // Puts ", " between the three name parts and a single space before Suffix, so
                    // an empty middle name and suffix give "F, , L " with an empty slot and a
                    // trailing space. This layout differs from the space-joined Fullname built in
                    // GetCreditList.
                    allMemberModel.Member = row["Fname"].ToString() + ", " + row["Mname"].ToString() + ", " + row["Lname"].ToString() + " " + row["Suffix"].ToString();
                    allMemberModel.Age = row["Age"].ToString();
                    allMemberModel.Barangay = row["Barangay"].ToString();
                    allMemberModel.City = row["City"].ToString();
                    allMemberModel.Civil_Status = row["Civil_Status"].ToString();
                    allMemberModel.Cno = row["Cno"].ToString();
                    allMemberModel.ZipCode = row["ZipCode"].ToString();
                    allMemberModel.Country = row["Country"].ToString();
                    // DOB is copied with ToString and not reformatted, so unlike DateCreated its
                    // text follows whatever the column type and current culture produce.
                    allMemberModel.DOB = row["DOB"].ToString();
                    allMemberModel.EmailAddress = row["EmailAddress"].ToString();
                    allMemberModel.HouseNo = row["HouseNo"].ToString();
                    allMemberModel.HouseStatus = row["HouseStatus"].ToString();
                    // Both the HouseStatus text and its HouseStatusID are kept, and likewise
                    // STATUS with StatusID below, so views can show the label and still post back
                    // the id.
                    allMemberModel.HouseStatusID = row["HouseStatusID"].ToString();
                    allMemberModel.POB = row["POB"].ToString();
                    allMemberModel.Province = row["Province"].ToString();
                    allMemberModel.YearsStay = row["YearsStay"].ToString();
                    allMemberModel.STATUS = row["STATUS"].ToString();
                    allMemberModel.StatusID = row["StatusID"].ToString();
                    allMemberModel.DateCreated = DateCreated;
                    allMemberModel.DateUpdated = DateUpdated;
                    allMemberModels.Add(allMemberModel);
                }
                return allMemberModels;
            }
            /// <summary>
            /// Maps each row of sp_CollectionType to an id and label pair; Id stays a string, so
            /// any numeric handling is up to the caller.
            /// </summary>
            public List<CollectionTypeVM> GetTypeOfCollection()
            {
                List<CollectionTypeVM> list = new List<CollectionTypeVM>();
                DataSet ds = db.SelectDb_SP("sp_CollectionType");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    CollectionTypeVM typeVM = new CollectionTypeVM();
                    typeVM.Id = row["Id"].ToString();
                    typeVM.TypeOfCollection = row["TypeOfCollection"].ToString();
                    list.Add(typeVM);
                }
                return list;
            }
            /// <summary>
            /// Reads sp_userModuleList, where each row pairs a module with a user (Fullname and
            /// user_id) as well as a creator, using the same empty-or-reformat rule for both
            /// timestamps.
            /// </summary>
            public List<UserModuleVM> GetUserModuleList()
            {
                List<UserModuleVM> list = new List<UserModuleVM>();
                DataSet ds = db.SelectDb_SP("sp_userModuleList");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var DateUpdated = row["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    UserModuleVM module = new UserModuleVM();
                    module.module_name = row["module_name"].ToString();
                    module.module_code = row["module_code"].ToString();
                    module.module_category = row["module_category"].ToString();
                    // UserId comes from the column user_id, not UserId.
                    module.Fullname = row["Fullname"].ToString();
                    module.CreatedBy = row["CreatedBy"].ToString();
                    module.UserId = row["user_id"].ToString();
                    module.DateCreated = DateCreated;
                    module.DateUpdated = DateUpdated;
                    list.Add(module);
                }
                return list;
            }
            /// <summary>
            /// Same mapping as GetUserModuleList but from sp_modulelist, with no user columns; the
            /// creator comes from created_by rather than CreatedBy.
            /// </summary>
            public List<ModuleVM> GetModuleList()
            {
                List<ModuleVM> list = new List<ModuleVM>();
                DataSet ds = db.SelectDb_SP("sp_modulelist");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var DateUpdated = row["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    ModuleVM module = new ModuleVM();
                    module.module_name = row["module_name"].ToString();
                    module.module_code = row["module_code"].ToString();
                    module.module_category = row["module_category"].ToString();
                    module.created_by = row["created_by"].ToString();
                    module.DateCreated = DateCreated;
                    module.DateUpdated = DateUpdated;
                    list.Add(module);
                }
                return list;
            }
            /// <summary>
            /// Builds the credit list from sp_creditList and adds two derived values per row:
            /// InterestAmount and a labelled Formula. The catch uses a bare throw, so any failure
            /// in the loop reaches the caller with its original stack trace and no partial list is
            /// returned.
            /// </summary>
            public List<CreditModel> GetCreditList()
            {
                try
                {
                    List<CreditModel> creditModels = new List<CreditModel>();
                    DataSet creditSet = db.SelectDb_SP("sp_creditList");
                    DataTable creditTable = creditSet.Tables[0];
                    foreach (DataRow row in creditTable.Rows)
                    {
                        // Four dates are normalised here; CI_ApprovalDate and ReleasingDate are
                        // read from columns whose names differ from the local variable names.
                        var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var DateApproval = row["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(row["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var DateCI_Approval = row["CI_ApprovalDate"].ToString() == "" ? "" : Convert.ToDateTime(row["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                        var DateReleasing = row["ReleasingDate"].ToString() == "" ? "" : Convert.ToDateTime(row["ReleasingDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                        CreditModel creditModel = new CreditModel();
                        creditModel.DateCreated = DateCreated;
                        creditModel.DateApproval = DateApproval;
                        creditModel.Remarks = row["Remarks"].ToString();
                        creditModel.NAID = row["NAID"].ToString();
                        creditModel.CI_Status = row["CI_Status"].ToString();
                        creditModel.Fname = row["Fname"].ToString();
                        creditModel.Mname = row["Mname"].ToString();
                        creditModel.Lname = row["Lname"].ToString();
                        creditModel.Suffix = row["Suffix"].ToString();
                        // Fullname joins the parts with single spaces, so an empty middle name
                        // gives two spaces in a row and an empty suffix a trailing space.
                        // GetCreditListFilter searches this exact text.
                        creditModel.Fullname = row["Fname"].ToString() + " " + row["Mname"].ToString() + " " +
                            row["Lname"].ToString() + " " + row["Suffix"].ToString();
                        creditModel.Cno = row["Cno"].ToString();
                        creditModel.LoanAmount = row["LoanAmount"].ToString();
                        creditModel.LoanTypeID = row["LoanTypeID"].ToString();
                        creditModel.NameOfTerms = row["NameOfTerms"].ToString();
                        creditModel.Days = row["Days"].ToString();
                        creditModel.LAL_Type = row["LAL_Type"].ToString();
                        creditModel.Loan_amount_Lessthan = row["Loan_amount_Lessthan"].ToString();
                        creditModel.LAG_Type = row["LAG_Type"].ToString();
                        // The model property Loan_amount_Greater is filled from the column
                        // Loan_amount_GreaterEqual.
                        creditModel.Loan_amount_Greater = row["Loan_amount_GreaterEqual"].ToString();
                        creditModel.LoanInsurance = row["LoanInsurance"].ToString();
                        creditModel.LoanI_Type = row["LoanI_Type"].ToString();
                        creditModel.LifeInsurance = row["LifeInsurance"].ToString();
                        creditModel.LifeI_Type = row["LifeI_Type"].ToString();
                        creditModel.CI_ApprovalDate = DateCI_Approval;
                        creditModel.ReleasingDate = DateReleasing;

                        double loanAmount = Convert.ToDouble(row["LoanAmount"].ToString());
                        double interestRate = Convert.ToDouble(row["InterestRate"].ToString());
                        // The rate is used as a plain multiplier with no division by 100, so 10000
                        // and 0.05 give 500, while a rate stored as 5 would give 50000.
                        double InterestAmount = loanAmount * interestRate;
                        // "0.00" always writes two decimals and rounds, so 500 becomes "500.00"
                        // and 123.456 becomes "123.46"; the separator follows the current culture.
                        creditModel.InterestAmount = InterestAmount.ToString("0.00");

                        // The raw InterestRate text is stored alongside the computed amount, so
                        // the two can be compared on screen.
                        creditModel.InterestRate = row["InterestRate"].ToString();
                        creditModel.IR_Type = row["IR_Type"].ToString();
                        creditModel.MemId = row["MemId"].ToString();
                        creditModel.LoanTypeName = row["LoanTypeName"].ToString();

                        // A DBNull formula becomes "", which has length 0 and so takes the else
                        // branch below.
                        var formula = row["Formula"].ToString();
                        int loanAmountIndex = 0;
                        int interestIndex = 0;
                        int daysIndex = 0;
                        // The positions handed to InsertStringsAtIndexes depend only on the
                        // formula text's length. Length 4 gives 1, 2 and 4. Any other length,
                        // including an empty formula, gives 2, 3 and 5.
                        if (formula.Length == 4)
                        {
                            loanAmountIndex = 1;
                            interestIndex = 2;
                            daysIndex = 4;
                        }
                        else
                        {
                            loanAmountIndex = 2;
                            interestIndex = 3;
                            daysIndex = 5;
                        }
                        // Only the labelled result is stored; the raw formula text is not kept on
                        // the model, so anything needing the original string must read it from the
                        // database.
                        creditModel.Formula = InsertStringsAtIndexes(formula, loanAmountIndex, "Loan Amount", interestIndex, "Interest", daysIndex, "Days");
                        creditModels.Add(creditModel);
                    }
                    return creditModels;
                }
                catch (Exception)
                {
                    throw;
                }
            }
            /// <summary>
            /// Runs the full GetCreditList query on every call and filters in memory.
            /// string.Contains is ordinal and case-sensitive, so "ana" does not match "Ana"; an
            /// empty borrower matches every row, and a null borrower throws ArgumentNullException.
            /// Matching is against the space-joined Fullname, so a search term with one space will
            /// not match across an empty middle name.
            /// </summary>
            public List<CreditModel> GetCreditListFilter(string borrower)
            {
                return GetCreditList().Where(a => a.Fullname.Contains(borrower)).ToList();
            }
            /// <summary>
            /// Returns every row of sp_settingslist as a SettingsModel; callers that want one
            /// settings record have to pick it from the list themselves.
            /// </summary>
            public List<SettingsModel> GetSettingList()
            {
                List<SettingsModel> list = new List<SettingsModel>();
                DataSet ds = db.SelectDb_SP("sp_settingslist");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    SettingsModel settingsModels = new SettingsModel();
                    settingsModels.Id = row["Id"].ToString();
                    settingsModels.MonthlyTarget = row["MonthlyTarget"].ToString();
                    settingsModels.DisplayReset = row["DisplayReset"].ToString();
                    settingsModels.CompanyCno = row["CompanyCno"].ToString();
                    settingsModels.CompanyAddress = row["CompanyAddress"].ToString();
                    settingsModels.CompanyEmail = row["CompanyEmail"].ToString();  
                    list.Add(settingsModels);
                }
                return list;
            }
            /// <summary>
            /// Borrower and CoBorrower come from the procedure as finished strings, so unlike the
            /// member and credit lists no name parts are joined here.
            /// </summary>
            public List<ApplicationVM> GetIndividualList()
            {
                List<ApplicationVM> list= new List<ApplicationVM>();
                DataSet ds = db.SelectDb_SP("sp_GetIndividualList");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var DateApproval = row["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(row["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    ApplicationVM application = new ApplicationVM();
                    application.MemId = row["MemId"].ToString();
                    application.DateCreated = DateCreated;
                    application.DateApproval = DateApproval;
                    application.Remarks = row["Remarks"].ToString();
                    application.NAID = row["NAID"].ToString();
                    application.Status = row["Status"].ToString();
                    application.StatusId = row["StatusId"].ToString();
                    application.Borrower = row["Borrower"].ToString();
                    application.LoanAmount = row["LoanAmount"].ToString();
                    // LoanType is filled from the LoanTypeName column.
                    application.LoanType = row["LoanTypeName"].ToString();
                    application.BorrowerCno = row["BorrowerCno"].ToString();
                    application.CoBorrower = row["CoBorrower"].ToString();
                    application.Co_Cno = row["Co_Cno"].ToString();
                    list.Add(application);
                }
                return list;
            }
            /// <summary>
            /// Maps GetMonthlyProcedure rows to id, reference number and a normalised creation
            /// date.
            /// </summary>
            public List<MonthlyReferenceModel> GetMonthlyReferenceNo()
            {
                List<MonthlyReferenceModel> list = new List<MonthlyReferenceModel>();
                DataSet ds = db.SelectDb_SP("GetMonthlyProcedure");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    MonthlyReferenceModel monthlyReferenceModel = new MonthlyReferenceModel();
                    monthlyReferenceModel.Id = row["Id"].ToString();
                    monthlyReferenceModel.ReferenceNo = row["ReferenceNo"].ToString();
                    monthlyReferenceModel.DateCreated = DateCreated;
                    list.Add(monthlyReferenceModel);
                }
                return list;
            }
            /// <summary>
            /// Holiday rows keep the usual empty-or-reformat rule for the two timestamps, but Date
            /// is written as date-only "yyyy-MM-dd".
            /// </summary>
            public List<HolidayListVM> GetHolidayList()
            {
                List<HolidayListVM> list = new List<HolidayListVM>();
                DataSet ds = db.SelectDb_SP("GetHolidayList");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    var date_created = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var date_updated = row["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    HolidayListVM holiday = new HolidayListVM();
                    holiday.HolidayName = row["HolidayName"].ToString();
                    // Date has no empty check, so a DBNull or empty Date throws FormatException
                    // from Convert.ToDateTime and ends the whole list.
                    holiday.Date = Convert.ToDateTime(row["Date"].ToString()).ToString("yyyy-MM-dd");
                    holiday.Location = row["Location"].ToString();
                    holiday.RepeatYearly = row["RepeatYearly"].ToString();
                    // The model property is spelled DateCreatd and is used as it stands.
                    holiday.DateCreatd = date_created;
                    holiday.DateUpdated = date_updated;  
                    holiday.Status = row["Status"].ToString();
                    holiday.HolidayID = row["HolidayID"].ToString();
                    list.Add(holiday);
                }
                return list;
            }
            /// <summary>
            /// For each loan-detail row from GetLoanDetailsIndividual, counts that member's loans
            /// and payments. Both history methods run their stored procedures again on every row,
            /// so n rows cause 1 + 2n database calls; with 50 rows that is 101 calls.
            /// </summary>
            public List<LoanDetailsVM2> GetLoanDetailsApproval()
            {
                List<LoanDetailsVM2> list= new List<LoanDetailsVM2>();
                DataSet ds = db.SelectDb_SP("GetLoanDetailsIndividual");
                DataTable dt= ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var DateApproval = row["DateApproval"].ToString() == "" ? "" : Convert.ToDateTime(row["DateApproval"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                    LoanDetailsVM2 loanDetailsVM = new LoanDetailsVM2();
                    loanDetailsVM.MemId = row["MemId"].ToString();
                    loanDetailsVM.DateCreated = DateCreated;
                    loanDetailsVM.DateApproval = DateApproval;
                    loanDetailsVM.Remarks = row["Remarks"].ToString();
                    loanDetailsVM.NAID = row["NAID"].ToString();
                    loanDetailsVM.Status = row["Status"].ToString();
                    loanDetailsVM.LoanType = row["LoanTypeName"].ToString();
                    loanDetailsVM.TermsOfPayment = row["TermsOfPayment"].ToString();
                    loanDetailsVM.LoanAmount = row["LoanAmount"].ToString();
                    loanDetailsVM.Purpose = row["Purpose"].ToString();
                    loanDetailsVM.LDID = row["LDID"].ToString();
                    loanDetailsVM.RefNo = row["RefNo"].ToString();
                    // Members are matched by exact string equality on MemId. A member with no
                    // history gets a count of 0, and the counts cover all of that member's
                    // records, not only the current loan.
                    var loans = GetLoanHistory().Where(a => a.MemId == row["MemId"].ToString()).ToList();
                    var payments = GetPaymentHistory().Where(a => a.MemId == row["MemId"].ToString()).ToList();
                    // The counts are stored as text, so a sort on these fields orders "10" before
                    // "9".
                    loanDetailsVM.No_of_Loans = loans.Count.ToString();
                    loanDetailsVM.No_of_Payment = payments.Count.ToString();
                    list.Add(loanDetailsVM);
                }
                return list;
            }
            /// <summary>
            /// Returns every payment row from GetPaymentHistory with no filter by member;
            /// GetLoanDetailsApproval relies on this full list to do its own MemId filtering.
            /// </summary>
            public List<PaymentModel> GetPaymentHistory()
            {
                List<PaymentModel> list = new List<PaymentModel>();
                DataSet ds = db.SelectDb_SP("GetPaymentHistory");
                DataTable dt = ds.Tables[0];
                foreach (DataRow row in dt.Rows)
                {
                    // PaymentDate and DateCreated follow the same rule: an empty value stays "",
                    // and any other value must parse as a date or the whole call throws.
                    var PaymentDate = row["PaymentDate"].ToString() == "" ? "" : Convert.ToDateTime(row["PaymentDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    var DateCreated = row["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(row["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
                    PaymentModel paymentModel = new PaymentModel();
                    paymentModel.MemId = row["MemId"].ToString();
                    paymentModel.DateCreated = DateCreated;
                    paymentModel.LoanAmount = row["LoanAmount"].ToString();
                    // OutStandingBalance, PaidAmount and Penalty are copied as raw text with no
                    // numeric parsing, so a blank amount does not throw here, unlike LoanAmount in
                    // GetCreditList.
                    paymentModel.OutStandingBalance = row["OutStandingBalance"].ToString();
                    paymentModel.PaidAmount = row["PaidAmount"].ToString();
                    paymentModel.Collector = row["Collector"].ToString();
                    paymentModel.PaymentDate = PaymentDate;
                    paymentModel.PaymentType = row["PaymentType"].ToString();
                    paymentModel.Penalty = row["Penalty"].ToString();
                    list.Add(paymentModel);
                }
                return list;
            }

        
        }
    }
