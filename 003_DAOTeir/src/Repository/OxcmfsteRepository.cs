/*
 * Reads and updates manifest (Oxcmfste) rows and writes the tracking rows tied to a manifest task.
 * Several lookups use raw SQL through FromSqlInterpolated. These select manifests with complete =
 * 'N', and many also require the database's current date, a depot, a route, a driver or a vehicle
 * registration. Other lookups use LINQ on DocNo, Carrierid, SubCode or ManNo.
 * CreateManifestTaskAndTracking saves the task and then adds job, activity and task tracking rows
 * and a connote status change. UpdateManifestReject clears manifest numbers on connotes and moves
 * their open tasks to stage 30.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using NodaTime;

namespace DAOTeir.Repository
{
    public class OxcmfsteRepository
    {
        private localdbContext _ctx;
        public OxcmfsteRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        public List<Oxcmfste> GetManifestByRegoNumberLoading(string route_code, string depot_code)
        {
            // FromSqlInterpolated sends the interpolated values as parameters. The query returns
            // today's incomplete manifests leaving depot_code whose route_doc_no belongs to a
            // route with route_code.
            return _ctx.Oxcmfstes.FromSqlInterpolated($@"SELECT * FROM oxcmfste WHERE complete='N' AND MAN_DATE = CURRENT_DATE AND from_depot ={depot_code} AND route_doc_no IN (SELECT oxcroute.doc_no FROM oxcroute WHERE route_code = {route_code}) ").ToList();
        }

        public List<Oxcmfste> GetManifestByDriver(string driver)
        {
            // Returns incomplete manifests dated today for the given driver.
            return _ctx.Oxcmfstes.FromSqlInterpolated($@"SELECT * FROM oxcmfste WHERE complete='N' AND MAN_DATE = CURRENT_DATE AND driver ={driver}").ToList();
        }

        public List<Oxcmfste> GetManifestByRegoNumberUnLoading(string route_code, string depot_code)
        {
            // Unlike the loading query, this has no date filter. It keeps incomplete manifests
            // bound for depot_code with loading_status 2 and unloading_status either null or 1.
            return _ctx.Oxcmfstes.FromSqlInterpolated($@"SELECT * FROM oxcmfste WHERE complete='N' AND loading_status = 2 AND (unloading_status is null OR unloading_status = 1) AND to_depot ={depot_code} AND route_doc_no IN (SELECT oxcroute.doc_no FROM oxcroute WHERE route_code = {route_code}) ").ToList();
        }

        /// <summary>
        /// Returns the manifest with that number, or null, whatever its complete or status values.
        /// </summary>
        public Oxcmfste IsManifestLoadingSubmitted(string man_no)
        {
            return _ctx.Oxcmfstes.Where(x => x.ManNo.Equals(man_no)).FirstOrDefault();
        }

        public List<Oxcmfste> CheckManValid(string route_code, string depot_code)
        {
            // Matches ManNo against the route_code argument and ToDepot against depot_code.
            return _ctx.Oxcmfstes.Where(x => x.ManNo.Equals(route_code) && x.ToDepot.Equals(depot_code)).ToList();
        }

        public List<Oxcmfste> GetCurrentActivities(string depot_code)
        {
            // Returns today's manifests where depot_code is the origin with loading_status 1 or
            // the destination with unloading_status 1.
            return _ctx.Oxcmfstes.FromSqlInterpolated($@"SELECT * FROM oxcmfste WHERE ((from_depot={depot_code}  AND loading_status =1) OR (to_depot={depot_code}  AND unloading_status = 1)) AND MAN_DATE = CURRENT_DATE ").ToList();
        }

        public Oxcmfste Get(int DocNo)
        {
            // The DocNo argument is compared with Carrierid, not DocNo. Among that carrier's
            // incomplete manifests, the one with the latest ManDate is returned.
            return _ctx.Oxcmfstes.Where(x => x.Carrierid == DocNo && x.Complete == "N").OrderByDescending(x => x.ManDate).FirstOrDefault();
        }
        public Oxcmfste Getmandata(string subcode)
        {
            return _ctx.Oxcmfstes.Where(x => x.SubCode == subcode).OrderByDescending(x => x.ManDate).FirstOrDefault();
        }
        public Oxcmfste GetById(int DocNo)
        {
            return _ctx.Oxcmfstes.Where(x => x.DocNo == DocNo).FirstOrDefault();
        }
        public void Create(Oxcmfste oxcmfste)
        {
            _ctx.Oxcmfstes.Add(oxcmfste);
            _ctx.SaveChanges();
        }

        public void Update(Oxcmfste oxcmfste)
        {
            _ctx.Oxcmfstes.Update(oxcmfste);
            _ctx.SaveChanges();
        }
        public Oxcmfste GetManifest(string regoNo)
        {
            // Finds schedules active today (start_date no later than and end_date no earlier than
            // CURRENT_DATE) for the vehicle with this rego, joined on fleet_no. It returns the
            // first incomplete manifest whose carrierid is one of those schedule doc_no values, or
            // null.
            return _ctx.Oxcmfstes.FromSqlInterpolated($@"select * from oxcmfste where complete='N' and carrierid IN (select oxvshede.doc_no from oxvshede, oxvveche where rego = {regoNo} and oxvshede.fleet_no = oxvveche.fleet_no and oxvshede.start_date <= CURRENT_DATE and oxvshede.end_date >= CURRENT_DATE)").FirstOrDefault();
        }

        public Oxcmfste GetJobs(int doc_no)
        {
            return _ctx.Oxcmfstes.Where(x => x.DocNo == doc_no).FirstOrDefault();
        }
        public Oxcmfste GetDate(int DocNo)
        {
            // Same filter as GetById plus complete 'N'; ordering by ManDate only matters if DocNo
            // repeats.
            return _ctx.Oxcmfstes.Where(x => x.DocNo == DocNo && x.Complete == "N").OrderByDescending(x => x.ManDate).FirstOrDefault();
        }

        public List<Oxcmfste> GetManifestByNo(List<string> manno)
        {
            // Contains becomes an SQL IN list; an empty list returns an empty result.
            return _ctx.Oxcmfstes.Where(x => manno.Contains(x.ManNo)).OrderByDescending(x => x.ManDate).ToList();
        }
        public List<Oxcmfste> GetManifestByDocNo(List<int> manno)
        {
            return _ctx.Oxcmfstes.Where(x => manno.Contains(x.DocNo)).OrderByDescending(x => x.ManDate).ToList();
        }
        public Itmtaskc CreateManifestTaskAndTracking(Itmtaskc itmtaskc, string manifestNo, string comment, string eventType, string actionType, string userId, string timezone, DateTime deviceTime, String delayReason)
        {
            // Saving the task first gives task the DocNo and CarrierId values that the Itmtaskt
            // row below copies. Each SaveChanges in this method commits its own step, so unless
            // the caller holds a transaction, a failure later leaves the earlier rows stored.
            var task = _ctx.Itmtaskcs.Update(itmtaskc).Entity;
            _ctx.SaveChanges();

            // Create Job Tracking
            var tracking = new Jobtracking()
            {
                Jobid = itmtaskc.JobDocNo,
                Eventtype = eventType,
                Eventdate = LocalDateTime.FromDateTime(deviceTime).Date,
                Eventtime = deviceTime.ToString(),
                Content = actionType,
                User = userId,
                Comment = comment,
                Timezone = timezone
            };
            // Eventdate and Eventtime come from the device clock, while the activity's ActDate and
            // the task tracking's ServerTime use the server clock.
            _ctx.Jobtrackings.Add(tracking);
            _ctx.SaveChanges();

            // Create Activity Tracking
            var activity = new Oxccactd()
            {
                DocNo = itmtaskc.JobDocNo,
                DocType = "M",
                ActionCode = actionType,
                ActDate = NodaTime.LocalDate.FromDateTime(DateTime.Now),
                UserId = userId,
                RefNo = manifestNo,
                DelayReason = delayReason,
                HideFromCust = "N"

            };

            _ctx.Oxccactds.Add(activity);
            _ctx.SaveChanges();

            // Creating Tracking of Manifest
            var tasktracking = new Itmtaskt()
            {
                TaskId = task.DocNo,
                CarrierId = task.CarrierId,
                EventType = task.StageNum,
                EventTime = LocalDateTime.FromDateTime(deviceTime),
                UserId = userId,
                ServerTime = LocalDateTime.FromDateTime(DateTime.Now),
                ActionCode = $"{eventType}task"
            };

            // ActionCode is eventType with "task" appended; for example, eventType "load" gives
            // "loadtask".
            _ctx.Itmtaskts.Add(tasktracking);
            _ctx.SaveChanges();

            // This stub carries only DocNo and DocStatus, so only DocStatus is marked as modified
            // and the connote's other columns keep their stored values.
            var connote = new Oxcconne()
            {
                DocNo = Convert.ToInt32(task.JobDocNo),
                DocStatus = actionType
            };

            // Attach throws if this context already tracks an Oxcconne with the same DocNo. The
            // conversion needs task.JobDocNo to fit an int.
            _ctx.Oxcconnes.Attach(connote).Property(c => c.DocStatus).IsModified = true;
            _ctx.SaveChanges();

            return task;
        }

        public void UpdateManifestReject(List<int> docs, int manifestId)
        {
            // remove issued manifest no in connote
            _ctx.Oxcconnes.Where(c => docs.Contains(c.DocNo)).ToList().ForEach(cc =>
           {
               // Detaches each listed connote from its manifest. Only connotes whose DocNo is in
               // docs are loaded and changed.
               cc.ManNo = null;
           });

            // update stagenum to reject
            _ctx.Itmtaskcs.Where(c => docs.Contains((int)c.JobDocNo) && c.Complete == "N").ToList().ForEach(cc =>
           {
               // Only incomplete tasks (complete 'N') for the listed jobs move to stage 30;
               // completed tasks keep their stage.
               cc.StageNum = 30;
           });

            // One save commits both the connote and the task changes together.
            _ctx.SaveChanges();
        }

        public void Status(Oxcmfste oxcmfste)
        {
            // Nothing happens when no manifest has that ManNo.
            var mfdata = _ctx.Oxcmfstes.Where(x => x.ManNo.Equals(oxcmfste.ManNo)).FirstOrDefault();

            if (mfdata != null)
            {
                // LoadingStatus wins when both are set. For example, LoadingStatus 2 with
                // UnloadingStatus 1 updates only the loading status.
                if (oxcmfste.LoadingStatus != null)
                {
                    mfdata.LoadingStatus = oxcmfste.LoadingStatus;
                }
                else if (oxcmfste.UnloadingStatus != null)
                {
                    mfdata.UnloadingStatus = oxcmfste.UnloadingStatus;
                }
                // Runs even when both statuses were null, saving the row with its values
                // unchanged.
                _ctx.Oxcmfstes.Update(mfdata);
                _ctx.SaveChanges();
            }
        }
    }
}
