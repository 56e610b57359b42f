/*
 * Records actions a mobile device reports against transport tasks (Itmtaskc) and their
 * consignments (Oxcconne): events, accept or receive, complete, reject, pallets, services, item
 * counts, delays, signatures and photos. Every public handler first turns the device's millisecond
 * Unix time into a server-local DateTime, then loads the task or tasks and the consignments linked
 * through JobDocNo. Batch handlers take a TaskModel with a list of task ids and keep what they
 * load in the shared fields deviceTime, tasksList and consignments. Single-task handlers take a
 * TasksModel and work with locals. Stage updates mostly pass document numbers joined into one
 * comma-separated string to the repositories.
 */
using EntityModel.Models;
using EntityModel.Models.PartialModel;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;
using NodaTime;
using NodaTime.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Authentication;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using static System.Net.WebRequestMethods;

namespace BusinessTeir.BusinessObjects
{
    /// <summary>
    /// Each batch handler refills the instance fields through TaskDataProcess at its start, so what
    /// they hold after a call belongs to the last call. RejectTaskProcess can run inside
    /// ItemTrackingTaskProcess and refill them there.
    /// </summary>
    public class TaskUpdateManager : RootManager
    {
        /// <summary>
        /// Local time of the device action. TaskDataProcess sets it in the batch handlers, and
        /// PallateTaskProcess and ServiceTaskProcess set it directly; the other single-task
        /// handlers declare a local of the same name that hides it.
        /// </summary>
        private DateTime deviceTime;
        /// <summary>
        /// Tasks loaded for the current batch request; their JobDocNo values link them to the
        /// consignments field.
        /// </summary>
        private List<Itmtaskc> tasksList;
        /// <summary>
        /// Consignments for the current tasks. CheckTaskRequiredAction reads this field, so
        /// TaskDataProcess must have run before it in the same request.
        /// </summary>
        private List<Oxcconne> consignments;

        #region Common
        /// <summary>
        /// For each task, writes an "Event" tracking row, ensures its job has an Oxcjtime row
        /// stamped with the driver time, and sets LastAction to "event".
        /// </summary>
        public void EventTaskProcess(TaskModel model)
        {
            TaskDataProcess(model, out deviceTime, out tasksList, out consignments);
            // Loads existing job-time rows for all the jobs in one query; matches later go through
            // MasterDocNo against the task's JobDocNo.
            var ocxjimeTaskTimes = GetOxcjtimeRepository().GetTaskTime(tasksList.Select(s => Convert.ToInt32(s.JobDocNo)).ToList());
            foreach (var ts in tasksList)
            {
                Jobtracking Jobtracking = new Jobtracking()
                {
                    Jobid = ts.JobDocNo,
                    Eventtype = "Event",
                    Content = ts.RefNo,
                    User = model.userInfo.userId,
                    Comment = "",
                    Starttime = LocalDateTime.FromDateTime(deviceTime),
                };
                GetJobTrackingRepository().CreateJob(Jobtracking, model.userInfo.userId, model.timezone, deviceTime, Decimal.Zero, Decimal.Zero);
                // New rows are added to the in-memory list at the end of this branch, so a second
                // task on the same job finds that row and does not create another one.
                if (ocxjimeTaskTimes.Where(s => s.MasterDocNo == ts.JobDocNo).FirstOrDefault() == null)
                {
                    Oxcjtime oxcjtime = new Oxcjtime()
                    {
                        RefNo = ts.RefNo,
                        DateToDriver = LocalDateTime.FromDateTime(deviceTime),
                        TimeToDriver = deviceTime.ToString("HH:mm"),
                        MasterDocNo = Convert.ToInt32(ts.JobDocNo),
                        DateToDriverTz = model.timezone
                    };
                    oxcjtime = GetOxcjtimeRepository().Create(oxcjtime);
                    ocxjimeTaskTimes.Add(oxcjtime);
                }
                ts.LastAction = "event";
                GetItmTaskcRepository().Update(ts);
            }
        }

