/*
 * Moves the manifests named in a request through stages (accept, reject, pick up, deliver) and
 * records the matching task changes for each manifest and its consignments. Each public stage
 * method first calls CreateMissingTasksFromConsignments, which loads the manifests into the shared
 * manifestList field and adds tasks for consignments that lack one. The stage method then filters
 * those tasks by stage number and hands them to UpdateManifestStage. UpdateManifestStage reads
 * manifestList instead of reloading it, so the load must come first. For each manifest it updates
 * the manifest's own task, then either records a rejection or rebuilds the consignment tasks and
 * saves them with tracking in one repository call.
 */
using DAOTeir.ListHelpers;
using EntityModel.Models;
using EntityModel.PartialModel;
using Newtonsoft.Json;
using NodaTime;
using System;
using System.IO;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Net.Http;
using Microsoft.EntityFrameworkCore;
namespace BusinessTeir.BusinessObjects
{
	public class ManifestStageUpdate : RootManager
	{
        /// <summary>
        /// Set by CreateMissingTasksFromConsignments and read by UpdateManifestStage, so one
        /// instance carries state between the two calls; a later request on the same instance
        /// replaces it.
        /// </summary>
        List<Oxcmfste> manifestList;
        public void AcceptManifest(ManifestRequestModel model)
        {
            var manifestAction = GetmanifestAction("manifestAccept");
            var taskList = CreateMissingTasksFromConsignments(model, "PIC");
            // Only tasks still at stage 10 are accepted; PopulateTask sets stage 40 itself when
            // the stage name is Accepted.
            UpdateManifestStage(model, taskList.Where(s => s.StageNum == 10).ToList(), manifestAction, "ACC", 40, "Accepted");
        }
        public void RejectManifest(ManifestRequestModel model)
        {
            var taskList = CreateMissingTasksFromConsignments(model, "PIC");
             // Rejection passes the literal RJT as both action and code rather than a configured
             // action.
             UpdateManifestStage(model, taskList.Where(s => s.StageNum == 10).ToList(), "RJT", "RJT", 30, "Rejected");
        }
        public void MarkManifestPicked(ManifestRequestModel model)
        {
            var manifestAction = GetmanifestAction("manifestUnLoading");
            var taskList = CreateMissingTasksFromConsignments(model, "PIC");
            // Tasks at stage 40 or 50 are picked up; tasks still at stage 10 are left out.
            UpdateManifestStage(model, taskList.Where(s => s.StageNum == 40 || s.StageNum == 50).ToList(), manifestAction, "PIC", 60, "Picked Up");
        }
        public void MarkManifestDelivered(ManifestRequestModel model)
        {
            var manifestAction = GetmanifestAction("manifestLoading");
            var taskList = CreateMissingTasksFromConsignments(model, "DEL");
            // Delivering also applies to the pickup tasks already picked up (stage 60).
            UpdateManifestStage(model, taskList.Where(s => s.StageNum == 40 || s.StageNum == 50 || s.TaskType == "PIC" && s.StageNum == 60).ToList(), manifestAction, "DEL", 60, "Delivered");
        }
        /// <summary>
        /// Loads the manifests, their open tasks of the given type and their tasks at stage 60, and
        /// creates tasks for consignments that have none. Returns the existing tasks plus the new
        /// ones. A null result from the consignment query is treated as an empty list.
        /// </summary>
        public List<Itmtaskc> CreateMissingTasksFromConsignments(ManifestRequestModel model, string taskType)
        {
            manifestList = GetOxcmfsteRepository().GetManifestByDocNo(model.man);
            List<Itmtaskc> tasks = GetItmTaskcRepository().TasksByJobDocNo(model.man, taskType);
            List<Oxcconne> consignmentNotInTaskYet = GetOxcconneRepository().ManifestConsignmentNotInTaskYet(manifestList.Select(s => s.ManNo).ToList(), tasks.Select(s=>s.JobDocNo).ToList()) ?? new List<Oxcconne>();
            List<Itmtaskc> createdtasks = GetItmTaskcRepository().CreateTaskForConsignments(consignmentNotInTaskYet, manifestList);
            // Appending the created tasks lets the callers' stage filters consider them alongside
            // the loaded ones.
            tasks.AddRange(createdtasks);
            return tasks;
        }

