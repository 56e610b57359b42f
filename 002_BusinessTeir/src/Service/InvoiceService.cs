/*
 * Builds the meeting report PDF for one activity record. It loads the activity, reloads the
 * activities selected by its record number, and gives every one of them the same meeting-minute
 * list and the same action-item list. It then passes them to CopeMeetingService. That reloaded
 * list goes in as both mergeList and crmActivityInsc, so it is the source of every report table;
 * the list filtered by listHelper fills the third parameter.
 */
using EntityModel.Models;
using System.Collections.Generic;
using System.Linq;
using BusinessTeir.BusinessObjects;
using EntityModel.PartialModel;
using Newtonsoft.Json.Linq;
using NodaTime;
using System.Text.Json;
using DAOTier.Report.Template;
using System;
using DAOTeir.ListHelpers;

namespace BusinessTeir.Service
{
    public class InvoiceService : RootManager
    {
      public byte[] PrintCopeInvoicePdf(int recNo, CrmActivityListHelper listHelper)
      {
        var data = new Crmactivity();
        var mergeData = new MeetingModel();
        var sub = new Dictionary<string, object>();
        // GetByRecNo must find the record, because its Recno is read below to fetch the minutes
        // and action items.
        data = GetCrmActivityRepository().GetByRecNo(recNo);
        
        List<Crmactivity> crmActivityList1 = GetCrmActivityRepository().GetCrmActivityListBySelectedRecNo(recNo.ToString());
        List<MeetingModel> addedList=new List<MeetingModel>();
        if(crmActivityList1 != null && crmActivityList1.Count > 0){
        foreach(Crmactivity con in crmActivityList1){
          MeetingModel meetingModel=new MeetingModel();
          addedList.Add(meetingModel);

        }
        }
crmActivityList1.Join(
    addedList,
    con => crmActivityList1.IndexOf(con),
    sub => addedList.IndexOf(sub),
    (con, sub) => new {
      crmActivity = con,
      Mseeting = sub,
    })
  .ToList();
        List<Crmactivity> crmActivityInsc = GetCrmActivityRepository().GetList(listHelper);
        List<Crmactivity> crmActivityIncompleteRemark=GetCrmActivityRepository().GetCrmActivityListBySelectedRecNo(recNo.ToString());
        var meetingMinute=GetCrmActivityRepository().GetMeetingMinutesByByCrmActivityRecNo((long?)data.Recno);
            // All activities share one minute list object, so each minute is listed once per
            // activity in the report and the numbering carries on: three minutes over two
            // activities give items 1 to 6.
            foreach (Crmactivity crm in crmActivityIncompleteRemark)
            {
              crm.minuteList = meetingMinute;
            }

            var ActionItemList = new List<ActionItem>();
            var actionItem =
                GetCrmActivityRepository().GetActionItemAByCrmActivityRecNo((long?)data.Recno);
            // Action items come back as activity rows, and each is copied into an ActionItem. When
            // an owner is set, ownerName is looked up from the user repository, or set to an empty
            // string if no user is found.
            foreach (Crmactivity crm in actionItem)
            {
              if (crm.Ownerrecno != null)
              {
                Igxxusere useremployee = null;
                useremployee = GetIgxxusereRepository().Get(crm.Ownerrecno.ToString());
                crm.ownerName = (useremployee != null ? useremployee.UserName : "");
                    

              }
              ActionItem actionItemsub = new ActionItem()
              {
                    recNo = (long)crm.Recno,
                    ownerName = crm.ownerName,
                    Ownerrecno = crm.Ownerrecno,
                    Subject = crm.Subject,
                    Duedate = crm.Duedate.ToString(),
                    formattedDueDate = crm.Duedate,
                    status = crm.Status,
              };
              ActionItemList.Add(actionItemsub);
            }
            foreach (Crmactivity e in crmActivityIncompleteRemark)
              e.actionItemList = ActionItemList;

        return new CopeMeetingService().CreateCopeStandardReport(mergeData,crmActivityIncompleteRemark,crmActivityInsc,crmActivityIncompleteRemark);
      }
    }
}