        /// <summary>
        /// Reads the mobile setting ma.acceptTaskRequired. When it is exactly "true", the tasks are
        /// only moved to stage 35. Otherwise they are accepted straight away, the same way
        /// TaskAcceptProcess does it.
        /// </summary>
        public void ReciveTaskProcess(TaskModel model)
        {
            var acptTaskIsRequired = GetIgxxpropeRepository().GetListByModule("mobile", "ma.")
                .Where(s => s.ResourceId == "ma.acceptTaskRequired").FirstOrDefault().PropValue;
            TaskDataProcess(model, out deviceTime, out tasksList, out consignments);
            // StageNum is nullable, so a task with no stage is not matched here and is moved to
            // stage 35.
            int?[] receiveStatuesCheck = { 50, 35 };
            if (acptTaskIsRequired == "true")
            {
                // Tasks already at 50 or 35 are left out. For example, tasks 11 (stage 20) and 12
                // (stage 50) produce the id string "11".
                GetItmTaskcRepository().UpdateReceiveTaskStage(35, String.Join(",", tasksList
                    .Where(s => !receiveStatuesCheck.Contains(s.StageNum)).Select(s => s.DocNo).ToList()));
            }
            else
            {
                TaskAcceptUpdateProcess(model, deviceTime, tasksList, consignments);
            }
        }

        /// <summary>
        /// Logs a TaskComplete tracking row and an Itmtaskt event for each consignment not yet
        /// finished. It then moves pickup-status consignments to PIC and picked-up ones to DEL,
        /// stamps pickup or delivery times by task type, and sets every task to stage 60.
        /// </summary>
        public void CompleteTaskProcess(TaskModel model)
        {
            TaskDataProcess(model, out deviceTime, out tasksList, out consignments);
            // These codes mark a consignment still waiting for pickup. The codes in the next line
            // mark one already picked up.
            string[] pickupStatuesCheck = {"NEW","ACC","ALO"};
            string[] deliveryStatuesCheck = {"PIC","POP"};
            var taskTimes = GetOxcjtimeRepository().GetTaskTime(tasksList.Select(s => s.DocNo).ToList());
            
            // Consignments whose status is in neither set get no tracking row and no Itmtaskt
            // event.
            foreach (var ts in consignments.Where( s=> pickupStatuesCheck.Contains(s.DocStatus) || deliveryStatuesCheck.Contains(s.DocStatus)))
            {
                Jobtracking Jobtracking = new Jobtracking()
                {
                    Jobid = ts.DocNo,
                    Eventtype = "TaskComplete",
                    Content = ts.RefNo,
                    Comment = "",
                    Starttime = LocalDateTime.FromDateTime(deviceTime),
                };
                GetJobTrackingRepository().CreateJob(Jobtracking, model.userInfo.userId, model.timezone, deviceTime, Decimal.Zero, Decimal.Zero);

                // The event is tied to the first loaded task whose JobDocNo equals this
                // consignment's DocNo.
                Itmtaskt taskEvent = new Itmtaskt()
                {
                    TaskId = tasksList.Where(s=>s.JobDocNo == ts.DocNo).FirstOrDefault().DocNo,
                    CarrierId = ts.Carrierid,
                    EventType = ts.StageNum,
                    EventTime = LocalDateTime.FromDateTime(deviceTime),
                    UserId = model.userInfo.userId,
                    ServerTime = LocalDateTime.FromDateTime(DateTime.Now),
                    ActionCode = "CompleteTask",
                };
                _ctx.Itmtaskts.Add(taskEvent);
                // Saving inside the loop commits each event on its own before the bulk stage
                // updates below.
                _ctx.SaveChanges();
            }

            // The status sets at 80 and 81 share no code, so by its loaded status each consignment
            // is picked for at most one of the PIC and DEL updates.
            GetOxcconneRepository().UpdateCompleteConsignemtStage("PIC", String.Join(",", consignments.Where(s => pickupStatuesCheck.Contains(s.DocStatus))
                            .Select(s => s.DocNo).ToList()), deviceTime, model.userInfo.userId);
            GetOxcjtimeRepository().UpdateCompletePickupTaskTime(String.Join(",", tasksList.Where(s => s.TaskType == "PIC")
                            .Select(s => s.JobDocNo).ToList()), deviceTime);
            // All tasks in the request move to stage 60, whatever their type or their
            // consignment's status.
            GetItmTaskcRepository().UpdateCompleteTaskStage(60,
                String.Join(",", tasksList.Select(s => s.DocNo).ToList()), LocalDateTime.FromDateTime(deviceTime));
            GetOxcconneRepository().UpdateCompleteConsignemtStage("DEL", String.Join(",", consignments.Where(s => deliveryStatuesCheck.Contains(s.DocStatus))
                            .Select(s => s.DocNo).ToList()), deviceTime, model.userInfo.userId);
            GetOxcjtimeRepository().UpdateCompleteDeliveryTaskTime(String.Join(",", tasksList.Where(s => s.TaskType == "DEL")
                            .Select(s => s.JobDocNo).ToList()), deviceTime);
        }