        /// <summary>
        /// Returns null on every path; its effect is the repository writes made per manifest. The
        /// caller must already have filtered tasks, and manifestStage picks the branch by exact
        /// text: Rejected, Accepted, Picked Up or Delivered.
        /// </summary>
        public object UpdateManifestStage(ManifestRequestModel model, List<Itmtaskc> tasks,string manifestAction,string  activityActionCode,int taskStag,string manifestStage)
        {
            DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // model.time is read as milliseconds since the Unix epoch in UTC; for example 86400000
            // gives 1970-01-02 00:00 UTC.
            dateTime = dateTime.AddMilliseconds(Convert.ToDouble(model.time));

            // The conversion uses the server's local zone, not model.timezone, which is passed on
            // separately to the task and tracking writes.
            DateTime deviceTime = dateTime.ToLocalTime();
            if (model.man.Count < 0)
            {
                return null;
            }


            // Consignments for all tasks are loaded in one query, by converting each task's
            // JobDocNo to int, and are split per manifest by ManNo below.
            List<Oxcconne> consignmentsList = GetOxcconneRepository().ConsignmentIByConIds(tasks.Select(s => Convert.ToInt32( s.JobDocNo)).ToList());
            // Location names for both ends are fetched in bulk; a code with no match gives a null
            // name, which prints as empty text in the comment.
            List<Oxclocar> fromlocations = GetOxclocarRepository().GetByCode(manifestList.Select(s => s.FromLoc).ToList());
            List<Oxclocar> tolocations = GetOxclocarRepository().GetByCode(manifestList.Select(s => s.ToLoc).ToList());
            foreach (var manifest in manifestList)
            {
                var fromname = fromlocations.Where(s => s.Code == manifest.FromLoc).Select(s => s.Name).FirstOrDefault();
                var toname = tolocations.Where(s => s.Code == manifest.ToLoc).Select(s => s.Name).FirstOrDefault();
                // For example "Delivered manifest M12 Depot A to Depot B"; this text is stored
                // with the tracking record.
                var comment = $"{manifestStage} manifest {manifest.ManNo} {fromname} to "+ toname;
                // The manifest's own task is the "MPC" task whose JobDocNo equals the manifest DocNo.
                PopulateTaskforManifest(manifest, manifestAction, activityActionCode, taskStag, deviceTime, model.timezone, tasks.Where(s => s.JobDocNo == manifest.DocNo && s.TaskType == "MPC").FirstOrDefault(), activityActionCode);

                if(manifestStage.Equals("Rejected"))
                {
                    // The repository receives the doc numbers of this manifest's consignments, and
                    // the consignment task and tracking step is skipped.
                    GetOxcmfsteRepository().UpdateManifestReject(consignmentsList.Where(s => s.ManNo == manifest.ManNo).Select(s=>s.DocNo).ToList(), manifest.DocNo);
                    continue;
                }

                // Consignments are matched to the manifest by ManNo, and their tasks by ManifestId
                // equal to the manifest DocNo.
                ConsignmentJobtarckingUpdate(model, deviceTime, manifest, comment, consignmentsList.Where(s => s.ManNo == manifest.ManNo).ToList(),tasks.Where(s=>s.ManifestId == manifest.DocNo).ToList(), manifestAction, activityActionCode, taskStag, manifestStage);
            }


