/*
 * Reads loan configuration and loan history through db.SelectDb_SP and copies each DataRow into
 * view-model objects whose fields are all strings. GetLoanTypeDetails queries loan types and, for
 * each one, runs a second procedure to attach its terms of payment, scaling rate and fee columns
 * by 100 and rebuilding the display formula. getTermsListFilterbyLoanTypeID runs the same terms
 * procedure for one loan type but leaves the numbers as stored. getTermsList and GetLoanHistory
 * are single-query mappings. NULL columns become empty strings, because DBNull converts to "", and
 * date columns are reformatted only when that string is not empty.
 */
using ObsaVel.Controllers;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text.Json;
using System.Text.Json.Serialization;
using static ObsaVel.Controllers.LoanTypeController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Builds the list of loan types, each with its nested terms. The cost is one sp_LoanTypes
        /// query plus one sp_TermsFilterByLoanTypeID query per loan type row, so a table of 10 loan
        /// types means 11 round trips.
        /// </summary>
        public List<LoanTypeDetailsVM> GetLoanTypeDetails()
        {

            List<LoanTypeDetailsVM> details = new List<LoanTypeDetailsVM>();
            // Only the first result table of the procedure is read; any extra result sets are
            // ignored.
            var dt = db.SelectDb_SP("sp_LoanTypes").Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                LoanTypeDetailsVM dtls = new LoanTypeDetailsVM();

                // A NULL column prints as "", which skips parsing. Any other value is turned into
                // text and parsed back with Convert.ToDateTime, so the current culture must read
                // its own output. It is then rewritten as year-month-day with a 24-hour clock.
                var DateCreated= dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                var DateUpdated = dr["DateUpdated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateUpdated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");
               

                dtls.LoanTypeName = dr["LoanTypeName"].ToString();
                dtls.Savings = dr["Savings"].ToString();
                dtls.LoanAmount_Min = dr["LoanAmount_Min"].ToString();
                dtls.LoanAmount_Max = dr["LoanAmount_Max"].ToString();
                dtls.LoanTypeID = dr["LoanTypeID"].ToString();
                dtls.DateCreated = DateCreated;
                dtls.DateUpdated = DateUpdated;
                dtls.Status = dr["Status"].ToString();


                // index is declared once per loan type, not per term row; every non-empty formula
                // overwrites it before it is used.
                int index = 0;


                string FormulaComputed = "";
             
                // The loan type id is passed as a string value, so SqlParameter infers an nvarchar
                // type for it.
                SqlParameter[] param = new SqlParameter[]
                {
                    new SqlParameter("@LoanTypeId", dr["LoanTypeID"].ToString())
                };
                // Runs once per loan type inside the outer loop; when the procedure returns no
                // rows, that loan type gets an empty terms list.
                var dtTerms = db.SelectDb_SP("sp_TermsFilterByLoanTypeID", param).Tables[0];


                List<TermOfPaymentVM> top = new List<TermOfPaymentVM>();
                foreach (DataRow drterms in dtTerms.Rows)
                {

                    TermOfPaymentVM _TOP = new TermOfPaymentVM();
                    _TOP.NameOfTerms = drterms["NameOfTerms"].ToString();
                    _TOP.LoanTypeId = drterms["LoanTypeId"].ToString();
                    _TOP.TypeOfCollection = drterms["TypeOfCollection"].ToString();
                    _TOP.TopId = drterms["TopId"].ToString();
                    _TOP.Terms = drterms["Terms"].ToString();
                    // Double.Parse uses the current culture and throws FormatException on an empty
                    // or non-numeric rate, which ends the whole call. The parsed rate is
                    // multiplied by 100, so a stored 0.5 becomes "50".
                    _TOP.InterestRate = (Double.Parse(drterms["InterestRate"].ToString()) * 100).ToString();
                    _TOP.IR_Type = drterms["IR_Type"].ToString();
                    _TOP.FormulaID = drterms["APFID"].ToString();
                    var formula = drterms["Formula"].ToString();
                    var indtxt1 = "Loan Amount";
                    int ind2 = 0;
                    var indtxt2 = "Interest";
                    int ind3 = 0;
                    var indtxt3 = "Days";
                    int len = drterms["Formula"].ToString().Length;
                    // Only the exact id "APFID-03" gets the label "Loan Principal" in place of
                    // "Loan Amount". This branch does not check for an empty formula, so a
                    // zero-length formula still reaches InsertStringsAtIndexes with positions 2, 3
                    // and 5.
                    if (drterms["APFID"].ToString() == "APFID-03")
                    {
                        var _formula = drterms["Formula"].ToString();
                        int indx1 = 0;
                        var _indtxt1 = "Loan Principal";
                        int _ind2 = 0;
                        var _indtxt2 = "Interest";
                        int _ind3 = 0;
                        var _indtxt3 = "Days";

                        // The three insertion positions depend only on formula length. A length of
                        // 4 gives 1, 2 and 4; every other length gives 2, 3 and 5, so a
                        // 6-character formula uses 2, 3 and 5.
                        if (len == 4)
                        {
                            indx1 = 1;
                            _ind2 = 2;
                            _ind3 = 4;
                        }
                        else
                        {
                            indx1 = 2;
                            _ind2 = 3;
                            _ind3 = 5;
                        }

                        // The formula text is passed with three position and label pairs, and the
                        // returned string, not the raw Formula column, is what _TOP.Formula
                        // receives.
                        FormulaComputed = InsertStringsAtIndexes(_formula, indx1, _indtxt1, _ind2, _indtxt2, _ind3, _indtxt3);

                    }
                    else{
                        // An empty formula gives an empty FormulaComputed.
                        if (len != 0)
                        {
                            

                            // Same length rule as the APFID-03 branch, paired here with the "Loan
                            // Amount" label.
                            if (len == 4)
                            {
                                index = 1;
                                ind2 = 2;
                                ind3 = 4;
                            }
                            else
                            {
                                index = 2;
                                ind2 = 3;
                                ind3 = 5;
                            }

                            FormulaComputed = InsertStringsAtIndexes(formula, index, indtxt1, ind2, indtxt2, ind3, indtxt3);

                        }
                        else
                        {
                            index++;
                            FormulaComputed = "";
                        }
                    }
                    
                    // Every branch above assigns FormulaComputed for the current row, so a value
                    // from an earlier term never carries over.
                    _TOP.Formula = FormulaComputed;
                    _TOP.NoAdvancePayment = drterms["NoAdvancePayment"].ToString();
                    _TOP.NotarialFeeOrigin=drterms["NotarialFeeOrigin"].ToString();
                    // When a fee's type id is "1", its amount is scaled by 100 like InterestRate.
                    // For any other id, including an empty one, the stored text passes through
                    // unchanged and Double.Parse is not called, so an empty amount is only a
                    // problem when the id is "1".
                    _TOP.LessThanNotarialAmount=drterms["LALV_TypeID"].ToString()=="1"? (Double.Parse(drterms["LessThanNotarialAmount"].ToString()) * 100).ToString(): drterms["LessThanNotarialAmount"].ToString();
                    _TOP.LALV_Type=drterms["LALV_Type"].ToString();
                    _TOP.LALV_TypeID=drterms["LALV_TypeID"].ToString();
                    _TOP.GreaterThanEqualNotarialAmount = drterms["LAGEF_TypeID"].ToString() == "1" ? (Double.Parse(drterms["GreaterThanEqualNotarialAmount"].ToString()) * 100).ToString() : drterms["GreaterThanEqualNotarialAmount"].ToString();
                    _TOP.LAGEF_Type=drterms["LAGEF_Type"].ToString();
                    _TOP.LAGEF_TypeID=drterms["LAGEF_TypeID"].ToString();
                    _TOP.LoanInsuranceAmount = drterms["LoanI_TypeID"].ToString() == "1" ? (Double.Parse(drterms["LoanInsuranceAmount"].ToString()) * 100).ToString() : drterms["LoanInsuranceAmount"].ToString();
                    _TOP.LoanI_Type=drterms["LoanI_Type"].ToString();
                    _TOP.LoanI_TypeID=drterms["LoanI_TypeID"].ToString();
                    _TOP.LifeInsuranceAmount = drterms["LifeI_TypeID"].ToString() == "1" ? (Double.Parse(drterms["LifeInsuranceAmount"].ToString()) * 100).ToString() : drterms["LifeInsuranceAmount"].ToString();
                    _TOP.LifeI_Type=drterms["LifeI_Type"].ToString();
                    _TOP.LifeI_TypeID= drterms["LifeI_TypeID"].ToString();
                    _TOP.DeductInterest=drterms["DeductInterest"].ToString();
                    _TOP.OldFormula= drterms["OldFormula"].ToString();
                    _TOP.InterestApplied=drterms["InterestApplied"].ToString();
                    _TOP.TypeOfCollectionID=drterms["TypeOfCollectionID"].ToString();
                    _TOP.Status=drterms["Status"].ToString();

                    top.Add(_TOP);

                }


                // Assigned after all term rows are mapped. Loan types are then appended in the
                // order the procedure returns them.
                dtls.TermsofPayment = top;

                details.Add(dtls);
            }
                return details;
        }




        /// <summary>
        /// Lists every term from sp_termslist with its ids. NameOfTerms lands in the TermsofPayment
        /// property, and no rate or formula processing is done.
        /// </summary>
        public List<TermsVM> getTermsList()
        {
            List<TermsVM> details = new List<TermsVM>();
            var dt = db.SelectDb_SP("sp_termslist").Tables[0];
            foreach(DataRow dr in dt.Rows)
            {
                TermsVM tl = new TermsVM();
                tl.TermsofPayment = dr["NameOfTerms"].ToString();
                tl.TopId = dr["TopId"].ToString();
                tl.LoanTypeId = dr["LoanTypeId"].ToString();
                details.Add(tl);
            }
            return details;
        }

        /// <summary>
        /// Returns the terms for one loan type, using the same procedure and formula rebuilding as
        /// GetLoanTypeDetails but without scaling. InterestRate and the four fee amounts are copied
        /// as stored, so a rate of 0.5 stays "0.5" here while GetLoanTypeDetails shows "50" for the
        /// same row.
        /// </summary>
        public List<TermOfPaymentVM> getTermsListFilterbyLoanTypeID(string loantypeid)
        {
            int index = 0;
            // Set for each row; a row with an empty formula gets "".
            string formulaInterpreted = "";
            SqlParameter[] _param = new SqlParameter[]
            {
                new SqlParameter("@LoanTypeId", loantypeid)
            };
            // Only the first result table is read; if the procedure returns no rows, the method
            // returns an empty list.
            var dtTerms = db.SelectDb_SP("sp_TermsFilterByLoanTypeID", _param).Tables[0];


            List<TermOfPaymentVM> top = new List<TermOfPaymentVM>();
            foreach (DataRow drterms in dtTerms.Rows)
            {

                TermOfPaymentVM _TOP = new TermOfPaymentVM();
                _TOP.NameOfTerms = drterms["NameOfTerms"].ToString();
                _TOP.LoanTypeId = drterms["LoanTypeId"].ToString();
                _TOP.TypeOfCollection = drterms["TypeOfCollection"].ToString();
                _TOP.TopId = drterms["TopId"].ToString();
                _TOP.Terms = drterms["Terms"].ToString();
                // No parsing happens here, so an empty or non-numeric rate does not throw.
                _TOP.InterestRate = drterms["InterestRate"].ToString();
                _TOP.IR_Type = drterms["IR_Type"].ToString();
                _TOP.FormulaID = drterms["APFID"].ToString();
                var formula = drterms["Formula"].ToString();
                var indtxt1 = "Loan Amount";
                int ind2 = 0;
                var indtxt2 = "Interest";
                int ind3 = 0;
                var indtxt3 = "Days";
                int len = drterms["Formula"].ToString().Length;
                // As in GetLoanTypeDetails, "APFID-03" switches the first label to "Loan
                // Principal" and skips the empty-formula check.
                if (drterms["APFID"].ToString() == "APFID-03")
                {
                    var _formula = drterms["Formula"].ToString();
                    int indx1 = 0;
                    var _indtxt1 = "Loan Principal";
                    int _ind2 = 0;
                    var _indtxt2 = "Interest";
                    int _ind3 = 0;
                    var _indtxt3 = "Days";

                    // A formula of length 4 uses positions 1, 2 and 4; any other length, zero
                    // included, uses 2, 3 and 5.
                    if (len == 4)
                    {
                        indx1 = 1;
                        _ind2 = 2;
                        _ind3 = 4;
                    }
                    else
                    {
                        indx1 = 2;
                        _ind2 = 3;
                        _ind3 = 5;
                    }

                     formulaInterpreted = InsertStringsAtIndexes(_formula, indx1, _indtxt1, _ind2, _indtxt2, _ind3, _indtxt3);

                }else{
                    if (len != 0)
                    {

                        if (len == 4)
                        {
                            index = 1;
                            ind2 = 2;
                            ind3 = 4;
                        }
                        else
                        {
                            index = 2;
                            ind2 = 3;
                            ind3 = 5;
                        }

                        formulaInterpreted = InsertStringsAtIndexes(formula, index, indtxt1, ind2, indtxt2, ind3, indtxt3);

                    }
                    else
                    {

                        index++;
                        formulaInterpreted = "";
                    }
                }
                
                // Every branch above assigns formulaInterpreted for the current row, so an earlier
                // row's formula never carries over.
                _TOP.Formula = formulaInterpreted;
                _TOP.NoAdvancePayment = drterms["NoAdvancePayment"].ToString();
                _TOP.NotarialFeeOrigin = drterms["NotarialFeeOrigin"].ToString();
                // Copied as stored whatever LALV_TypeID holds, unlike the type-dependent scaling
                // in GetLoanTypeDetails; the other three fee amounts below follow the same rule.
                _TOP.LessThanNotarialAmount = drterms["LessThanNotarialAmount"].ToString();
                _TOP.LALV_Type = drterms["LALV_Type"].ToString();
                _TOP.LALV_TypeID = drterms["LALV_TypeID"].ToString();
                _TOP.GreaterThanEqualNotarialAmount = drterms["GreaterThanEqualNotarialAmount"].ToString();
                _TOP.LAGEF_Type = drterms["LAGEF_Type"].ToString();
                _TOP.LAGEF_TypeID = drterms["LAGEF_TypeID"].ToString();
                _TOP.LoanInsuranceAmount = drterms["LoanInsuranceAmount"].ToString();
                _TOP.LoanI_Type = drterms["LoanI_Type"].ToString();
                _TOP.LoanI_TypeID = drterms["LoanI_TypeID"].ToString();
                _TOP.LifeInsuranceAmount = drterms["LifeInsuranceAmount"].ToString();
                _TOP.LifeI_Type = drterms["LifeI_Type"].ToString();
                _TOP.LifeI_TypeID = drterms["LifeI_TypeID"].ToString();
                _TOP.DeductInterest = drterms["DeductInterest"].ToString();
                _TOP.OldFormula = drterms["OldFormula"].ToString();
                _TOP.InterestApplied = drterms["InterestApplied"].ToString();
                _TOP.TypeOfCollectionID = drterms["TypeOfCollectionID"].ToString();
                _TOP.Status = drterms["Status"].ToString();

                top.Add(_TOP);

            }

            return top;
        }

        /// <summary>
        /// Maps each row of the GetLoanHistory procedure to a LoanHistoryVM holding the member's
        /// name parts, reference number, amounts and four reformatted dates.
        /// </summary>
        public List<LoanTypeController.LoanHistoryVM> GetLoanHistory()
        {

            List<LoanTypeController.LoanHistoryVM> details = new List<LoanTypeController.LoanHistoryVM>();
            var dt = db.SelectDb_SP("GetLoanHistory").Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                LoanTypeController.LoanHistoryVM dtls = new LoanTypeController.LoanHistoryVM();

                // Same empty-or-reformat rule as the loan type dates: a NULL DateReleased,
                // DueDate, DateOfFullPayment or DateCreated stays "", and any other value goes
                // through Convert.ToDateTime.
                var DateReleased = dr["DateReleased"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateReleased"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                var DueDate = dr["DueDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["DueDate"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

               
                var DateOfFullPayment = dr["DateOfFullPayment"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateOfFullPayment"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");

                var DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd HH:mm:ss");




                dtls.LoanAmount = dr["LoanAmount"].ToString();
                // Several columns fill two properties each: LoanAmount also sets loanPrincipal,
                // Savings sets totalSavingsAmount, OutStandingBalance sets amountDue and
                // DateReleased sets releasingDate. Both names of each pair hold the same string.
                dtls.loanPrincipal = dr["LoanAmount"].ToString();
                dtls.Savings = dr["Savings"].ToString();
                dtls.totalSavingsAmount = dr["Savings"].ToString();
                dtls.Penalty = dr["Penalty"].ToString();
                dtls.OutStandingBalance = dr["OutStandingBalance"].ToString();
                dtls.amountDue = dr["OutStandingBalance"].ToString();
                dtls.DateReleased = DateReleased;
                dtls.releasingDate = DateReleased;

                dtls.DueDate = DueDate;

                dtls.DateCreated = DateCreated;
                dtls.DateOfFullPayment = DateOfFullPayment;
                dtls.MemId = dr["MemId"].ToString();

                dtls.RefNo = dr["RefNo"].ToString();
                dtls.Fname = dr["Fname"].ToString();
                dtls.Mname = dr["Mname"].ToString();
                dtls.Lname = dr["Lname"].ToString();
                dtls.Suffix = dr["Suffix"].ToString();

                dtls.Status = dr["Status"].ToString();

                dtls.NAID = dr["NAID"].ToString();

                // Rows are appended in the order the procedure returns them; no sorting or
                // filtering happens here.
                details.Add(dtls);
            }
            return details;
        }

    }
}