        /// <summary>
        /// For consignments still in NEW, ACC or ALO, clears the carrier and vehicle, steps the
        /// status back, and logs an "RJT" action. It then sets the stage through
        /// UpdateRejectedTaskStage and removes the consignments from their manifest.
        /// </summary>
        public void RejectTaskProcess(TaskModel model)
        {
            TaskDataProcess(model, out deviceTime, out tasksList, out consignments);
            string[] consignmentStatuesCheck = { "ACC", "NEW", "ALO" };
            // The loop changes DocStatus in memory. ACC becomes NEW or ALO and ALO stays ALO or
            // becomes NEW, so every rejected consignment still passes the same filter at 158 and
            // 160.
            foreach (var ts in consignments.Where(s => consignmentStatuesCheck.Contains(s.DocStatus))) {
                ts.UpdateDate = LocalDate.FromDateTime(DateTime.Now);
                ts.VendCode = null;
                ts.VehType = null;
                // A carrier id of 0 stands for no carrier assigned.
                ts.Carrierid = 0;
                ts.UpdateId = model.userInfo.userId;
                ts.UpdateTime = DateTime.Now.ToString("HH:mm");
                // ACC with no ManNo becomes NEW, and ACC with a ManNo becomes ALO. ALO with no
                // ManNo becomes NEW, and NEW stays NEW.
                switch (ts.DocStatus)
                {
                    case "ACC":
                        if (ts.ManNo == null)
                        {
                            ts.DocStatus = "NEW";
                        }
                        else
                        {
                            ts.DocStatus = "ALO";
                        }
                        break;
                    case "ALO":
                        if (ts.ManNo == null)
                        {
                            ts.DocStatus = "NEW";
                        }
                        break;
                    default:
                        break;
                }
                GetOxcconneRepository().Update(ts);
                GetOxccaCtdRepository().Create(ts.DocNo, "RJT", model.userInfo.userId, ts.RefNo, "Rejected by user", "Y");
            }
            
            // The ids passed here are consignment DocNo values, not task DocNo values.
            GetItmTaskcRepository().UpdateRejectedTaskStage(30, String.Join(",", consignments.Where(s => consignmentStatuesCheck.Contains(s.DocStatus))
                            .Select(s => s.DocNo).ToList()), LocalDateTime.FromDateTime(deviceTime));
            GetOxcmfstdRepository().DeleteConsignmentFromManifest(String.Join(",", consignments.Where(s => consignmentStatuesCheck.Contains(s.DocStatus))
                            .Select(s => s.DocNo).ToList()));
        }

        #endregion
        #region Task
        /// <summary>
        /// Saves the pallet counts for the task's consignment, creating the Oxccpale record when
        /// none exists and updating it otherwise. It then sets the task's LastAction to "pallet".
        /// </summary>
        public void PallateTaskProcess(TasksModel model)
        {
            // Adding milliseconds to the Unix epoch gives UTC, which is then converted to the
            // server's zone. For example, 86,400,000 becomes 2 Jan 1970 00:00 UTC.
            deviceTime = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
            deviceTime = deviceTime.AddMilliseconds(model.time);
            deviceTime = deviceTime.ToLocalTime();
            var task = GetItmTaskcRepository().Get(model.task);
            var veriablePallate = GetOxccpaleRepository().Get(Convert.ToInt32(task.JobDocNo));
            Oxccpale oxccPale = new Oxccpale
            {
                ConDocNo = Convert.ToInt32(task.JobDocNo),
                ConDocType = "C",
                ChepOut = model.palletData.chepOut,
                ChepExch = model.palletData.chepExchanged,
                ChepDehired = model.palletData.chepDehired,
                ChepRet = model.palletData.chepReturned,
                ChepDate = LocalDate.FromDateTime(new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(model.palletData.chepDate).ToLocalTime()),
                ChepRefno = model.palletData.chepRefNo,
                LoscamOut = model.palletData.loscamOut,
                LoscamExch = model.palletData.loscamExchanged,
                LoscamDehired = model.palletData.loscamDehired,
                LoscamRet = model.palletData.loscamReturned,
                LoscamDate = LocalDate.FromDateTime(new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(model.palletData.loscamDate).ToLocalTime()),
                LoscamRefno = model.palletData.loscamRefNo,
                OtherOut = model.palletData.otherOut,
                OtherExch = model.palletData.otherExchanged,
                OtherDehired = model.palletData.otherDehired,
                OtherRet = model.palletData.otherReturned,
                OtherDate = LocalDate.FromDateTime(new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc).AddMilliseconds(model.palletData.otherDate).ToLocalTime()),
                OtherRefno = model.palletData.otherRefNo,
                OtherType = model.palletData.otherType
            };
            // The existence check uses the consignment number. Update receives the newly built
            // object, not the one just loaded.
            if (veriablePallate is null)
            {
                GetOxccpaleRepository().Create(oxccPale);
            }
            else
            {
                GetOxccpaleRepository().Update(oxccPale);
            }
            task.LastAction = "pallet";
            GetItmTaskcRepository().Update(task);
        }

