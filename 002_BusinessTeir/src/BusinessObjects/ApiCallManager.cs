/*
 * Builds the data package a carrier's mobile app receives. TaskUpdate loads the carrier's tasks,
 * the consignments not yet in a task, and those consignments' items, tracking rows, pallets and
 * manifests. It then creates an "MPC" task per manifest plus consignment tasks through the
 * repositories, reloads data for the merged task list, and turns each non-"MPC" task into a Task2
 * and a Job, while manifests are grouped from every task. The private builders hold no shared
 * state: they read only the lists passed in and filter them per task by JobDocNo or RefNo.
 */
using EntityModel.JsonModels;
using EntityModel.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessTeir.BusinessObjects {
    /// <summary>
    /// All database reads and the task inserts go through the Get...Repository calls on this
    /// instance; no list loaded in TaskUpdate is kept between calls.
    /// </summary>
    public class ApiCallManager : RootManager {
        private int[] deliverystage = new int[2] { 4, 5 };
        private int[] pickupstage = new int[3] { 0, 1, 2 };

        public object TaskAssign() {
            return (object)null;
        }

        /// <summary>
        /// Step order matters: manifest tasks are created and merged into the task list before the
        /// second round of lookups, so their JobDocNo values reach ConsignmentInTask and their
        /// ManifestId values reach manifest grouping. The consignment tasks from
        /// CreateTaskForConsignments are appended only after that round, so they take no part in
        /// those lookups. The result is a fresh envelope; nothing is cached.
        /// </summary>
        public MobileAppDataRoot TaskUpdate(TaskReceiveModel tsk) {
            // The ?? gives an empty list when the repository returns null, so the Select and
            // AddRange calls below always have a list to work on.
            List<Itmtaskc> source1 = this.GetItmTaskcRepository().TasksByCarrierId(Convert.ToInt32(tsk.userInfo.carrierId)) ?? new List<Itmtaskc>();
            // The JobDocNo of every existing task is passed in, so consignments already covered by
            // a task are left out of this first set.
            List<Oxcconne> source2 = this.GetOxcconneRepository().ConsignmentNotInTaskYet(((IEnumerable<Itmtaskc>)source1).Select<Itmtaskc, int>((Func<Itmtaskc, int>)(s => s.JobDocNo)).Select<int, int>((Func<int, int>)(s => s)).ToList<int>(), tsk.userInfo.carrierId) ?? new List<Oxcconne>();
            // Items, tracking rows and pallets in this first round are keyed by consignment DocNo;
            // the second round adds rows for consignments already in tasks.
            List<Oxciteme> source3 = this.GetOxcitemeRepository().GetItems(((IEnumerable<Oxcconne>)source2).Select<Oxcconne, int>((Func<Oxcconne, int>)(s => s.DocNo)).ToList<int>());
            List<Jobtracking> source4 = this.GetJobTrackingRepository().GetJobs(((IEnumerable<Oxcconne>)source2).Select<Oxcconne, int>((Func<Oxcconne, int>)(s => s.DocNo)).Select<int, int>((Func<int, int>)(s => s)).ToList<int>());
            List<Oxccpale> source5 = this.GetOxccpaleRepository().GetPallets(((IEnumerable<Oxcconne>)source2).Select<Oxcconne, int>((Func<Oxcconne, int>)(s => s.DocNo)).Select<int, int>((Func<int, int>)(s => s)).ToList<int>());
            // Distinct means each manifest number is requested once even when many consignments
            // share it.
            List<Oxcmfste> source6 = this.GetOxcmfsteRepository().GetManifestByNo(((IEnumerable<Oxcconne>)source2).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.ManNo)).Distinct<string>().ToList<string>());
            // These inserts happen inside this read-style call, once per distinct manifest number
            // in source6.
            List<Itmtaskc> collection1 = this.CreateTaskForManifests(source6);
            source1.AddRange((IEnumerable<Itmtaskc>)collection1);
            // The returned tasks are held back and appended to source1 only after the second round
            // of lookups.
            List<Itmtaskc> collection2 = this.GetItmTaskcRepository().CreateTaskForConsignments(source2, source6);
            // The consignments of tasks already held are appended, so BuildJobForJson can find
            // both new and existing consignments in one list.
            source2.AddRange((IEnumerable<Oxcconne>)this.GetOxcconneRepository().ConsignmentInTask(((IEnumerable<Itmtaskc>)source1).Select<Itmtaskc, int>((Func<Itmtaskc, int>)(s => s.JobDocNo)).Select<int, int>((Func<int, int>)(s => s)).ToList<int>(), tsk.userInfo.carrierId));
            // "MPC" tasks are skipped because those created here carry a manifest DocNo as
            // JobDocNo, not a consignment DocNo. The same filter is used for the tracking and
            // pallet lookups next.
            source3.AddRange((IEnumerable<Oxciteme>)this.GetOxcitemeRepository().GetItems(((IEnumerable<Itmtaskc>)((IEnumerable<Itmtaskc>)source1).Where<Itmtaskc>((Func<Itmtaskc, bool>)(s => s.TaskType != "MPC"))).Select<Itmtaskc, int>((Func<Itmtaskc, int>)(s => Convert.ToInt32(s.JobDocNo))).Select<int, int>((Func<int, int>)(s => s)).ToList<int>()));
            source4.AddRange((IEnumerable<Jobtracking>)this.GetJobTrackingRepository().GetJobs(((IEnumerable<Itmtaskc>)((IEnumerable<Itmtaskc>)source1).Where<Itmtaskc>((Func<Itmtaskc, bool>)(s => s.TaskType != "MPC"))).Select<Itmtaskc, int>((Func<Itmtaskc, int>)(s => Convert.ToInt32(s.JobDocNo))).Select<int, int>((Func<int, int>)(s => s)).ToList<int>()));
            source5.AddRange((IEnumerable<Oxccpale>)this.GetOxccpaleRepository().GetPallets(((IEnumerable<Itmtaskc>)((IEnumerable<Itmtaskc>)source1).Where<Itmtaskc>((Func<Itmtaskc, bool>)(s => s.TaskType != "MPC"))).Select<Itmtaskc, int>((Func<Itmtaskc, int>)(s => Convert.ToInt32(s.JobDocNo))).Select<int, int>((Func<int, int>)(s => s)).ToList<int>()));
            // "MPC" tasks carry the manifest number as RefNo, so manifests already in source6 can
            // be fetched again; manifest building takes the first match, so a repeat does not
            // change its output.
            source6.AddRange((IEnumerable<Oxcmfste>)this.GetOxcmfsteRepository().GetManifestByNo(((IEnumerable<Itmtaskc>)source1).Select<Itmtaskc, string>((Func<Itmtaskc, string>)(s => s.RefNo)).Select<string, string>((Func<string, string>)(s => s)).ToList<string>()));
            source1.AddRange((IEnumerable<Itmtaskc>)collection2);
            TaskEnvelope taskEnvelope = new TaskEnvelope();
            // Each non-"MPC" task yields one Task2 and one Job at matching positions in the two
            // lists. BuildJobForJson needs the task's consignment, matched by DocNo, to be present
            // in source2.
            foreach (Itmtaskc ts in ((IEnumerable<Itmtaskc>)source1).Where<Itmtaskc>((Func<Itmtaskc, bool>)(s => s.TaskType != "MPC")).ToList<Itmtaskc>()) {
                Task2 task2 = this.BuildTaskForJson(ts);
                taskEnvelope.task.Add(task2);
                Job job = this.BuildJobForJson(source2, source3, source4, source5, ts);
                taskEnvelope.job.Add(job);
            }
            // Unlike the loop above, manifest grouping sees every task, "MPC" ones included.
            List<Manifest> manifestList = this.BuildManifestForJson(source1, source6);
            taskEnvelope.man.AddRange((IEnumerable<Manifest>)manifestList);

            return new MobileAppDataRoot(taskEnvelope);
        }

        /// <summary>
        /// Groups tasks by ManifestId and makes one Manifest per distinct non-null id, in the order
        /// the ids first appear in tasksList. Per-group values come from the first matching task,
        /// so list order decides them; from and to come from the manifest row whose DocNo equals
        /// the id, and stay null when no such row was loaded.
        /// </summary>
        private List<Manifest> BuildManifestForJson(List<Itmtaskc> tasksList, List<Oxcmfste> manifestList) {
            List<Manifest> manifestList1 = new List<Manifest>();
            // Tasks with no ManifestId are on no manifest, so they form no group.
            List<int?> list = ((IEnumerable<Itmtaskc>)tasksList).Select<Itmtaskc, int?>((Func<Itmtaskc, int?>)(x => x.ManifestId)).Where<int?>((Func<int?, bool>)(x => x.HasValue)).Distinct<int?>().ToList<int?>();
            if (list == null || list.Count == 0)
                return manifestList1;
            foreach (int? man in list) {
                Manifest manifest = new Manifest();
                manifest.date = (object)0;
                // The predicate, repeated in the lambdas below, matches only tasks whose
                // ManifestId has a value equal to the group id; a null ManifestId read as 0 never
                // passes because HasValue is returned.
                manifest.taskIdList = ((IEnumerable<Itmtaskc>)tasksList).Where<Itmtaskc>((Func<Itmtaskc, bool>)(x =>
                {
                    int? manifestId = x.ManifestId;
                    int manValue = man.Value;

                    if (manifestId.GetValueOrDefault() == manValue) {
                        return manifestId.HasValue;
                    }

                    return false;
                })).Select<Itmtaskc, int>((Func<Itmtaskc, int>)(x => x.DocNo)).ToList<int>();
                // refNo and stage below are taken from the first task of the group in list order,
                // whatever its type.
                manifest.refNo = ((IEnumerable<Itmtaskc>)tasksList).Where<Itmtaskc>((Func<Itmtaskc, bool>)(x =>
                {
                    int? manifestId = x.ManifestId;
                    int manValue = man.Value;

                    if (manifestId.GetValueOrDefault() == manValue) {
                        return manifestId.HasValue;
                    }

                    return false;
                })).Select<Itmtaskc, string>((Func<Itmtaskc, string>)(x => x.RefNo)).FirstOrDefault<string>();
                manifest.stage = ((IEnumerable<Itmtaskc>)tasksList).Where<Itmtaskc>((Func<Itmtaskc, bool>)(x =>
                {
                    int? manifestId = x.ManifestId;
                    int manValue = man.Value;

                    if (manifestId.GetValueOrDefault() == manValue) {
                        return manifestId.HasValue;
                    }

                    return false;
                })).Select<Itmtaskc, int?>((Func<Itmtaskc, int?>)(x => x.StageNum)).FirstOrDefault<int?>();
                // Only the first manifest row with this DocNo is used, so repeated rows from
                // TaskUpdate have no effect.
                manifest.from = ((IEnumerable<Oxcmfste>)manifestList).Where<Oxcmfste>((Func<Oxcmfste, bool>)(x =>
                {
                    if (x.DocNo == man.Value)

                        return true;
                    return false;
                })).Select<Oxcmfste, string>((Func<Oxcmfste, string>)(x => x.FromLoc)).FirstOrDefault<string>();
                manifest.to = ((IEnumerable<Oxcmfste>)manifestList).Where<Oxcmfste>((Func<Oxcmfste, bool>)(x =>
                {
                    if (x.DocNo == man.Value)

                        return true;
                    return false;
                })).Select<Oxcmfste, string>((Func<Oxcmfste, string>)(x => x.ToLoc)).FirstOrDefault<string>();
                manifest.docNo = ((IEnumerable<Itmtaskc>)tasksList).Where<Itmtaskc>((Func<Itmtaskc, bool>)(x =>
                {
                    int? manifestId = x.ManifestId;
                    int manValue = man.Value;

                    if (manifestId.GetValueOrDefault() == manValue) {
                        return manifestId.HasValue;
                    }

                    return false;
                })).Select<Itmtaskc, int?>((Func<Itmtaskc, int?>)(x => x.ManifestId)).FirstOrDefault<int?>();
                // type is the TaskType of the first task in the group still marked Complete "N",
                // and null once all are complete. Example: tasks with ManifestId 7 of type "MPC"
                // (Complete "Y") and "DEL" (Complete "N") give type "DEL".
                manifest.type = ((IEnumerable<Itmtaskc>)tasksList).Where<Itmtaskc>((Func<Itmtaskc, bool>)(x =>
                {
                    int? manifestId = x.ManifestId;
                    int manValue = man.Value;

                    if (manifestId.GetValueOrDefault() == manValue && manifestId.HasValue) {
                        return x.Complete == "N";
                    }

                    return false;
                })).Select<Itmtaskc, string>((Func<Itmtaskc, string>)(x => x.TaskType)).FirstOrDefault<string>();
                manifest.fileList = (List<object>)null;
                manifestList1.Add(manifest);
            }
            return manifestList1;
        }

        /// <summary>
        /// Builds the Job for one task from the preloaded lists. Service and job-type rows are
        /// matched by consignment DocNo equal to ts.JobDocNo, while most consignment fields are
        /// matched by RefNo equal to ts.RefNo, each taking the first hit. It makes three repository
        /// lookups plus one product lookup per item through BuildItemTrackingJson.
        /// </summary>
        private Job BuildJobForJson(
          List<Oxcconne> consignmentsListNotInTaskYet,
          List<Oxciteme> itms,
          List<Jobtracking> jobtrackingList,
          List<Oxccpale> palltes,
          Itmtaskc ts) {
            JsonConvert.SerializeObject((object)consignmentsListNotInTaskYet);
            // First throws InvalidOperationException when no consignment has DocNo equal to the
            // task's JobDocNo, so a task without its consignment in the list stops the whole
            // TaskUpdate.
            Oxcsertr oxcsertr = this.GetOxcSertrRepository().Get(((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.DocNo == ts.JobDocNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.Service)).First<string>());

            // FirstOrDefault here passes null to Get when the consignment is missing; jobType is
            // set only when Get returns a row.
            Oxcjobtr jobRate = this.GetOxcjobtRepository().Get(((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.DocNo == ts.JobDocNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.JobType)).FirstOrDefault<string>());

            Job job = new Job();
            // FirstOrDefault gives null when no pallet row exists for the consignment, and the
            // job then has no pallet data.
            Oxccpale oxccpale = ((IEnumerable<Oxccpale>)palltes).Where<Oxccpale>((Func<Oxccpale, bool>)(s => s.ConDocNo == ts.JobDocNo)).FirstOrDefault<Oxccpale>();
            job.refNo = ts.RefNo;
            if (oxcsertr != null) {
                job.serviceType = new ServiceType();
                job.serviceType.code = oxcsertr.ServiceType;
                job.serviceType.desc = oxcsertr.Description;
            }
            if (jobRate != null) {
                JobType jobType = new JobType() {
                    code = jobRate.JobType,
                    desc = jobRate.Description
                };
                job.jobType = jobType;
            }
            job.dg = false;
            job.notes = new List<Note>();
            job.eventList = (List<object>)null;
            job.pickupRequired = false;
            // Fields from here on are matched by RefNo, so with several consignments sharing a
            // RefNo only the first in list order is used.
            job.description = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.DocDesc)).FirstOrDefault<string>();
            job.customerCode = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.CustCode)).FirstOrDefault<string>();
            job.reqServices = (List<ReqService>)null;
            job.manNo = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.ManNo)).FirstOrDefault<string>();
            job.returnToDepot = false;
            job.deliveryRequired = false;
            job.fileList = (List<object>)null;
            job.trackingItems = new List<TrackingItem>();
            job.isFutile = false;
            job.docNo = new int?(ts.JobDocNo);
            job.customerName = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.RecName)).FirstOrDefault<string>();
            // A null ContainerId, or no matching consignment, gives an empty string because
            // ToString on an empty int? returns ""; ContainerId 42 gives "42".
            job.containerNumber = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, int?>((Func<Oxcconne, int?>)(x => x.ContainerId)).FirstOrDefault<int?>().ToString();
            job.stage = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, int?>((Func<Oxcconne, int?>)(x => x.StageNum)).FirstOrDefault<int?>();
            Sender sender = new Sender() {
                address = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.SAddress1)).FirstOrDefault<string>(),
                postcode = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.SendPostCode)).FirstOrDefault<string>(),
                suburb = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.SendState)).FirstOrDefault<string>(),
                state = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.SendState)).FirstOrDefault<string>()
            };
            job.sender = sender;
            Receiver receiver = new Receiver() {
                address = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.RAddress1)).FirstOrDefault<string>(),
                postcode = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.RecPostCode)).FirstOrDefault<string>(),
                suburb = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.RecState)).FirstOrDefault<string>(),
                state = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                    if (x.RefNo == ts.RefNo)

                        return true;
                    return false;
                })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.RecState)).FirstOrDefault<string>()
            };
            job.receiver = receiver;
            // Each pallet column is copied to its PalletData member; palletData stays null when no
            // pallet row was found.
            PalletData palletData = oxccpale == null ? null : new PalletData() {
                otherDate = oxccpale.OtherDate,
                prirolorExchanged = oxccpale.PrirolorExch,
                otherReturned = oxccpale.OtherRet,
                prirolorOut = oxccpale.PrirolorOut,
                chepDehired = oxccpale.ChepDehired,
                prirolorReturned = oxccpale.PrirolorRet,
                chepExchanged = oxccpale.ChepExch,
                chepReturned = oxccpale.ChepRet,
                otherOut = oxccpale.OtherOut,
                otherDehired = oxccpale.OtherDehired,
                prirolorDate = oxccpale.PrirolorDate,
                chepOut = oxccpale.ChepOut,
                prirolorDehired = oxccpale.PrirolorDehired,
                otherExchanged = oxccpale.OtherExch,
                chepDate = oxccpale.ChepDate
            };
            job.palletData = palletData;
            // jobtrackingList holds tracking rows for every job, so the driver notes are taken
            // from this job's rows only.
            List<Jobtracking> jobtrackingList1 = ((IEnumerable<Jobtracking>)jobtrackingList).Where<Jobtracking>((Func<Jobtracking, bool>)(s => s.Eventtype == "DriverNotes" && s.Jobid == ts.JobDocNo)).ToList<Jobtracking>();
            // notes was set to an empty list earlier, so a job without driver notes sends an empty
            // list. A tracking row whose Jobid is null never matches.
            if (jobtrackingList1.Count > 0) {
                foreach (Jobtracking jobtracking in jobtrackingList1) {
                    Note note = new Note() {
                        time = Convert.ToInt64(jobtracking.Eventtime),
                        user = jobtracking.User,
                        content = jobtracking.Content
                    };
                    job.notes.Add(note);
                }
            }
            // The full tracking list is passed on; barcodes are picked per item inside
            // BuildItemTrackingJson.
            List<TrackingItem> trackingItemList = this.BuildItemTrackingJson(consignmentsListNotInTaskYet, itms, jobtrackingList, ts);
            job.trackingItems.AddRange((IEnumerable<TrackingItem>)trackingItemList);
            // Services on offer are looked up by the consignment's customer code and service;
            // availServices is assigned only when the repository returns a list.
            List<Oxcuserr> services = this.GetOxcUserrRepository().GetServices(((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.CustCode)).FirstOrDefault<string>(), ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                {
                if (x.RefNo == ts.RefNo)

                    return true;
                return false;
            })).Select<Oxcconne, string>((Func<Oxcconne, string>)(x => x.Service)).FirstOrDefault<string>());
            if (services != null) {
                job.availServices = new List<AvailService>();
                foreach (Oxcuserr oxcuserr in services) {
                    AvailService availService = new AvailService() {
                        code = oxcuserr.ServiceType,
                        rate = oxcuserr.Amount,
                        serviceId = oxcuserr.DocNo,
                        desc = oxcuserr.Description
                    };
                    job.availServices.Add(availService);
                }
            }
            // Looked up by the task's consignment, JobDocNo.
            List<Itgreqservice> byConsignmentId = this.GetItgReqServicesRepository().GetByConsignmentId(new int?(ts.JobDocNo));
            // reqServices keeps the null set earlier when no request rows exist for the
            // consignment.
            if (byConsignmentId.Count > 0) {
                job.reqServices = new List<ReqService>();
                foreach (Itgreqservice requests in byConsignmentId) {
                    ReqService reqService = new ReqService() {
                        instanceId = 1
                    };
                    // Each requested service takes its code, rate and description from the
                    // available service whose DocNo equals UdrId; a null UdrId matches none and
                    // leaves them null.
                    reqService.code = ((IEnumerable<Oxcuserr>)services).Where<Oxcuserr>((Func<Oxcuserr, bool>)(s =>
                        {
                        int? nullable = requests.UdrId;

                        if (s.DocNo == nullable.GetValueOrDefault())

                            return nullable.HasValue;
                        return false;
                    })).Select<Oxcuserr, string>((Func<Oxcuserr, string>)(s => s.Code)).FirstOrDefault<string>();
                    reqService.flag = "driver";
                    reqService.rate = ((IEnumerable<Oxcuserr>)services).Where<Oxcuserr>((Func<Oxcuserr, bool>)(s =>
                        {
                        int? nullable = requests.UdrId;

                        if (s.DocNo == nullable.GetValueOrDefault())

                            return nullable.HasValue;
                        return false;
                    })).Select<Oxcuserr, Decimal?>((Func<Oxcuserr, Decimal?>)(s => s.Amount)).FirstOrDefault<Decimal?>();
                    reqService.completeComment = requests.CompleteUserComment;
                    reqService.comment = requests.AddUserComment;
                    reqService.serviceId = requests.UdrId;
                    reqService.complete = 0;
                    reqService.desc = ((IEnumerable<Oxcuserr>)services).Where<Oxcuserr>((Func<Oxcuserr, bool>)(s =>
                        {
                        int? nullable = requests.UdrId;

                        if (s.DocNo == nullable.GetValueOrDefault())

                            return nullable.HasValue;
                        return false;
                    })).Select<Oxcuserr, string>((Func<Oxcuserr, string>)(s => s.Code)).FirstOrDefault<string>();
                    job.reqServices.Add(reqService);
                }
            }
            return job;
        }

        /// <summary>
        /// Makes one TrackingItem for each item whose DocNo equals the task's JobDocNo, in list
        /// order, joining each with its product record and the consignment's pallet total. An item
        /// with a null DocNo never matches.
        /// </summary>
        private List<TrackingItem> BuildItemTrackingJson(
          List<Oxcconne> consignmentsListNotInTaskYet,
          List<Oxciteme> itms,
          List<Jobtracking> jobtrackingList,
          Itmtaskc ts) {
            List<TrackingItem> trackingItemList = new List<TrackingItem>();
            foreach (Oxciteme item in ((IEnumerable<Oxciteme>)((IEnumerable<Oxciteme>)itms).Where<Oxciteme>((Func<Oxciteme, bool>)(s =>
                {
                int? docNo = s.DocNo;
                int jobDocNo = ts.JobDocNo;

                if (docNo.GetValueOrDefault() == jobDocNo)

                    return docNo.HasValue;
                return false;
            }))).ToList<Oxciteme>()) {
                // One repository lookup per item; the DG code, class, product code, id and
                // descriptions come from the returned record.
                Igtliteme productDg = this.GetIgtlitemeRepository().GetProductDG(item.ItemCode);
                // barcodeList gets the Content of every tracking row whose Jobid equals the item's
                // DocNo, whatever its Eventtype, so all items of one job get the same list.
                // palletQty is the consignment total, repeated on each item.
                TrackingItem trackingItem1 = new TrackingItem() {
                    dgCode = productDg.UnNo,
                    dgClass = productDg.Class,
                    palletQty = ((IEnumerable<Oxcconne>)consignmentsListNotInTaskYet).Where<Oxcconne>((Func<Oxcconne, bool>)(x =>
                        {
                        if (x.RefNo == ts.RefNo)

                            return true;
                        return false;
                    })).Select<Oxcconne, int?>((Func<Oxcconne, int?>)(x => x.TotalPallets)).FirstOrDefault<int?>(),
                    itemCode = productDg.ProductCode,
                    barcodeList = ((IEnumerable<Jobtracking>)((IEnumerable<Jobtracking>)jobtrackingList).Where<Jobtracking>((Func<Jobtracking, bool>)(s =>
                        {
                        int? jobid = s.Jobid;
                        int? docNo = item.DocNo;
                        if (jobid.GetValueOrDefault() == docNo.GetValueOrDefault())

                            return jobid.HasValue == docNo.HasValue;
                        return false;
                    }))).Select<Jobtracking, string>((Func<Jobtracking, string>)(s => s.Content)).Select<string, string>((Func<string, string>)(s => s)).ToList<string>(),
                    weight = item.TotalWeight,
                    prodId = productDg.Id,
                    productDgInfo = productDg.Description,
                    scanCode = item.ScanCode,
                    volume = item.ItemVol
                };
                // The int? TrackQty is widened to decimal?: 3 becomes 3m and null stays null.
                // PackQty below is converted the same way.
                int? nullable1 = item.TrackQty;
                int? nullable2;
                Decimal? nullable3;
                if (!nullable1.HasValue) {
                    nullable2 = new int?();
                    nullable3 = nullable2.HasValue ? new Decimal?((Decimal)nullable2.GetValueOrDefault()) : new Decimal?();
                }
                else
                    nullable3 = new Decimal?((Decimal)nullable1.GetValueOrDefault());
                trackingItem1.trackQty = nullable3;
                trackingItem1.qty = item.ItemQty;
                nullable1 = item.PackQty;
                Decimal? nullable4;
                if (!nullable1.HasValue) {
                    nullable2 = new int?();
                    nullable4 = nullable2.HasValue ? new Decimal?((Decimal)nullable2.GetValueOrDefault()) : new Decimal?();
                }
                else
                    nullable4 = new Decimal?((Decimal)nullable1.GetValueOrDefault());
                trackingItem1.packQty = nullable4;
                trackingItem1.serialized = "";
                trackingItem1.description = productDg.Description;
                trackingItem1.productDescription = productDg.Description;
                TrackingItem trackingItem2 = trackingItem1;
                trackingItemList.Add(trackingItem2);
            }
            return trackingItemList;
        }

        /// <summary>
        /// Maps one task to the app's task shape. Convert.ToDecimal turns a null Latitude or
        /// Longitude into 0, so missing coordinates are sent as [0, 0].
        /// </summary>
        private Task2 BuildTaskForJson(Itmtaskc ts) {
            Task2 task2 = new Task2();
            task2.loc = new Decimal[2] { Convert.ToDecimal((object)ts.Latitude), Convert.ToDecimal((object)ts.Longitude) };
            // The plan, start and finish times are sent as the constant 0, and suburb and manRefNo
            // as empty strings.
            task2.taskPlanTime = (object)0;
            task2.dg = false;
            task2.jobRefNo = ts.RefNo;
            task2.type = ts.TaskType;
            task2.@ref = ts.RefNo;
            task2.id = ts.DocNo;
            task2.state = ts.State;
            task2.containerId = ts.ContainerId;
            task2.manDocNo = ts.ManifestId;
            task2.routeSequence = ts.Seq;
            task2.wip = "photo";
            task2.estimatedStart = (object)0;
            task2.jobDocNo = new int?(ts.JobDocNo);
            task2.address = ts.TaskType;
            task2.postcode = ts.PostCode;
            task2.stage = ts.StageNum;
            task2.estimatedFinish = (object)0;
            task2.suburb = "";
            task2.manRefNo = "";
            return task2;
        }

        /// <summary>
        /// Creates and inserts one "MPC" task per distinct manifest number and returns the created
        /// tasks; a null list gives an empty result.
        /// </summary>
        private List<Itmtaskc> CreateTaskForManifests(List<Oxcmfste> manifestList) {
            List<Itmtaskc> itmtaskcList = new List<Itmtaskc>();
            if (manifestList == null)
                return itmtaskcList;
            foreach (Oxcmfste manifest in manifestList) {
                // A duplicate is looked for only among tasks returned by Create earlier in this
                // loop, not among tasks already stored. Example: manifests numbered "A", "A", "B"
                // yield two new tasks.
                if (((IEnumerable<Itmtaskc>)itmtaskcList).Where<Itmtaskc>((Func<Itmtaskc, bool>)(x =>
                {
                    if (x.RefNo == manifest.ManNo && x.TaskType == "MPC")

                        return true;
                    return false;
                })).FirstOrDefault<Itmtaskc>() == null) {
                    // JobDocNo and ManifestId both hold the manifest DocNo: BuildManifestForJson
                    // groups by ManifestId, and TaskUpdate keeps these tasks out of its
                    // consignment lookups.
                    Itmtaskc itmtaskc1 = new Itmtaskc() {
                        RefNo = manifest.ManNo,
                        StageNum = new int?(0),
                        TaskType = "MPC",
                        Seq = new int?(1),
                        Complete = "N",
                        JobDocNo = manifest.DocNo,
                        TimeAllocated = new NodaTime.LocalDateTime?(),
                        LocCode = manifest.FromLoc,
                        LocType = manifest.FromType,
                        CarrierId = manifest.Carrierid,
                        ManifestId = new int?(manifest.DocNo)
                    };
                    // The entity returned by Create, not the one built above, is kept and returned
                    // to the caller.
                    Itmtaskc itmtaskc2 = this.GetItmTaskcRepository().Create(itmtaskc1);
                    itmtaskcList.Add(itmtaskc2);
                }
            }
            return itmtaskcList;
        }
    }
}