            return null;
        }
        /// <summary>
        /// Fills one task per consignment, reusing the first task whose JobDocNo matches the
        /// consignment DocNo, then saves them all with a single tracking entry of type ManStage.
        /// Returns null.
        /// </summary>
        private Jobtracking ConsignmentJobtarckingUpdate(ManifestRequestModel model,DateTime deviceTime,Oxcmfste manifest,string  comment, List<Oxcconne> consignementList, List<Itmtaskc> consignmenttasklist, string manifestAction, string activityActionCode, int taskStag, string actionType)
        {

            List<Itmtaskc> tasks = new List<Itmtaskc>();
            foreach (var consignment in consignementList)
            {
                var task = PopulateTask(consignment, manifestAction, activityActionCode, taskStag, deviceTime, model.timezone, consignmenttasklist.Where(s => s.JobDocNo == consignment.DocNo).FirstOrDefault(), actionType);
                tasks.Add(task);
            }

            // model.userInfo must be set, because its userId is recorded with the tracking.
            GetItmTaskcRepository().CreateTaskAndTracking(tasks, manifest.ManNo, comment, "ManStage", actionType, model.userInfo.userId, model.timezone, deviceTime, "");
            return null;
        }
        /// <summary>
        /// Accepted sets stage 40 and keeps the task open with its type; picked up or delivered mark
        /// it complete with the given type at stage 60. Returns null without changes when the task
        /// already has this type and is complete, so repeated calls keep the earlier times.
        /// </summary>
        private Itmtaskc PopulateTask(Oxcconne con,string manAction,string defaultStage,int stageNum,DateTime deviceTime,string timezone,Itmtaskc task,string actionType)
        {
            task = task ?? new Itmtaskc();

            if (task.TaskType == defaultStage && task.Complete == "Y")
            {
                return null;
            }

            task.JobDocNo = con.DocNo;
            task.RefNo = con.RefNo;
            // Stage names are compared exactly; any other value changes only JobDocNo, RefNo and
            // Seq.
            if (actionType.Equals("Accepted"))
            {
                task.TimeAccepted = LocalDateTime.FromDateTime(deviceTime);
                task.StageNum = 40;
            }
            else if (actionType.Equals("Picked Up") || actionType.Equals("Delivered"))
            {
                // A PIC task already complete at stage 60 passes the check above during delivery,
                // because its type differs from DEL; here it is retyped to DEL and stamped again.
                task.TaskType = defaultStage;
                task.Complete = "Y";
                task.StageNum = 60;
                task.TimeCompleted = LocalDateTime.FromDateTime(deviceTime);
            }

            task.Seq = 1;
            return task;
        }
        private Itmtaskc PopulateTaskforManifest(Oxcmfste manifest, string manAction, string defaultStage, int stageNum, DateTime deviceTime, string timezone, Itmtaskc task, string actionType)
        {
            // Unlike PopulateTask, the manifest's own task is marked complete with the given type
            // at every stage, including Accepted.
            task = task ?? new Itmtaskc();

            if (task.TaskType == defaultStage && task.Complete == "Y")
            {
                return null;
            }

            task.JobDocNo = manifest.DocNo;
            task.RefNo = manifest.ManNo;
            task.TaskType = defaultStage;
            task.Complete = "Y";
            if (actionType.Equals("Accepted"))
            {
                task.TimeAccepted = LocalDateTime.FromDateTime(deviceTime);
                task.StageNum = 40;
            }
            else if (actionType.Equals("Picked Up"))
            {
                task.StageNum = 50;
            }
            else if (actionType.Equals("Delivered"))
            {
                task.TimeCompleted = LocalDateTime.FromDateTime(deviceTime);
                task.StageNum = 60;
            }

            // The stored stage is always the caller's stageNum, whatever the branch set; for
            // example MarkManifestPicked passes 60, so the 50 above does not remain.
            task.StageNum = stageNum;
            task.Seq = 1;
            return task;
        }
        /// <summary>
        /// Writes one activity log row for a task. Both the event time and the server time come
        /// from the server clock, and Remark is left empty.
        /// </summary>
        public void CreateTaskActivityLog(int taskid, int carrierId, int evnetType, string userId ,string actionCode)
        {
          
            var taskActivityLog = new Itmtaskt
            {
                TaskId = taskid,
                CarrierId = carrierId,
                EventType = evnetType,
                EventTime = LocalDateTime.FromDateTime(DateTime.Now),
                UserId = userId,
                ServerTime = LocalDateTime.FromDateTime(DateTime.Now),
                ActionCode = actionCode,
                Remark = ""
            };

            GetItmTasktRepository().Create(taskActivityLog);
        }

        /// <summary>
        /// Parses the property's PropValue as a JSON array and returns the string form of its first
        /// element; for example ["A","B"] gives A. An empty array throws IndexOutOfRangeException
        /// at actions[0].
        /// </summary>
        string GetmanifestAction(string resourceval)
        {
            var propValue = GetIgxxpropeRepository().GetByResourceId(resourceval).PropValue;
            var Data = JsonConvert.DeserializeObject<List<object>>(propValue);
            var actions = Data.Select(x => x.ToString()).ToArray();

            return actions[0];
        }
    }
}