        /// <summary>
        /// Records service lines the device reports for the task's consignment, then sets
        /// LastAction to "service".
        /// </summary>
        public void ServiceTaskProcess(ServiceTaskModel model)
        {
            deviceTime = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
            deviceTime = deviceTime.AddMilliseconds(model.time);
            deviceTime = deviceTime.ToLocalTime();
            var task = GetItmTaskcRepository().Get(model.task);
            var consignment = GetOxcconneRepository().Get(Convert.ToInt32(task.JobDocNo));
            // Existing required-service rows for the consignment are loaded once; completions are
            // matched against them by consignment and UdrId.
            var conRequiredSer = GetItgReqServicesRepository().GetByConsignmentId(consignment.DocNo);
            var data = GetOxcUserrRepository().GetServicesList(model.services.Select(s => Convert.ToInt32(s.serviceId)).ToList());
            foreach (var reqser in model.services)
            {
                Itgreqservice itgRqser = new Itgreqservice();
                itgRqser.ConDocNo = consignment.DocNo;
                itgRqser.UdrId = Convert.ToInt32(reqser.serviceId);
                itgRqser.AddUser = model.userInfo.userId;
                itgRqser.AddTime = LocalDateTime.FromDateTime(DateTime.Now);
                itgRqser.AddUserComment = reqser.comment;
                // A completed service that already has a row gets completion fields on that row.
                // One with no row gets a new row holding both add and completion data. One not
                // completed always gets a new add-only row, even if a row for it exists.
                if (reqser.complete > 0)
                {
                    if (conRequiredSer.Where(s => s.ConDocNo == consignment.DocNo && s.UdrId == Convert.ToInt32(reqser.serviceId)).FirstOrDefault() != null)
                    {
                        itgRqser = conRequiredSer.Where(s => s.ConDocNo == consignment.DocNo && s.UdrId == Convert.ToInt32(reqser.serviceId)).FirstOrDefault();
                        itgRqser.CompleteUser = model.userInfo.userId;
                        itgRqser.CompleteTime = LocalDateTime.FromDateTime(DateTime.Now);
                        itgRqser.CompleteUserComment = reqser.comment;
                        GetItgReqServicesRepository().Update(itgRqser);
                    }
                    else
                    {
                        itgRqser.CompleteUser = model.userInfo.userId;
                        itgRqser.CompleteTime = LocalDateTime.FromDateTime(DateTime.Now);
                        itgRqser.CompleteUserComment = reqser.comment;
                        GetItgReqServicesRepository().Create(itgRqser);
                    }
                }
                else
                {
                    GetItgReqServicesRepository().Create(itgRqser);
                }
            }
            task.LastAction = "service";
            GetItmTaskcRepository().Update(task);
        }

