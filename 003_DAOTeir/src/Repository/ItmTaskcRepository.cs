/*
 * Creates, lists and advances task rows (Itmtaskc) for consignments and manifests.
 * CreateTaskForConsignments turns each consignment into a pickup or delivery task, taking its
 * location and manifest id from the matching manifest. CreateTaskAndTracking saves each task and
 * then writes a job tracking row, an activity log row and a task action row for it, and also sets
 * the consignment status. The Update*TaskStage methods run raw UPDATEs whose IN lists are filtered
 * by SafeDocNos. Every write calls SaveChanges right away, and nothing in this class wraps the
 * writes in a transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.Models;
using DAOTier.Exceptions;
using NodaTime;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class ItmTaskcRepository
    {
        private localdbContext _ctx;
        /// <summary>
        /// Consignment stage values that count as pickup; any other stage makes a delivery task.
        /// </summary>
        private int[] pickupstage = new int[] { 0, 1, 2 };

        public ItmTaskcRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Itmtaskc Get(int DocNo)
        {
            var itemTask = _ctx.Itmtaskcs.FirstOrDefault(x => x.DocNo == DocNo);
            return itemTask;
        }
        
        public Itmtaskc GetByJobDocNo(int DocNo)
        {
            // Finds only a task that is still open ("N") for this job. Returns null if there is
            // none.
            var itemTask = _ctx.Itmtaskcs.FirstOrDefault(x => x.JobDocNo == DocNo && x.Complete == "N");
            return itemTask;
        }

        public List<Itmtaskc> CreateTaskForConsignments(List<Oxcconne> consignmentsListNotInTaskYet, List<Oxcmfste> manifestList)
        {
            List<Itmtaskc> returnList = new List<Itmtaskc>();
            // A null list gives back an empty list instead of throwing.
            if (consignmentsListNotInTaskYet == null)
            {
                return returnList;
            }
            foreach (var dbConsignment in consignmentsListNotInTaskYet)
            {
                Itmtaskc t= new Itmtaskc();
                t.RefNo = dbConsignment.RefNo;
                t.StageNum = 0;
                // Example: StageNum 1 gives "PIC", with the sender contact and address and the
                // manifest's FromLoc. StageNum 3 gives "DEL", with the receiver fields and ToLoc.
                t.TaskType = pickupstage.Contains(Convert.ToInt32(dbConsignment.StageNum)) ? "PIC" : "DEL";
                t.Seq = 1;
                t.Complete = "N";
                t.JobDocNo = dbConsignment.DocNo;
                t.TimeAllocated = null;

                if (pickupstage.Contains(Convert.ToInt32(dbConsignment.StageNum)))
                {
                    t.Contact = dbConsignment.Contact;
                    t.ContactPh = dbConsignment.ContactPh;
                    t.Address = dbConsignment.SAddress1;
                    t.PostCode = dbConsignment.SendPostCode;
                    t.State = dbConsignment.SendState;
                    // The manifest is matched on ManNo. If no manifest matches, FirstOrDefault
                    // gives the default value for LocCode, LocType and ManifestId.
                    t.LocCode = manifestList.Where(x => x.ManNo == dbConsignment.ManNo).Select(x => x.FromLoc).FirstOrDefault();
                    t.LocType = manifestList.Where(x => x.ManNo == dbConsignment.ManNo).Select(x => x.FromType).FirstOrDefault();
                }
                else
                {
                    t.Contact = dbConsignment.RecvContact;
                    t.ContactPh = dbConsignment.RecvContactPh;
                    t.Address = dbConsignment.RAddress1;
                    t.PostCode = dbConsignment.RecPostCode;
                    t.State = dbConsignment.RecState;
                    t.LocCode = manifestList.Where(x => x.ManNo == dbConsignment.ManNo).Select(x => x.ToLoc).FirstOrDefault();
                    t.LocType = manifestList.Where(x => x.ManNo == dbConsignment.ManNo).Select(x => x.ToType).FirstOrDefault();
                }
                t.CarrierId = dbConsignment.Carrierid;
                t.ManifestId =
                            manifestList.Where(x => x.ManNo == dbConsignment.ManNo).Select(x => x.DocNo).FirstOrDefault();

                Itmtaskc dbtask = _ctx.Itmtaskcs.Add(t).Entity;
                // Each consignment is saved on its own, so values generated by the store are
                // filled in before the entity is added to the returned list.
                _ctx.SaveChanges();
                returnList.Add(dbtask);
            }
            return returnList;
        }

        public Itmtaskc Create(Itmtaskc task)
        {
            _ctx.Itmtaskcs.Add(task);
            _ctx.SaveChanges();
            return task;
        }

        public List<Itmtaskc> Create(List<Itmtaskc> itmtaskc)
        {
            List<Itmtaskc> returnList = new List<Itmtaskc>();
            foreach (var item in itmtaskc)
            {
                _ctx.Itmtaskcs.Add(item);
                _ctx.SaveChanges();
                returnList.Add(item);
            }
            return returnList;
        }


        public List<Itmtaskc> CreateTaskAndTracking(List<Itmtaskc> itmtaskc, string manifestNo, string comment, string eventType, string actionType, string userId, string timezone, DateTime deviceTime, string delayReason)
        {
            List<Itmtaskc> returnList = new List<Itmtaskc>();
            
            foreach (var item in itmtaskc)
            {
                // The task is saved first, so task.Entity supplies DocNo, StageNum and CarrierId
                // for the log rows built below.
                var task = _ctx.Itmtaskcs.Update(item);
                _ctx.SaveChanges();
                returnList.Add(task.Entity);

                Jobtracking trackingObj = new Jobtracking
                {
                    Jobid = item.JobDocNo,
                    Eventtype = eventType,
                    Eventdate = LocalDateTime.FromDateTime(deviceTime).Date,
                    Eventtime = deviceTime.ToString("HH:mm"),
                    Content = actionType,
                    User = userId,
                    Comment = comment,
                    Timezone = timezone
                };
                _ctx.Jobtrackings.Add(trackingObj);
                _ctx.SaveChanges();

                //insert into activity log
                Oxccactd actlogObj = new() { 
                    DocNo = item.JobDocNo,
                    DocType = task.Entity.TaskType == "MPC" ? "M" : "C",
                    ActionCode = actionType,
                    ActDate = LocalDate.FromDateTime(DateTime.Now),
                    UserId = userId,
                    RefNo = item.RefNo,
                    DelayReason = delayReason,
                    HideFromCust = "N"
                };
                _ctx.Oxccactds.Add(actlogObj);
                _ctx.SaveChanges();

                //insert into task action log
                Itmtaskt actTaskObj = new()
                {
                    TaskId = task.Entity.DocNo,
                    CarrierId = task.Entity.CarrierId,
                    EventType = task.Entity.StageNum,
                    EventTime = LocalDateTime.FromDateTime(deviceTime),
                    UserId = userId,
                    ServerTime = LocalDateTime.FromDateTime(DateTime.Now),
                    ActionCode = $"{eventType}task"
                };
                _ctx.Itmtaskts.Add(actTaskObj);
                _ctx.SaveChanges();

                // update job status
                _ctx.Database.ExecuteSqlRaw("UPDATE oxcconne SET doc_status = {0} WHERE doc_no = ( {1} )", actionType ?? string.Empty, item.JobDocNo);
                _ctx.SaveChanges();
            }
            
            return returnList;
        }


        public Itmtaskc CreateOrUpdate(Itmtaskc itmtaskc)
        {
            Itmtaskc updateEntity = null;
            // A DocNo below 1, such as 0 on a new object, is inserted; any other DocNo updates the
            // existing row.
            if (itmtaskc.DocNo < 1)
            {
                updateEntity = _ctx.Itmtaskcs.Add(itmtaskc).Entity;
            }
            else
            {
                updateEntity = _ctx.Itmtaskcs.Update(itmtaskc).Entity;
            }
            _ctx.SaveChanges();
            return updateEntity;
        }

        public void Update(Itmtaskc itmtaskc)
        {
            _ctx.Itmtaskcs.Update(itmtaskc);
            _ctx.SaveChanges();
        }

        public List<Itmtaskc> TasksByCarrierId(int carrierId)
        {
            // Open tasks for the carrier, leaving out stages 5, 30 and 60.
            int?[] statues = new int?[] { 5, 30, 60 };
            return _ctx.Itmtaskcs.Where(s => s.CarrierId == carrierId && s.Complete == "N" && !statues.Contains(s.StageNum)).ToList();
        }

        public List<Itmtaskc> TasksByJobDocNo(List<int> docsno, string taskType)
        {
            int?[] statues = new int?[] { 5, 30, 60 };
            // && binds tighter than ||, so a row matches in two ways. The first is a manifest in
            // docsno plus either an open task of taskType or stage 60. The second is any "MPC"
            // task that is not at stage 5, 30 or 60, whatever its manifest.
            return _ctx.Itmtaskcs.Where(s => (docsno.Contains((int)s.ManifestId) && (s.Complete == "N" && s.TaskType == taskType || s.StageNum == 60)) || s.TaskType == "MPC" && !statues.Contains(s.StageNum)).ToList();
        }

        public List<Itmtaskc> TasksByTaskIds(List<int> docsno)
        {
            int?[] statues = new int?[] { 5, 30, 60 };
            // Matches on the task's own DocNo, not the job number.
            return _ctx.Itmtaskcs.Where(s => docsno.Contains((int)s.DocNo) && s.Complete == "N" && !statues.Contains(s.StageNum)).ToList();
        }

        public void UpdateTaskStage(int stagenum, LocalDateTime datetime, string docNos)
        {
            if (SafeDocNos(docNos).Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE itmtaskc SET time_accepted = {0} ,stage_num={1} WHERE doc_no in ( " + SafeDocNos(docNos) + " )", datetime, stagenum);
        }
        public void UpdateReceiveTaskStage(int stagenum, string docNos)
        {
            if (SafeDocNos(docNos).Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE itmtaskc SET stage_num={0} WHERE doc_no in ( " + SafeDocNos(docNos) + " )", stagenum);
        }
        public void UpdateCompleteTaskStage(int stagenum, string docNos, LocalDateTime datetime)
        {
            if (SafeDocNos(docNos).Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE itmtaskc SET stage_num={0}, time_completed = {1} WHERE doc_no in ( " + SafeDocNos(docNos) + " )", stagenum, datetime);
        }
        public void UpdateRejectedTaskStage(int stagenum, string docNos, LocalDateTime datetime)
        {
            if (SafeDocNos(docNos).Length > 0)
                _ctx.Database.ExecuteSqlRaw("UPDATE itmtaskc SET stage_num={0}, last_action ='reject' , job_doc_no =(job_doc_no * -1)  WHERE job_doc_no in ( " + SafeDocNos(docNos) + " )", stagenum);
        }

        private static string SafeDocNos(string docNos)
        {
            if (string.IsNullOrEmpty(docNos))
                return string.Empty;
            // Splits on commas, trims each piece and keeps only the ones that parse as int. " 12,
            // x ,7" becomes "12,7"; a string with no valid ids becomes empty.
            return string.Join(",", docNos.Split(',').Select(d => d.Trim()).Where(d => int.TryParse(d, out _)));
        }
    }
}
