/*
 * Works out day counts and loan amounts for loan summaries. dashdatecomputation returns working
 * days in a window that starts today, after taking out Sundays and holidays. datecomputation adds
 * the Sundays and holidays in a term to its length. GetMultipleStrings computes a loan's term
 * length, interest, fees, insurance, advance payment, holiday amount and amount released, and
 * returns each as a string. GetLoanSummary runs the sp_LoanSummary procedure for one application
 * and calls GetMultipleStrings once per row. It then copies those strings and the raw columns into
 * LoanSummaryVM objects, adding a due date of today plus the computed days.
 */
using System.Data;
using System.Data.SqlClient;
using static ObsaVel.Controllers.LoanSummaryController;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {
        /// <summary>
        /// Picks a window length from the first setting row's DisplayReset and counts the Sundays
        /// and holiday dates from today through the end of that window. Returns the three counts as
        /// strings.
        /// </summary>
        public dashdayresult dashdatecomputation()
        {
            string currdate = "0";
            string holiday = "";
            string holidaydate = "";
            int holidaycount = 0;
            int totalsunday = 0;
            int daysnumber = 0;

            var setting = GetSettingList().AsEnumerable().FirstOrDefault();

            // DisplayReset "1" gives 30 days and "3" gives 1 day; any other number, such as "2",
            // gives 365. int.Parse throws a FormatException on a non-numeric value.
            int numberofday = int.Parse(setting.DisplayReset) == 1 ? 30 : int.Parse(setting.DisplayReset) == 3 ? 1 : 365;

            var date = Convert.ToDateTime(DateTime.Now);
            // Turning today into a "yyyy-MM-dd" string and parsing it back drops the time of day.
            // The loop then steps through midnights, and each day formats to the same text as the
            // holiday Date field.
            currdate = date.ToString("yyyy-MM-dd");

            // Sundays are counted over the same dates as the holiday loop below.
            totalsunday = CountSundaysBetweenDates(DateTime.Parse(currdate), DateTime.Parse(currdate).AddDays(numberofday)); //get total sundaycount

            // The `<=` makes the loop run numberofday + 1 times, so a 30-day window checks 31
            // dates.
            for (DateTime i = DateTime.Parse(currdate); i <= DateTime.Parse(currdate).AddDays(numberofday); i = i.AddDays(1))
            {
                date = Convert.ToDateTime(i);
                var dates = date.ToString("yyyy-MM-dd");
                // A day counts once if any holiday row has that exact date string, so two rows for
                // the same date still add only 1.
                int totalCount = GetHolidayList().AsEnumerable().Where(a => a.Date == dates).ToList().Count;
                if (totalCount != 0)
                {
                    holidaycount = holidaycount + 1; //total holidays
                    holiday = holiday + holidaycount.ToString() + ", ";
                    holidaydate = holidaydate + holidaycount.ToString() + ": " + dates + "| ";
                }
            }

            // With numberofday 30, 5 Sundays and 2 holidays, this gives 23. Both ends of the span
            // count, so the one-day window can go below zero.
            daysnumber = numberofday - totalsunday - holidaycount;

            // The counts go back as strings; totaldays holds the working days left after removing
            // Sundays and holidays.
            dashdayresult dr = new dashdayresult
            {
                totaldays = daysnumber.ToString(), //Day
                sundaycount = totalsunday.ToString(), //Sunday
                ctr_holiday = holidaycount.ToString() //Holiday
            };

            return dr;
        }

        /// <summary>
        /// Extends a term of value days by the Sundays and holidays inside it. For example, value
        /// 10 with 2 Sundays and 1 holiday returns "13".
        /// </summary>
        public dayresult datecomputation(string date, int value)
        {
            int adddays = 0;
            double NotarialFee = 0;
            int HolidayDaysCount = 0;
            int DailyCollectibles = 0;
            string currdate = "0";
            string holiday = "";
            string holidaydate = "";
            int daysCount = 0;
            currdate = Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd");
            // Sundays are counted from the date argument, but the holiday loop below starts at
            // today. The two counts match only when date is today.
            int totalsunday = CountSundaysBetweenDates(DateTime.Parse(date), DateTime.Parse(currdate).AddDays(value)); //getsundays
            // Runs value + 1 times, from today through today + value.
            for (DateTime i = DateTime.Parse(currdate); i <= DateTime.Parse(currdate).AddDays(value); i = i.AddDays(1))
            {
                daysCount++;
                string dates = Convert.ToDateTime(i).ToString("yyyy-MM-dd");
                int totalCount = GetHolidayList().AsEnumerable().Where(a => a.Date == dates).ToList().Count;
                if (totalCount != 0)
                {
                    HolidayDaysCount++;
                    // daysCount is the 1-based position of the day in the loop, so a holiday two
                    // days after today is recorded as 3.
                    holiday = holiday + daysCount.ToString() + ", ";
                    holidaydate = holidaydate + daysCount.ToString() + ": " + dates + "| ";
                }
            }

            // Adds the day counts on top of value so the term ends after the same number of
            // working days. For example, 10 + 2 + 1 = 13.
            adddays = value + totalsunday + HolidayDaysCount;

            dayresult dr = new dayresult
            {
                totaldays = adddays.ToString() //Day
            };

            return dr;
        }

        /// <summary>
        /// Computes every amount shown in a loan summary from string inputs, most of which are
        /// parsed with double.Parse or int.Parse, so a malformed number throws. It first finds the
        /// term in days. DeductInterest "2" then selects a path by collection type and interest
        /// type; any other value takes a single general path. All results come back as strings in
        /// MultipleStrings.
        /// </summary>
        public MultipleStrings GetMultipleStrings(string App_ApprovalDate, string Days, string memid, string interestrate, string loanprincipal, string loanamountgreaterthan_val, string loanamountgreaterequal, string lagef_type, string loanamountgreatethan_val, string loanamountlessthan, string lav_type, string loaninsurance, string loani_type, string formulas, string apfid, string InterestType, string OldFormula, string NoAdvancePayment, string InterestApplied, string DeductInterest, string TypeOfCollection, string NotarialFeeOrigin, string LifeInsurance, string Savings, string value)
        {
            int totaldays = 0;
            int adddays = 0;
            double loanamt = 0;
            double loannotarialfee = 0;
            double calculatedinterest = 0; //New added
            double loaneqlityandide = 0;
            double loanreceivable = 0;
            double loaninsuranceamt = 0;
            double InterestVal = 0;
            double AdvancePayment = 0;
            double CompDeductInterest = 0; // new added
            string FormulaStatus = formulas;
            double totalLoanamt = 0;
            double dailycollectibles = 0;
            double notarialfeeratevalue = 0;
            double LifeInsuranceVal = 0;
            double interestratevalue = 0;
            double InterestAppliedVal = 0;
            double ratevalue = 0;
            double AmortValue = 0;
            int HolidayCount = 0;
            int HolidayDaysCount = 0;
            string currdate = "0";
            string holiday = "";
            string holidaydate = "";
            int daysCount = 0;
            double HolidayAmount = 0;

            // For "Daily" collection the term is Days; otherwise it is Days times value. For
            // example, Days "12" and value "7" give 84.
            if (TypeOfCollection == "Daily")
            {
                adddays = int.Parse(Days);
            }
            else
            {
                adddays = int.Parse(Days) * int.Parse(value);
            }


            // The approval date is only tested for emptiness. When it is empty, totaldays stays 0,
            // no holidays are counted (so HolidayAmount is 0), and currdate stays "0".
            // GetLoanSummary relies on this to leave the due date blank.
            if (App_ApprovalDate != "")
            {
                currdate = Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd");
                // The term starts today: Sundays, holidays and history rows are checked from
                // today up to adddays after it.
                int totalsunday = CountSundaysBetweenDates(DateTime.Parse(currdate), DateTime.Parse(currdate).AddDays(adddays)); //getsundays
                for (DateTime i = DateTime.Parse(currdate); i <= DateTime.Parse(currdate).AddDays(adddays); i = i.AddDays(1))
                {
                    daysCount++;
                    string dates = Convert.ToDateTime(i).ToString("yyyy-MM-dd");
                    // Counts each day in the term that has at least one loan history row for this
                    // member created on that date. Several rows on one day still add 1.
                    int arrearscount = GetLoanHistory().AsEnumerable().Where(a => a.MemId == memid && Convert.ToDateTime(a.DateCreated).ToString("yyyy-MM-dd") == dates).ToList().Count;
                    if (arrearscount != 0)
                    {
                        HolidayCount++;
                    }
                    int totalCount = GetHolidayList().AsEnumerable().Where(a => a.Date == dates).ToList().Count;
                    if (totalCount != 0)
                    {
                        HolidayDaysCount++;
                        holiday = holiday + daysCount.ToString() + ", ";
                        holidaydate = holidaydate + daysCount.ToString() + ": " + dates + "| ";
                    }
                }
                // Sundays and holidays lengthen the term, and days with history rows shorten it.
                // For example, 30 + 4 Sundays + 1 holiday − 2 history days = 33.
                totaldays = adddays + totalsunday + HolidayDaysCount - HolidayCount;
            }

            // The DeductInterest "2" path: InterestVal starts as principal × rate. For example,
            // 10000 × 0.05 = 500.
            if (DeductInterest == "2")
            {
                interestratevalue = double.Parse((interestrate));
                InterestVal = Convert.ToDouble(loanprincipal) * Convert.ToDouble(interestratevalue);
                // Only the "Loan Amount/Terms" formula adds interest to the amount spread over the
                // term. In the example that gives 10500; otherwise it stays 10000.
                if (FormulaStatus == "Loan Amount/Terms")
                {
                    totalLoanamt = Convert.ToDouble(loanprincipal) + InterestVal;
                }
                else
                {
                    totalLoanamt = Convert.ToDouble(loanprincipal);
                }

                if (TypeOfCollection == "Daily")
                {
                    if (InterestType == "Compound")
                    {
                        // Here NotarialFeeOrigin "2" sets the fee base to principal alone, and
                        // anything else makes it principal plus interest. The simple-interest and
                        // non-daily paths test for "Principal" instead.
                        if (NotarialFeeOrigin == "2")
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal);
                        }
                        else
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal) + InterestVal;
                        }

                        // Two-tier fee. If the first threshold is below the base, the first tier's
                        // amount or rate applies. Otherwise, if the second threshold is at least
                        // the base, the second tier applies. If neither test holds, the fee stays
                        // 0. Example: base 10500 above a threshold of 5000 at Percentage 0.02
                        // gives 210.
                        if (double.Parse(loanamountgreaterthan_val) < loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountgreaterequal);
                            if (lagef_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }
                        else if (double.Parse(loanamountgreatethan_val) >= loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountlessthan);
                            if (lav_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }

                        var loaninsurancevalue = double.Parse(loaninsurance);
                        if (loani_type == "Percentage")
                        {
                            // On this path a percentage loan insurance is taken from the
                            // principal, not from the fee base.
                            loaninsuranceamt = Convert.ToDouble(loanprincipal) * loaninsurancevalue;
                        }
                        else
                        {
                            loaninsuranceamt = loaninsurancevalue;
                        }

                        var LifeInsuranceValue = double.Parse(LifeInsurance);
                        // Life insurance uses the loan insurance type flag, so one flag controls
                        // whether both are percentages or fixed amounts.
                        if (loani_type == "Percentage")
                        {
                            LifeInsuranceVal = Convert.ToDouble(loanprincipal) * LifeInsuranceValue;
                        }
                        else
                        {
                            LifeInsuranceVal = LifeInsuranceValue;
                        }

                        if (OldFormula == "2")
                        {
                            if (NotarialFeeOrigin == "1")
                            {
                                var divresult = totalLoanamt / double.Parse(Days);
                                // The daily collectible is the amount spread over the term,
                                // divided by Days and rounded up. For example, 10500 / 30 = 350,
                                // and 10000 / 30 = 333.33 rounds to 334.
                                dailycollectibles = Math.Ceiling(divresult);
                            }
                            else
                            {
                                var divresult = totalLoanamt / double.Parse(Days);
                                dailycollectibles = Math.Ceiling(divresult);
                            }

                            // NoAdvancePayment 2 with OldFormula 1 takes two days' collectibles in
                            // advance, and NoAdvancePayment 1 with OldFormula 2 takes one. Any
                            // other pairing takes none. For example, 10500 / 30 rounds up to 350
                            // for one day.
                            if (double.Parse(NoAdvancePayment) == 2 && double.Parse(OldFormula) == 1)
                                AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days) * 2));
                            else if (double.Parse(NoAdvancePayment) == 1 && double.Parse(OldFormula) == 2)
                                AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days)));
                            else
                                AdvancePayment = 0;

                            // Each holiday in the term is charged one daily collectible up front.
                            // For example, 2 × 350 = 700.
                            HolidayAmount = HolidayDaysCount * dailycollectibles;
                            // The fee, both insurances, the advance and the holiday amount are
                            // added and rounded up once. The amount released is the principal
                            // minus that sum. For example, 10000 − ceil(210 + 100 + 0 + 350 + 700)
                            // = 8640.
                            notarialfeeratevalue = (Math.Ceiling(loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + HolidayAmount));
                            loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                            // The balance is the amount spread over the term minus what was
                            // collected up front. For example, |10500 − 1050| = 9450. Math.Abs
                            // keeps it non-negative even when the up-front amounts exceed the
                            // total.
                            CompDeductInterest = Math.Abs(totalLoanamt - (AdvancePayment + HolidayAmount));

                        }
                        else
                        {
                            var divresult = Math.Ceiling((double.Parse(loanprincipal) + InterestVal) / adddays * 2);
                            // Here the daily collectible divides by adddays, the full term, not by
                            // Days. When adddays is 0 the double division gives infinity, or NaN
                            // for a zero total, instead of throwing.
                            dailycollectibles = Math.Ceiling(totalLoanamt / adddays);

                            if (double.Parse(NoAdvancePayment) == 2 && double.Parse(OldFormula) == 1)
                                AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days) * 2));
                            else if (double.Parse(NoAdvancePayment) == 1 && double.Parse(OldFormula) == 2)
                                AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days)));
                            else
                                AdvancePayment = 0;

                            HolidayAmount = HolidayDaysCount * dailycollectibles;
                            notarialfeeratevalue = (Math.Ceiling(loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + HolidayAmount));
                            loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                            CompDeductInterest = Math.Abs(totalLoanamt - (AdvancePayment + HolidayAmount));
                        }
                    }
                    else
                    {
                        // Simple interest on a daily loan: InterestVal is again principal × rate,
                        // the same value set above.
                        ratevalue = (Convert.ToDouble(loanprincipal) * Convert.ToDouble(interestratevalue));
                        loannotarialfee = Convert.ToDouble(loanprincipal) + ratevalue;
                        InterestVal = Convert.ToDouble(loanprincipal) * Convert.ToDouble(interestratevalue);
                        if (NotarialFeeOrigin == "Principal")
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal);
                        }
                        else
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal) + InterestVal;
                        }

                        if (double.Parse(loanamountgreaterthan_val) < loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountgreaterequal);
                            if (lagef_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }
                        else if (double.Parse(loanamountgreatethan_val) >= loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountlessthan);
                            if (lav_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }

                        var loaninsurancevalue = double.Parse(loaninsurance);
                        if (loani_type == "Percentage")
                        {
                            // On this path the percentage insurances are taken from the fee base,
                            // which may include interest, not from the principal.
                            loaninsuranceamt = loannotarialfee * loaninsurancevalue;
                        }
                        else
                        {
                            loaninsuranceamt = loaninsurancevalue;
                        }

                        var LifeInsuranceValue = double.Parse(LifeInsurance);
                        if (loani_type == "Percentage")
                        {
                            LifeInsuranceVal = loannotarialfee * LifeInsuranceValue;
                        }
                        else
                        {
                            LifeInsuranceVal = LifeInsuranceValue;
                        }

                        // AdvancePayment and HolidayAmount are still 0 at this point, so these
                        // deductions cover only the fee and insurance; both branches below add
                        // them.
                        notarialfeeratevalue = (Math.Ceiling(loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + HolidayAmount));
                        loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));

                        if (OldFormula == "2")
                        {
                            if (NotarialFeeOrigin == "1")
                            {
                                var divresult = totalLoanamt / adddays;
                                dailycollectibles = Math.Ceiling(divresult);
                            }
                            else
                            {
                                var divresult = totalLoanamt / adddays;
                                dailycollectibles = Math.Ceiling(divresult);
                            }

                            // NoAdvancePayment 1 takes one day's collectible in advance regardless
                            // of OldFormula; any other value takes none.
                            AdvancePayment = double.Parse(NoAdvancePayment) == 1 ? Math.Ceiling(totalLoanamt / double.Parse(Days)) : 0;
                            HolidayAmount = HolidayDaysCount * dailycollectibles;
                            notarialfeeratevalue = (Math.Ceiling(loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + HolidayAmount));
                            loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                            CompDeductInterest = Math.Abs(totalLoanamt - (AdvancePayment + HolidayAmount));
                        }
                        else
                        {
                            var divresult = Math.Ceiling((double.Parse(loanprincipal) + InterestVal) / adddays * 2);
                            dailycollectibles = Math.Ceiling(totalLoanamt / adddays);

                            if (double.Parse(NoAdvancePayment) == 2 && double.Parse(OldFormula) == 1)
                                AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days) * 2));
                            else if (double.Parse(NoAdvancePayment) == 1 && double.Parse(OldFormula) == 2)
                                AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days)));
                            else
                                AdvancePayment = 0;

                            HolidayAmount = HolidayDaysCount * dailycollectibles;

                            // This sum also deducts the full interest and the Savings amount. It
                            // is not rounded as a whole, so the release amount on the next line
                            // absorbs any fraction through its own ceiling.
                            notarialfeeratevalue = (loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + InterestVal + HolidayAmount + double.Parse(Savings));
                            loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                            // The interest is deducted up front, so it is removed from the balance
                            // as well.
                            CompDeductInterest = Math.Abs(totalLoanamt - (AdvancePayment + InterestVal + HolidayAmount));
                        }
                    }
                    AmortValue = (double.Parse(loanprincipal) + InterestVal - notarialfeeratevalue);
                }
                else
                {
                    // The path for collection other than Daily. InterestVal is still principal ×
                    // rate from above, and no advance or holiday amount is added unless the
                    // OldFormula branch further down sets them.
                    if (InterestType == "Compound")
                    {
                        if (NotarialFeeOrigin == "Principal")
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal);
                        }
                        else
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal) + InterestVal;
                        }

                        if (double.Parse(loanamountgreaterthan_val) < loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountgreaterequal);
                            if (lagef_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }
                        else if (double.Parse(loanamountgreatethan_val) >= loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountlessthan);
                            if (lav_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }

                        var loaninsurancevalue = double.Parse(loaninsurance);
                        if (loani_type == "Percentage")
                        {
                            loaninsuranceamt = loannotarialfee * loaninsurancevalue;
                        }
                        else
                        {
                            loaninsuranceamt = loaninsurancevalue;
                        }

                        var LifeInsuranceValue = double.Parse(LifeInsurance);
                        if (loani_type == "Percentage")
                        {
                            LifeInsuranceVal = loannotarialfee * LifeInsuranceValue;
                        }
                        else
                        {
                            LifeInsuranceVal = LifeInsuranceValue;
                        }

                        notarialfeeratevalue = (Math.Ceiling(loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + HolidayAmount));
                        loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                    }
                    else
                    {
                        ratevalue = (Convert.ToDouble(loanprincipal) * Convert.ToDouble(interestratevalue));
                        loannotarialfee = Convert.ToDouble(loanprincipal) + ratevalue;
                        // On this path simple interest scales with the number of terms: principal
                        // × rate × Days / 2. For example, 10000 × 0.05 × 12 / 2 = 3000.
                        InterestVal = Convert.ToDouble(loanprincipal) * Convert.ToDouble(interestratevalue) * double.Parse(Days) / 2;
                        if (NotarialFeeOrigin == "Principal")
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal);
                        }
                        else
                        {
                            loannotarialfee = Convert.ToDouble(loanprincipal) + InterestVal;
                        }

                        if (double.Parse(loanamountgreaterthan_val) < loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountgreaterequal);
                            if (lagef_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }
                        else if (double.Parse(loanamountgreatethan_val) >= loannotarialfee)
                        {
                            loaneqlityandide = double.Parse(loanamountlessthan);
                            if (lav_type == "Percentage")
                            {
                                loanamt = (loannotarialfee * loaneqlityandide);
                            }
                            else
                            {
                                loanamt = loaneqlityandide;
                            }
                        }

                        var loaninsurancevalue = double.Parse(loaninsurance);
                        if (loani_type == "Percentage")
                        {
                            loaninsuranceamt = loannotarialfee * loaninsurancevalue;
                        }
                        else
                        {
                            loaninsuranceamt = loaninsurancevalue;
                        }

                        var LifeInsuranceValue = double.Parse(LifeInsurance);
                        if (loani_type == "Percentage")
                        {
                            LifeInsuranceVal = loannotarialfee * LifeInsuranceValue;
                        }
                        else
                        {
                            LifeInsuranceVal = LifeInsuranceValue;
                        }

                        notarialfeeratevalue = (Math.Ceiling(loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + HolidayAmount));
                        loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                    }

                    // OldFormula "2" only sets the daily collectible. Any other value also charges
                    // the advance, the holidays, the interest and the savings up front, which
                    // replaces the deductions worked out just above.
                    if (OldFormula == "2")
                    {
                        if (NotarialFeeOrigin == "1")
                        {
                            var divresult = totalLoanamt / double.Parse(Days);
                            dailycollectibles = Math.Ceiling(divresult);
                        }
                        else
                        {
                            var divresult = totalLoanamt / double.Parse(Days);
                            dailycollectibles = Math.Ceiling(divresult);
                        }
                    }
                    else
                    {
                        var divresult = Math.Ceiling((double.Parse(loanprincipal) + InterestVal) / adddays * 2);
                        dailycollectibles = Math.Ceiling(totalLoanamt / adddays);

                        if (double.Parse(NoAdvancePayment) == 2 && double.Parse(OldFormula) == 1)
                            AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days) * 2));
                        else if (double.Parse(NoAdvancePayment) == 1 && double.Parse(OldFormula) == 2)
                            AdvancePayment = (Math.Ceiling(totalLoanamt / double.Parse(Days)));
                        else
                            AdvancePayment = 0;

                        HolidayAmount = HolidayDaysCount * dailycollectibles;

                        notarialfeeratevalue = (loanamt + LifeInsuranceVal + loaninsuranceamt + AdvancePayment + InterestVal + HolidayAmount + double.Parse(Savings));
                        loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                        CompDeductInterest = Math.Abs(totalLoanamt - (AdvancePayment + InterestVal + HolidayAmount));
                    }

                    AmortValue = (double.Parse(loanprincipal) + InterestVal - notarialfeeratevalue);
                }
            }
            else
            {
                // The general path used when DeductInterest is not "2". It is the only path that
                // sets InterestAppliedVal, so Deduct_Interest is "0" on every other path.
                interestratevalue = double.Parse(interestrate);

                InterestAppliedVal = interestratevalue;
                InterestVal = Convert.ToDouble(loanprincipal) * Convert.ToDouble(interestratevalue);
                if (FormulaStatus == "Loan Amount/Terms")
                {
                    totalLoanamt = Convert.ToDouble(loanprincipal) + InterestVal;
                }
                else
                {
                    totalLoanamt = Convert.ToDouble(loanprincipal);
                }
                dailycollectibles = Math.Ceiling((totalLoanamt) / Convert.ToDouble(adddays));

                // The returned loan amount is always principal plus interest on this path. The
                // tiers and insurances use notarialfeebase, which can be the principal alone.
                loannotarialfee = Convert.ToDouble(loanprincipal) + InterestVal;
                double notarialfeebase = 0;
                if (NotarialFeeOrigin == "2")
                {
                    notarialfeebase = Convert.ToDouble(loanprincipal);
                }
                else
                {
                    notarialfeebase = Convert.ToDouble(loanprincipal) + InterestVal;
                }

                if (double.Parse(loanamountgreaterthan_val) < notarialfeebase)
                {
                    loaneqlityandide = double.Parse(loanamountgreaterequal);
                    if (lagef_type == "Percentage")
                    {
                        loanamt = (notarialfeebase * loaneqlityandide);
                    }
                    else
                    {
                        loanamt = loaneqlityandide;
                    }
                }
                else if (double.Parse(loanamountgreatethan_val) >= notarialfeebase)
                {
                    loaneqlityandide = double.Parse(loanamountlessthan);
                    if (lav_type == "Percentage")
                    {
                        loanamt = (notarialfeebase * loaneqlityandide);
                    }
                    else
                    {
                        loanamt = loaneqlityandide;
                    }
                }
                var loaninsurancevalue = double.Parse(loaninsurance);
                if (loani_type == "Percentage")
                {
                    loaninsuranceamt = notarialfeebase * loaninsurancevalue;
                }
                else
                {
                    loaninsuranceamt = loaninsurancevalue;
                }

                var LifeInsuranceValue = double.Parse(LifeInsurance);
                if (loani_type == "Percentage")
                {
                    LifeInsuranceVal = notarialfeebase * LifeInsuranceValue;
                }
                else
                {
                    LifeInsuranceVal = LifeInsuranceValue;
                }

                // Here the advance is based on the principal alone, not on the total with
                // interest. For example, 10000 / 30 rounds up to 334 for one day.
                if (double.Parse(NoAdvancePayment) == 2 && double.Parse(OldFormula) == 1)
                    AdvancePayment = (Math.Ceiling(Convert.ToDouble(loanprincipal) / double.Parse(Days) * 2));
                else if (double.Parse(NoAdvancePayment) == 1 && double.Parse(OldFormula) == 2)
                    AdvancePayment = (Math.Ceiling(Convert.ToDouble(loanprincipal) / double.Parse(Days)));
                else
                    AdvancePayment = 0;

                HolidayAmount = HolidayDaysCount * dailycollectibles;
                // Only the advance is rounded here; the fractional parts of the other deductions
                // carry into the release amount.
                notarialfeeratevalue = (loanamt + LifeInsuranceVal + loaninsuranceamt + Math.Ceiling(AdvancePayment) + InterestVal + HolidayAmount);
                loanreceivable = (Math.Ceiling(Convert.ToDouble(loanprincipal) - notarialfeeratevalue));
                AmortValue = Math.Ceiling(double.Parse(loanprincipal) + InterestVal - notarialfeeratevalue);
                CompDeductInterest = Math.Abs(totalLoanamt - (AdvancePayment + InterestVal + HolidayAmount));
            }

            var dayofholiday = "";
            var dateofholiday = "";
            // Both lists are built in the same step, so they are empty only together: when no
            // holiday was found, or when the day count was skipped.
            if (holidaydate.ToString() == "" || holiday.ToString() == "")
            {
                dayofholiday = "";
                dateofholiday = "";
            }
            else
            {
                // Removes the trailing ", " or "| " of each list.
                dayofholiday = holiday.ToString().Substring(0, holiday.ToString().Length - 2);
                dateofholiday = holidaydate.ToString().Substring(0, holidaydate.ToString().Length - 2);
            }

            // Doubles are converted with ToString, so whole amounts carry no decimals, for example
            // "8640". add_dueday is today's date, or "0" when the day count was skipped.
            MultipleStrings ds = new MultipleStrings
            {
                add_dueday = currdate.ToString(), //due date
                total_days = totaldays.ToString(), //Days
                total_loan_amount = loannotarialfee.ToString(), //Loan Amount
                total = InterestVal.ToString(), //Interest Amount
                total_notarial = loanamt.ToString(), //Notarial Fee
                total_loaninsurance = loaninsuranceamt.ToString(), //Loan Insurane/Fee
                loanreceivable = loanreceivable.ToString(), //Loan Receivable
                daily_collectibles = dailycollectibles.ToString(),
                LifeInsurance = LifeInsuranceVal.ToString(), //Life Insurance
                LoanBalance = CompDeductInterest.ToString(), //Loan Balance
                AdvancePayment = AdvancePayment.ToString(), //Advance Payment
                HolidayAmount = HolidayAmount.ToString(), //Holiday Amount
                HolidayDaysCount = HolidayDaysCount.ToString(), //Holidays Count
                DayOfHoliday = dayofholiday, //Day Of Holidays Count
                DateOfHoliday = dateofholiday, //Date Of Holidays Count
                Deduct_Interest = InterestAppliedVal.ToString()
            };

            return ds;
        }

        //Loan Summary Controller
        public List<LoanSummaryVM> GetLoanSummary(string NAID) //From LoanSummary Index
        {
            // Builds one view model per row returned for the application. Each row goes through
            // GetMultipleStrings, so the amounts are worked out again from the row's settings on
            // every call, not read back from stored totals.
            List<LoanSummaryVM> od = new List<LoanSummaryVM>();

            IDataParameter[] _arrPara = new IDataParameter[1];
            _arrPara[0] = new SqlParameter("@ApplicationID", NAID);
            // Only the first result table of the procedure is read.
            DataTable dt = db.SelectDb_SP("sp_LoanSummary", _arrPara).Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                string CI_ApprovalDate = dr["CI_ApprovalDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["CI_ApprovalDate"].ToString()).ToString("yyyy-MM-dd");
                string DeclineDate = dr["DeclineDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["DeclineDate"].ToString()).ToString("yyyy-MM-dd");
                string App_ApprovalDate_1 = dr["App_ApprovalDate_1"].ToString() == "" ? "" : Convert.ToDateTime(dr["App_ApprovalDate_1"].ToString()).ToString("yyyy-MM-dd");
                string App_ApprovalDate_2 = dr["App_ApprovalDate_2"].ToString() == "" ? "" : Convert.ToDateTime(dr["App_ApprovalDate_2"].ToString()).ToString("yyyy-MM-dd");
                string App_NotedDate = dr["App_NotedDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["App_NotedDate"].ToString()).ToString("yyyy-MM-dd");
                string DateCreated = dr["DateCreated"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateCreated"].ToString()).ToString("yyyy-MM-dd");
                string DateSubmitted = dr["DateSubmitted"].ToString() == "" ? "" : Convert.ToDateTime(dr["DateSubmitted"].ToString()).ToString("yyyy-MM-dd");
                string ReleasingDate = dr["ReleasingDate"].ToString() == "" ? "" : Convert.ToDateTime(dr["ReleasingDate"].ToString()).ToString("yyyy-MM-dd");

                var lsv = new LoanSummaryVM();
                lsv.Fname = dr["Fname"].ToString();
                lsv.Mname = dr["Mname"].ToString();
                lsv.Lname = dr["Lname"].ToString();
                lsv.Suffix = dr["Suffix"].ToString();
                lsv.Cno = dr["Cno"].ToString();
                // The name parts are joined with single spaces even when blank, so a missing
                // middle name gives a double space and a missing suffix a trailing one.
                lsv.Borrower = dr["Fname"].ToString() + " "+ dr["Mname"].ToString() + " "+ dr["Lname"].ToString() + " "+ dr["Suffix"].ToString();
                lsv.AreaName = dr["AreaName"].ToString();
                lsv.AreaID = dr["AreaID"].ToString();
                lsv.City = dr["City"].ToString();
                lsv.TotalSavingUsed = dr["UsedSavings"].ToString();

                var Date_ApprovedLoan = "";
                // The first approval date takes priority, and the second is the fallback. If both
                // are empty, GetMultipleStrings skips the day count.
                if(App_ApprovalDate_1 == "")
                {
                    Date_ApprovedLoan = App_ApprovalDate_2;
                }
                else
                {
                    Date_ApprovedLoan = App_ApprovalDate_1;
                }

                // The approved amount is used as the principal when present; otherwise the
                // requested loan amount is used.
                var ApproveLoanAmount = dr["ApprovedLoanAmount"].ToString() == "" ? dr["LoanAmount"].ToString() : dr["ApprovedLoanAmount"].ToString();
                // Arguments are matched by position. The GreaterEqual value and amount fill the
                // first threshold and tier, the Lessthan value and amount fill the second, and
                // Value is the multiplier for collection other than Daily.
                var loanInfo = GetMultipleStrings(Date_ApprovedLoan, dr["Days"].ToString(), dr["MemId"].ToString(), dr["InterestRate"].ToString(), ApproveLoanAmount, dr["Loan_amount_GreaterEqual_Value"].ToString(), dr["Loan_amount_GreaterEqual"].ToString(), dr["LAGEF_Type"].ToString(), dr["Loan_amount_Lessthan_Value"].ToString(), dr["Loan_amount_Lessthan"].ToString(), dr["LALV_Type"].ToString(), dr["LoanInsurance"].ToString(), dr["LoanI_Type"].ToString(), dr["Formula"].ToString(), dr["APFID"].ToString(), dr["InterestType"].ToString(), dr["OldFormula"].ToString(), dr["NoAdvancePayment"].ToString(), dr["InterestApplied"].ToString(), dr["DeductInterest"].ToString(), dr["TypeOfCollection"].ToString(), dr["NotarialFeeOrigin"].ToString(), dr["LifeInsurance"].ToString(), dr["Savings"].ToString(), dr["Value"].ToString());

                lsv.Date = Convert.ToDateTime(DateTime.Now).ToString("yyyy-MM-dd");
                // A total_days of "0" covers the case where add_dueday is "0" and cannot be
                // parsed. Otherwise the due date is today plus the days. For example, 33 days
                // gives the date 33 days from now.
                lsv.DueDate = loanInfo.total_days == "0" ? "" : (Convert.ToDateTime(loanInfo.add_dueday).AddDays(int.Parse(loanInfo.total_days))).ToString("yyyy-MM-dd");

                lsv.NAID = dr["NAID"].ToString();
                lsv.MemId = dr["MemId"].ToString();
                lsv.Days = dr["Days"].ToString();
                // The argument is already a string, so the 0.00 format is not applied and the text
                // passes through as GetMultipleStrings produced it, for example "500" rather than
                // "500.00".
                lsv.DeductInterest = string.Format("{0:0.00}", loanInfo.Deduct_Interest);
                lsv.PrincipalLoan = dr["LoanAmount"].ToString();
                lsv.LoanAmount = string.Format("{0:0.00}", loanInfo.total_loan_amount);
                lsv.Total_InterestAmount = string.Format("{0:0.00}", loanInfo.total);
                lsv.NotarialFee = string.Format("{0:0.00}", loanInfo.total_notarial);
                lsv.InterestRate = dr["InterestRate"].ToString();
                lsv.Savings = dr["Savings"].ToString();
                lsv.LoanBalance = string.Format("{0:0.00}", loanInfo.LoanBalance);
                lsv.TotalSavingsAmount = dr["TotalSavingsAmount"].ToString();
                lsv.LoanInsurance = string.Format("{0:0.00}", loanInfo.total_loaninsurance);
                lsv.LoanI_Type = dr["LoanI_Type"].ToString();
                lsv.Total_LoanReceivable = string.Format("{0:0.00}", loanInfo.loanreceivable);
                lsv.DailyCollectibles = loanInfo.daily_collectibles;
                lsv.AdvancePayment = loanInfo.AdvancePayment;
                lsv.LifeInsurance = loanInfo.LifeInsurance;
                lsv.HolidayAmount = string.Format("{0:0.00}", loanInfo.HolidayAmount);
                lsv.HolidayDaysCount = loanInfo.HolidayDaysCount;
                lsv.DayOfHoliday = loanInfo.DayOfHoliday;
                lsv.DateOfHoliday = loanInfo.DateOfHoliday;

                lsv.CI_ApprovedBy = dr["CI_ApprovedBy"].ToString();
                lsv.CI_ApprovedBy_UserId = dr["CI_ApprovedBy_UserId"].ToString();
                lsv.CI_ApprovalDate = dr["CI_ApprovalDate"].ToString();

                lsv.DeclinedBy = dr["DeclinedBy"].ToString();
                lsv.DeclinedBy_UserId = dr["DeclinedBy_UserId"].ToString();
                lsv.DeclineDate = dr["DeclineDate"].ToString();

                lsv.App_ApprovedBy_1 = dr["App_ApprovedBy_1"].ToString();
                lsv.App_ApprovedBy_1_UserId = dr["App_ApprovedBy_1_UserId"].ToString();
                lsv.App_ApprovalDate_1 = dr["App_ApprovalDate_1"].ToString();

                lsv.App_ApprovedBy_2 = dr["App_ApprovedBy_2"].ToString();
                lsv.App_ApprovedBy_2_UserId = dr["App_ApprovedBy_2_UserId"].ToString();
                lsv.App_ApprovalDate_2 = dr["App_ApprovalDate_2"].ToString();

                lsv.App_Notedby = dr["App_Notedby"].ToString();
                lsv.App_Notedby_UserId = dr["App_Notedby_UserId"].ToString();
                lsv.App_NotedDate = dr["App_NotedDate"].ToString();

                lsv.CreatedBy = dr["CreatedBy"].ToString();
                lsv.CreatedBy_UserId = dr["CreatedBy_UserId"].ToString();
                lsv.DateCreated = dr["DateCreated"].ToString();

                lsv.SubmittedBy = dr["SubmittedBy"].ToString();
                lsv.SubmittedBy_UserId = dr["SubmittedBy_UserId"].ToString();
                lsv.DateSubmitted = dr["DateSubmitted"].ToString();

                lsv.ReleasedBy = dr["ReleasedBy"].ToString();
                lsv.ReleasedBy_UserId = dr["ReleasedBy_UserId"].ToString();
                lsv.ReleasingDate = dr["ReleasingDate"].ToString();

                lsv.APFID = dr["APFID"].ToString();

                lsv.Co_Fname = dr["Co_Fname"].ToString();
                lsv.Co_Mname = dr["Co_Mname"].ToString();
                lsv.Co_Lname = dr["Co_Lname"].ToString();
                lsv.Co_Suffix = dr["Co_Suffix"].ToString();
                lsv.Co_Cno = dr["Co_Cno"].ToString();
                lsv.NoAdvancePayment = dr["NoAdvancePayment"].ToString();
                // DeductInterest is set again here, so the row's own DeductInterest code replaces
                // the interest value assigned earlier.
                lsv.DeductInterest = dr["DeductInterest"].ToString();
                lsv.TypeOfCollection = dr["TypeOfCollection"].ToString();

                lsv.ApprovedNotarialFee = dr["ApprovedNotarialFee"].ToString();
                lsv.ApprovedAdvancePayment = dr["ApprovedAdvancePayment"].ToString();
                lsv.ApproveedInterest = dr["ApproveedInterest"].ToString();
                // The releasing amount is the freshly computed release amount, not a column from
                // the row.
                lsv.ApprovedReleasingAmount = string.Format("{0:0.00}", loanInfo.loanreceivable);
                lsv.ApprovedDailyAmountDue = dr["ApprovedDailyAmountDue"].ToString();
                lsv.ApprovedTermsOfPayment = dr["ApprovedTermsOfPayment"].ToString();
                lsv.ApprovedLoanAmount = dr["ApprovedLoanAmount"].ToString();

                lsv.ModeOfReleaseReference = dr["ModeOfReleaseReference"].ToString();
                lsv.ModeOfRelease = dr["ModeOfRelease"].ToString();

                od.Add(lsv);
            }

            return od;
        }
    }
}