        /// <summary>
        /// Writes load or unload quantities per item to tracking rows (Oxcitemd). It sets
        /// LastAction, can log a barcode tracking event, and rejects the task when the reason code
        /// equals the configured delay-reject reason.
        /// </summary>
        public void ItemTrackingTaskProcess(TasksModel model)
        {
            DateTime deviceTime;
            Itmtaskc task;
            Oxcconne consignment;
            SingelTaskDataProcess(model, out deviceTime, out task, out consignment);

            var items = GetOxcitemeRepository().GetData(Convert.ToInt32(consignment.DocNo));
            var itemTrackingList = GetOxcitemdRepository().GetList(Convert.ToInt32(consignment.DocNo));
            var rejectReasonCode = GetIgxxpropeRepository().GetByResourceId("itemTrackingRejectByDelayReason");
            var consignmentStaus = GetIgxxpropeRepository().GetByResourceId("ma.itemTrackingStatusNormal");

            foreach (var item in model.items)
            {
                // Items are matched by LineId, and ids the device sends with no matching line are
                // skipped.
                var itm = items.Where(s => s.LineId == item.itemId).FirstOrDefault();
                if (itm is not null)
                {
                    Oxcitemd trackingleg = new Oxcitemd();
                    // An existing tracking row is found by DocNo and ItemCode, not by line, so two
                    // lines with the same item code share one row.
                    if (itemTrackingList.Where(s => s.DocNo == itm.DocNo && s.ItemCode == itm.ItemCode).FirstOrDefault() == null)
                    {
                        trackingleg.ItemId = itm.LineId;
                        trackingleg.ItemCode = itm.ItemCode;
                        trackingleg.DocNo = itm.DocNo;
                        trackingleg.DocType = itm.DocType;
                        trackingleg.RefNo = itm.RefNo;
                        GetOxcitemdRepository().Create(trackingleg);
                    }
                    else
                    {
                        trackingleg = itemTrackingList.Where(s => s.DocNo == itm.DocNo && s.ItemCode == itm.ItemCode).FirstOrDefault();
                    }
                    // Items with no pallet code are always recorded. Pallet items are recorded
                    // only when ItemQty is above zero.
                    if(itm.PalletCode is null)
                    {
                        // Every task type other than "PIC" is treated as an unload.
                        if( task.TaskType == "PIC")
                        {
                            LoadProcess(model, deviceTime, item, itm, trackingleg);
                        }
                        else
                        {
                            UnLoadProcess(model, deviceTime, item, itm, trackingleg);
                        }
                    }
                    else
                    {
                        if (itm.ItemQty > 0)
                        {
                            if (task.TaskType == "PIC")
                            {
                                LoadProcess(model, deviceTime, item, itm, trackingleg);
                            }
                            else
                            {
                                UnLoadProcess(model, deviceTime, item, itm, trackingleg);
                            }
                        }
                    }
                    // New rows are created first and then updated, so the load or unload fields
                    // set above are saved in both cases.
                    GetOxcitemdRepository().Update(trackingleg);
                }
            }
            task.LastAction = "itemTracking";
            GetItmTaskcRepository().Update(task);
            var Jobtracking = new Jobtracking()
            {
                Eventtype = "TaskQuantity",
            };
            // A tracking row is written only for the "balinka" action, and only when the reason
            // code equals the configured normal-status value. It is then logged as TaskBarcode
            // with the device location.
            if (model.actionType == "balinka")
            {
                Jobtracking.Eventtype = "TaskBarcode";
                if (consignmentStaus.PropValue == model.reasonCode)
                {
                    Jobtracking.Jobid = consignment.DocNo;
                    Jobtracking.Jobref = consignment.RefNo;
                    Jobtracking.Starttime = LocalDateTime.FromDateTime(deviceTime);
                    Jobtracking.Content = task.TaskType;
                    Jobtracking.Comment = task.TaskType;
                    GetJobTrackingRepository().CreateJob(Jobtracking, model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
                }
            }
            // The rejection reuses RejectTaskProcess for this one task, which refills the shared
            // fields with that task's data.
            if (model.reasonCode == rejectReasonCode.PropValue)
            {
                var newTask = new TaskModel
                {
                    reqClass = model.reqClass,
                    reqMethod = "reject",
                    deviceId = model.deviceId,
                    task = new List<int> { model.task },
                    time = model.time,
                    timezone = model.timezone,
                    userInfo = model.userInfo
                };
                RejectTaskProcess(newTask);
            }
        }

        /// <summary>
        /// Fills the unload columns. NonUnlQty is the line quantity minus the counted quantity, so
        /// 10 ordered and 7 unloaded gives 3. Reason code and text go into the same Lod comment and
        /// reason columns the load path uses.
        /// </summary>
        private static void UnLoadProcess(TasksModel model, DateTime deviceTime, Item item, Oxciteme itm, Oxcitemd trackingleg)
        {
            trackingleg.UnlDate = LocalDate.FromDateTime(deviceTime);
            trackingleg.UnlTime = deviceTime.ToString("HH:mm");
            trackingleg.UnlUser = model.userInfo.userId;
            trackingleg.UnlQty = item.quantity;
            trackingleg.NonUnlQty = Convert.ToInt32(itm.ItemQty) - item.quantity;
            trackingleg.LodComments = model.reasonCode;
            trackingleg.NonLodReasons = model.reasonText;
        }

        /// <summary>
        /// Fills the load columns. NonLodQty is the line quantity minus the loaded quantity, so 10
        /// ordered and 10 loaded gives 0.
        /// </summary>
        private static void LoadProcess(TasksModel model, DateTime deviceTime, Item item, Oxciteme itm, Oxcitemd trackingleg)
        {
            trackingleg.LodDate = LocalDate.FromDateTime(deviceTime);
            trackingleg.LodTime = deviceTime.ToString("HH:mm");
            trackingleg.LodUser = model.userInfo.userId;
            trackingleg.LodQty = item.quantity;
            trackingleg.NonLodQty = Convert.ToInt32(itm.ItemQty) - item.quantity;
            trackingleg.LodComments = model.reasonCode;
            trackingleg.NonLodReasons = model.reasonText;
        }

        /// <summary>
        /// Logs a TaskDelay only when the task, its consignment and the delay reason code all
        /// exist. It then records a consignment action and marks the consignment futile for the
        /// FUTILE code.
        /// </summary>
        public void DelayedTaskProcess(TasksModel model)
        {
            DateTime deviceTime;
            Itmtaskc task;
            Oxcconne consignment;
            SingelTaskDataProcess(model, out deviceTime, out task, out consignment);
            if (task is not null)
            {
                var Jobtracking = new Jobtracking()
                {
                    Jobid = task.JobDocNo,
                    Jobref = task.RefNo,
                    Eventtype = "TaskDelay",
                    Eventdate = LocalDateTime.FromDateTime(deviceTime).Date,
                    Eventtime = deviceTime.ToString("HH:mm"),
                    Content = model.reasonText,
                    User = model.userInfo.userId,
                    Comment = model.reasonCode,
                    Timezone = model.timezone,
                    Servertime = LocalDateTime.FromDateTime(DateTime.Now),
                    Starttime = LocalDateTime.FromDateTime(deviceTime),
                    Value1 = Convert.ToDecimal(0),
                    Value2 = Convert.ToDecimal(0),
                    Latitude = Convert.ToDecimal(model.loc.latitude),
                    Longtitude = Convert.ToDecimal(model.loc.longitude),
                };
                if (consignment is not null)
                {
                    var delayReasonCode = GetOxcdelayRepository().Get(model.reasonCode);
                    if (delayReasonCode is not null)
                    {
                        // Uses Create rather than CreateJob, so the date, time, timezone, server
                        // time and coordinates must all be set on the row above.
                        GetJobTrackingRepository().Create(Jobtracking);
                        // The action code and the hide-from-customer flag come from the delay
                        // reason record, not from the device.
                        GetOxccaCtdRepository().Create(consignment.DocNo, delayReasonCode.DelayReasonCode, model.userInfo.userId, consignment.RefNo, model.reasonText, delayReasonCode.HideFromCust);
                        if (delayReasonCode.DelayReasonCode == "FUTILE")
                        {
                            consignment.Futile = "true";
                            GetOxcconneRepository().Update(consignment);
                        }
                        task.LastAction = "delay";
                        GetItmTaskcRepository().Update(task);
                    }
                }
            }
        }
     
        /// <summary>
        /// Stores the signature as a tracking image, ensures a job-time row exists, and stamps
        /// pickup or delivery completion by task type. Delivery also logs a POP action.
        /// </summary>
        public void SignatureTaskProcess(TasksModel model)
        {
            DateTime deviceTime;
            Itmtaskc task;
            Oxcconne consignment;
            SingelTaskDataProcess(model, out deviceTime, out task, out consignment);
            // The job-time lookup uses the consignment's RefNo and runs before the task null
            // check.
            var oxcjtime = GetOxcjtimeRepository().Get(consignment.RefNo);
            if (task is not null)
            {
                var Jobtracking = new Jobtracking();
                Jobtracking.Jobid = task.JobDocNo;
                Jobtracking.Eventtype = "TaskSign";
                Jobtracking.Content = task.RefNo;
                Jobtracking.User = model.userInfo.userId;
                Jobtracking.Image = System.Text.Encoding.ASCII.GetBytes(model.signature);
                Jobtracking.Signer = model.signer;
                Jobtracking.Value1 = model.quantity;
                Jobtracking.Starttime = LocalDateTime.FromDateTime(deviceTime);
                if(oxcjtime is null)
                {
                    oxcjtime = new Oxcjtime();
                    oxcjtime.RefNo = consignment.RefNo;
                    oxcjtime.MasterDocNo = task.JobDocNo;
                    GetOxcjtimeRepository().Create(oxcjtime);
                }

                if (task.TaskType == "PIC")
                {
                    // String.Join with one value yields just that value, so JobDocNo 123 is passed
                    // as "123".
                    GetOxcjtimeRepository().UpdateCompletePickupTaskTime(String.Join(",", task.JobDocNo), deviceTime);
                    Jobtracking.Comment = "Pickup Signature";
                }
                else if (task.TaskType == "DEL")
                {
                    Jobtracking.Comment = "Delivery Signature";
                    GetOxcjtimeRepository().UpdateCompleteDeliveryTaskTime(String.Join(",", task.JobDocNo), deviceTime);
                    // "N" leaves this delivery action visible to the customer, and its text
                    // carries the signer's name.
                    GetOxccaCtdRepository().Create(consignment.DocNo, "POP", model.userInfo.userId, consignment.RefNo, string.Format("Delivery signature of {0}", model.signer), "N");
                }
                GetJobTrackingRepository().CreateJob(Jobtracking, model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude));
            }
            // These two lines sit outside the null check above.
            task.LastAction = "signature";
            GetItmTaskcRepository().Update(task);
        }

