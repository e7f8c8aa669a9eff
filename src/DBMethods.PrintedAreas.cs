/*
 * Builds one area summary for each pair of collection reference number and creation date, from the
 * printed collection records returned by Collection_PrintedResult. Each record stores its amounts
 * as text, so each group's amounts are parsed, summed and rounded up to whole numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Web;
using ObsaVel.Controllers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.IdentityModel.Tokens;

namespace ObsaVel.Manager
{
    public partial class DBMethods
    {



        public List<CollectionController.AreaDetailsVM> ShowArea1()
        {
            // Records that share a RefNo but differ in DateCreated fall into separate groups, so
            // one reference can yield several summaries; an empty source gives an empty result.
            var d = Collection_PrintedResult().GroupBy(a => new { RefNo = a.RefNo, DateCreated = a.DateCreated }).ToList();
            // The grouped records as one list; the sums below read each group's own records.
            var dtr = d.SelectMany(g => g).ToList();
            // Any never calls the predicate on an empty list, so dtr[0] is read only when a
            // record exists.
            var check = dtr.Any(dt => dt.ToString() == Convert.ToDateTime(dtr[0].DateCreated).Date.ToString());

            List<CollectionController.AreaDetailsVM> areaDetailsVMs = new List<CollectionController.AreaDetailsVM>();

            foreach (var group in d)
            {
                // Only this sum also skips null values; in every sum, any other text must parse as
                // a number under the current culture, or Double.Parse throws.
                var AdvancePayment_total = group.Where(a => a.AdvancePayment != null && a.AdvancePayment != "").Select(a => Double.Parse(a.AdvancePayment)).Sum();      
                var TotalCollectible = group.Where(a => a.ApprovedDailyAmountDue != "").Select(a => Double.Parse(a.ApprovedDailyAmountDue)).Sum();
                var SavingsCollectible = group.Where(a => a.Savings != "").Select(a => Double.Parse(a.Savings)).Sum();
                var TotalBalance = group.Where(a => a.OutstandingBalance != "").Select(a => Double.Parse(a.OutstandingBalance)).Sum();
                var AdvancePayment = group.Where(a => a.ApprovedAdvancePayment != "").Select(a => Double.Parse(a.ApprovedAdvancePayment)).Sum();
                var TotalLapses = group.Where(a => a.LapsePayment != "").Select(a => Double.Parse(a.LapsePayment)).Sum();
                var TotalCollected = group.Where(a => a.CollectedAmount != "").Select(a => Double.Parse(a.CollectedAmount)).Sum();
                var FieldExpensesPartial = group.Where(a => a.FieldExpenses != "").Select(a => Double.Parse(a.FieldExpenses)).Sum();


                // Each group yields exactly one summary, even when all its amounts are empty and
                // so sum to 0.
                CollectionController.AreaDetailsVM area_Details = new CollectionController.AreaDetailsVM();
                // Math.Ceiling rounds up, not to the nearest value: a group total of 1234.2
                // becomes 1235.
                area_Details.TotalCollectible = Math.Ceiling(Double.Parse(TotalCollectible.ToString()));
                area_Details.Total_Balance = Math.Ceiling(Double.Parse(TotalBalance.ToString()));
                area_Details.Total_savings = Math.Ceiling(Double.Parse(SavingsCollectible.ToString()));
                // Total_advance comes from the ApprovedAdvancePayment column, while the
                // AdvancePayment field set below comes from the AdvancePayment column.
                area_Details.Total_advance = Math.Ceiling(Double.Parse(AdvancePayment.ToString()));
                area_Details.Total_lapses = Math.Ceiling(TotalLapses);
                area_Details.Total_collectedAmount = Math.Ceiling(TotalCollected);
                area_Details.Collection_RefNo = group.Key.RefNo;
                area_Details.DateCreated = group.Key.DateCreated;
                // Counts this group's records.
                area_Details.TotalItems = group.Count().ToString();
                // Holds the same value as TotalCollectible above.
                area_Details.ExpectedCollection = Math.Ceiling(Double.Parse(TotalCollectible.ToString()));
                area_Details.AdvancePayment = Math.Ceiling(AdvancePayment_total);
                areaDetailsVMs.Add(area_Details);
            }

            return areaDetailsVMs;
        }

    }



}
