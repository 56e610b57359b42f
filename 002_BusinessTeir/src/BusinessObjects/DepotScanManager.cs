/*
 * Turns a batch of depot scans into job-tracking records. The model's millisecond timestamp is
 * converted to local time. Every scan's reference is then collected so the matching item rows come
 * back from one repository call. One tracking record per scan is then written, with its job number
 * and reference taken from those rows. Each scan is an indexed collection whose element 0 is the
 * reference and element 1 a numeric value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessTeir.BusinessObjects;
using DAOTeir;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using NodaTime;
using System.Numerics;
using EntityModel.PartialModel;

namespace BusinessTeir.BusinessObjects
{
    public class DepotScanManager : RootManager
    {
        public void DepotScan(DepotScanModel model)
        {
            List<string> referenceList = new List<string>();
            DateTime time;
            // model.time counts milliseconds from the Unix epoch in UTC; for example 86400000
            // gives 1970-01-02 00:00 UTC, which ToLocalTime then shifts into the server's zone.
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            dateTime = dateTime.AddMilliseconds(model.time);
            time = dateTime.ToLocalTime();

            if(model.scans!=null)
            {
                foreach(var dscan in model.scans)
                {
                    string reference = dscan[0];
                    referenceList.Add(reference);
                }

                // All references are looked up at once, so the loop below filters these rows in
                // memory instead of querying once per scan.
                List<Oxciteme> mastertab = GetOxcitemeRepository().GetScanItems(referenceList);
                foreach (var scan in model.scans)
                {
                    Jobtracking tracking = new Jobtracking();
                    // If no row has this RefNo, FirstOrDefault leaves Jobid and Jobref at their
                    // default values and the record is still created.
                    tracking.Jobid = mastertab.Where(s => s.RefNo == scan[0]).Select(s => s.DocNo).FirstOrDefault();
                    tracking.Jobref = mastertab.Where(s => s.RefNo == scan[0]).Select(s => s.RefNo).FirstOrDefault();
                    // Only the exact string "true" records ScanIn; any other value, including
                    // null, records ScanOut.
                    if (model.loadType == "true")
                    {
                        tracking.Eventtype = "ScanIn";
                    } else
                    {
                        tracking.Eventtype = "ScanOut";
                    }
                    // A value that cannot be converted throws and ends the loop, after earlier
                    // scans have already been passed to CreateJob.
                    tracking.Value1 = Convert.ToDecimal(scan[1]);
                    tracking.Starttime = LocalDateTime.FromDateTime(time);

                    tracking.Content = scan[0];

                    // Every scan in the batch gets the same time, user, timezone and coordinates
                    // from the model.
                    GetJobTrackingRepository().CreateJob(tracking, model.userInfo.userId, model.timezone, time, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
                }
            }
        }
    }
}