        /// <summary>
        /// Logs a TaskPhoto tracking row. When a photo is sent, it is stored as a file record first
        /// and the new file id goes into the row's Content.
        /// </summary>
        public void PhotoTaskProcess(TasksModel model)
        {
            DateTime deviceTime;
            Itmtaskc task;
            Oxcconne consignment;
            SingelTaskDataProcess(model, out deviceTime, out task, out consignment);
            if (task is not null)
            {
                var Jobtracking = new Jobtracking();
                Jobtracking.Jobid = task.JobDocNo;
                Jobtracking.Eventtype = "TaskPhoto";
                Jobtracking.User = model.userInfo.userId;
                Jobtracking.Image = System.Text.Encoding.ASCII.GetBytes(model.signature);
                Jobtracking.Signer = model.signer;
                Jobtracking.Value1 = model.quantity;
                Jobtracking.Starttime = LocalDateTime.FromDateTime(deviceTime);
                Jobtracking.Comment = model.info;
                if(model.photo != null)
                {
                    Itgf photo = new Itgf()
                    {
                        MimeType =model.photoType,
                        FileExt = "jpg",
                        Data = System.Text.Encoding.ASCII.GetBytes(model.photo),
                        FileSize = System.Text.Encoding.ASCII.GetBytes(model.photo).Length
                    };
                    var GfId = GetItgFsRepository().Create(photo);
                    Jobtracking.Content = (GfId.FileId).ToString();
                }
                // LastAction is set on the same line, after the tracking row is written.
                GetJobTrackingRepository().CreateJob(Jobtracking, model.userInfo.userId, model.timezone, deviceTime, Convert.ToDecimal(model.loc.latitude), Convert.ToDecimal(model.loc.longitude)); task.LastAction = "photo";
                GetItmTaskcRepository().Update(task);
            }
        }
        #endregion

        /// <summary>
        /// Picks the per-customer action setting for pickup or delivery tasks. It takes the
        /// "config" entry whose customer matches the task's consignment CustCode and returns that
        /// entry's "required" value inside a JsonArray.
        /// </summary>
        private JsonArray CheckTaskRequiredAction(Itmtaskc ts)
        {
            var tRequired = GetIgxxpropeRepository().GetListByModule("mobile", "ma.");
            JsonObject required = null!;
            string requiredActions = null!;
            if (ts.TaskType == "PIC")
            {
                requiredActions = tRequired.Where(s => s.ResourceId == "ma.pickupActionsPerCustome").FirstOrDefault().PropValue;
                var pickupTaskPageOptions = tRequired.Where(s => s.ResourceId == "ma.requiredPickUpEvents").FirstOrDefault().PropValue;
            }
            else
            {
                requiredActions = tRequired.Where(s => s.ResourceId == "ma.deliveryActionsPerCustomer").FirstOrDefault().PropValue;
                var deliveryTaskPageOptions = tRequired.Where(s => s.ResourceId == "ma.requiredDeliveryEvents").FirstOrDefault().PropValue;
            }
            JsonArray jsonArr = new JsonArray { requiredActions };
            var j = Newtonsoft.Json.Linq.JObject.Parse(requiredActions);
            for (int i = 0; i < jsonArr.Count; i++)
            {
                var external = new JsonArray { jsonArr[i]["customer"] };
                // The consignment is looked up in the shared consignments field by the task's
                // JobDocNo.
                if (external.Contains(consignments.Where(s => s.DocNo == ts.JobDocNo).FirstOrDefault().CustCode))
                {
                    required = (JsonObject)jsonArr[i]["config"];
                }
                else
                {
                    JsonObject requiredDefault = (JsonObject)jsonArr[i]["config"];
                }
            }

            JsonArray newarray = new JsonArray(required["required"]);

            return newarray;
        }

        /// <summary>
        /// Accepts the listed tasks without checking the acceptTaskRequired setting.
        /// </summary>
        public void TaskAcceptProcess(TaskModel model)
        {
            TaskDataProcess(model, out deviceTime, out tasksList, out consignments);
            TaskAcceptUpdateProcess(model, deviceTime, tasksList, consignments);
        }

        #region Private methods
        /// <summary>
        /// Callers pass the instance fields as the out arguments, which fills the shared state.
        /// Consignments are loaded by each task's JobDocNo converted to int, so a non-numeric
        /// JobDocNo throws here.
        /// </summary>
        private void TaskDataProcess(TaskModel model, out DateTime deviceTime, out List<Itmtaskc> tasksList, out List<Oxcconne> consignments)
        {
            deviceTime = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
            deviceTime = deviceTime.AddMilliseconds(model.time);
            deviceTime = deviceTime.ToLocalTime();
            tasksList = GetItmTaskcRepository().TasksByTaskIds(model.task);
            var ocxjimeTaskTimes = GetOxcjtimeRepository().GetTaskTime(tasksList.Select(s => Convert.ToInt32(s.JobDocNo)).ToList());
            consignments = GetOxcconneRepository().ConsignmentIByConIds(tasksList.Select(s => Convert.ToInt32(s.JobDocNo)).ToList());
        }

        /// <summary>
        /// Moves NEW and ALO consignments to PIC and sets all tasks to stage 40. It logs one "ACC"
        /// action per pickup task that was not already at stage 40.
        /// </summary>
        private void TaskAcceptUpdateProcess(TaskModel model, DateTime deviceTime, List<Itmtaskc> tasksList, List<Oxcconne> consignments)
        {
            List<string> stages = new List<string>() { "NEW", "ALO" };
            // This filter is built before the stage update at 549 and from the loaded StageNum, so
            // a pickup task accepted earlier gets no second ACC entry.
            var pickupTask = tasksList.Where(s => s.StageNum != 40 && s.TaskType == "PIC").ToList();
            GetOxcconneRepository().UpdateConsignemtStage("PIC", String.Join(",", consignments.Where(s => stages.Contains(s.DocStatus)).Select(s => s.DocNo).ToList()));
            GetItmTaskcRepository().UpdateTaskStage(40, LocalDateTime.FromDateTime(deviceTime), String.Join(",", tasksList.Select(s => s.DocNo).ToList()));

            foreach (var pickupT in pickupTask)
            {
                Oxccactd oxccactd = new Oxccactd()
                {
                    DocNo = pickupT.JobDocNo,
                    DocType = "C",
                    ActionCode = "ACC",
                    ActDate = LocalDate.FromDateTime(DateTime.Now),
                    UserId = model.userInfo.userId,
                    RefNo = pickupT.RefNo,
                    Description = "Accepted by device",
                    HideFromCust = "N"
                };
                GetOxccaCtdRepository().Create(oxccactd);
            }
        }

        /// <summary>
        /// Loads one task by id and its consignment by JobDocNo converted to int. A missing task
        /// leads to a null dereference here, before the callers' null checks.
        /// </summary>
        private void SingelTaskDataProcess(TasksModel model, out DateTime deviceTime, out Itmtaskc task, out Oxcconne consignment)
        {
            deviceTime = new DateTime(1970, 01, 01, 0, 0, 0, DateTimeKind.Utc);
            deviceTime = deviceTime.AddMilliseconds(model.time);
            deviceTime = deviceTime.ToLocalTime();
            task = GetItmTaskcRepository().Get(model.task);
            consignment = GetOxcconneRepository().Get(Convert.ToInt32(task.JobDocNo));
        }
        #endregion
    }
}
