/*
 * Renders a meeting report as PDF bytes from an RDLC template with the local report engine.
 * CreateCopeStandardReport stores the activity lists in fields, resolves the template and a note
 * file from the working directory, appends a line to the note file, writes a print log through the
 * activity repository, and then renders. During rendering the engine raises SubreportProcessing.
 * Its handler builds three tables from the stored crmActivityInsc list: a meeting header, numbered
 * minutes and numbered action items. The handler reads the fields rather than its arguments, so
 * they must be set before Render runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using BusinessTeir.BusinessObjects;
using EntityModel.Models;
using EntityModel.PartialModel;
using Microsoft.Reporting.NETCore;
using Newtonsoft.Json.Linq;
using NodaTime;
using DAOTeir.ListHelpers;

namespace DAOTier.Report.Template;
public class CopeMeetingService : RootManager
{
  /// <summary>
  /// This field is only tested for null. When it is null, the meeting header table comes out with
  /// no rows or columns.
  /// </summary>
  private IEnumerable<object> mergeList;
  private List<Crmactivity> crmActivityList1;
  private List<Crmactivity> crmActivityInsc;
  private List<MeetingMinute> crmActivityInsc2;
                                                                
  /// <summary>
  /// Returns the rendered bytes. The path and logging steps run before the try block, so an error
  /// there escapes without the catch's print log.
  /// </summary>
  public byte [] CreateCopeStandardReport(MeetingModel data,IEnumerable<object> mergeList, List<Crmactivity> crmActivityList1, List<Crmactivity> crmActivityInsc)
  {
    this.mergeList = mergeList;
    this.crmActivityList1 = crmActivityList1;
    this.crmActivityInsc = crmActivityInsc;
    DataTable dt_dpsoi = new DataTable();
    string reportType = "PDF";
    bool isWindows = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
    // Lets System.Drawing run on non-Windows systems in .NET 6. It is set before rendering so it
    // is in force when the report engine starts.
    AppContext.SetSwitch("System.Drawing.EnableUnixSupport", true);
    string path = null;
    string path1 = null;
    if (isWindows)
    {
      path = string.Format("{0}{1}DAOTier{1}Report{1}Template{1}CopeMeeting{1}CopeMeetingReport.rdlc", Directory.GetCurrentDirectory(),Path.DirectorySeparatorChar);
      // Every "V23WebApi" in the path becomes a separator, e.g. C:\app\V23WebApi\DAOTier\... turns
      // into C:\app\\\DAOTier\... with three separators in a row.
      path = path.Replace("V23WebApi", Path.DirectorySeparatorChar.ToString());
       
      path1 = string.Format("{0}{1}DAOTier{1}Report{1}Template{1}CopeMeeting{1}note.txt", Directory.GetCurrentDirectory(),Path.DirectorySeparatorChar);
      path1 = path1.Replace("V23WebApi", Path.DirectorySeparatorChar.ToString());
        
      // Append mode creates the note file if it is missing, but its folder must exist; otherwise
      // the exception is thrown outside the try block.
      using (FileStream fs = new FileStream(path1, FileMode.Append))
      {
        using (StreamWriter writer = new StreamWriter(fs))
        {
          writer.WriteLine("\n" + path1 + "    DateTime:-" + DateTime.Now.ToString()); 
        }
      }
    }
    else{
               path = string.Format("{0}{1}DAOTier{1}Report{1}Template{1}CopeMeeting{1}CopeMeetingReport.rdlc", Directory.GetCurrentDirectory(),Path.DirectorySeparatorChar);
      // Every "dotNetV6" gains a target-framework folder, e.g. /srv/dotNetV6/DAOTier/... becomes
      // /srv/dotNetV6/net6.0/DAOTier/... With no such segment, the path is used unchanged.
      path = path.Replace("dotNetV6","dotNetV6/net6.0");
      path1 = string.Format("{0}{1}DAOTier{1}Report{1}Template{1}CopeMeeting{1}note.txt", Directory.GetCurrentDirectory(),Path.DirectorySeparatorChar);
      path1 = path1.Replace("dotNetV6","dotNetV6/net6.0");
        
      using (FileStream fs = new FileStream(path1, FileMode.Append))
      {
        using (StreamWriter writer = new StreamWriter(fs))
        {
          writer.WriteLine("\n" + path1 + "    DateTime:-" + DateTime.Now.ToString()); 
        }
      }
    }

// Records the note path before rendering, so a log entry exists even when rendering later fails.
PrintingLog log = new PrintingLog();
log.Message = "log Path ";
log.Path = path1;
log.Time = LocalDateTime.FromDateTime(DateTime.Now);
GetCrmActivityRepository().printlog(log);

    try
    {
            LocalReport localReport = new LocalReport
    {
      ReportPath = path 
    };
    // The handler must be attached before Render, since the engine calls it while rendering each
    // subreport instance to obtain its data.
    localReport.SubreportProcessing += new SubreportProcessingEventHandler(SubReportProcessing);
    return localReport.Render(reportType);
    }
    catch (Exception ex)
    {
      PrintingLog print = new PrintingLog();
      // Prefers the inner exception's full text when there is one. The rethrown exception keeps
      // only the outer message and drops the stack trace, which is saved here.
      print.Message = ex.InnerException != null ? ex.InnerException.ToString() : ex.ToString();
      print.Path = path;
      print.StackTrace = ex.StackTrace;
      print.Time = LocalDateTime.FromDateTime(DateTime.Now);
      GetCrmActivityRepository().printlog(print);
      throw new Exception(string.Format(ex.Message));
    }
    
  }
  /// <summary>
  /// Ignores which subreport is being processed and adds the same three data sources every time.
  /// The names MeetingModel, MinutesModel and ActionItemModel must match the dataset names in the
  /// subreport definitions.
  /// </summary>
  public void SubReportProcessing(object sender, SubreportProcessingEventArgs e)
  {
    DataTable ods_dpsoi = new DataTable();
    DataTable ods_dpsoi2 = new DataTable();
    DataTable ods_dpsoi3 = new DataTable();
    
    ods_dpsoi = GetCopeStatementSubDataList(crmActivityInsc);

    ods_dpsoi2 = GetCopeStatementSub2DataList(crmActivityInsc);
    ods_dpsoi3 = GetCopeStatementSub3DataList(crmActivityInsc);

    ReportDataSource rd_dpsoi = new ReportDataSource("MeetingModel", ods_dpsoi);
    ReportDataSource rd_dpsoi2 = new ReportDataSource("MinutesModel", ods_dpsoi2);
    ReportDataSource rd_dpsoi3 = new ReportDataSource("ActionItemModel", ods_dpsoi3);

    e.DataSources.Add(rd_dpsoi);
    e.DataSources.Add(rd_dpsoi2);
    e.DataSources.Add(rd_dpsoi3);
  }
  /// <summary>
  /// Turns the model list into a table by reflection. The columns are the public property names of
  /// the first item, and each row copies those properties by name. An empty list yields a table
  /// with no columns.
  /// </summary>
  public DataTable GetCopeStatementSubDataList(List<Crmactivity> crmActivityInsc) //LIST SUBSTATEMENT
  {
    List<MeetingModel> dpsoiList = GetSubDsioList(crmActivityInsc);
    DataTable dt_dpsoi = new DataTable();
    if (dpsoiList.Count > 0)
    {
      var props = dpsoiList[0].GetType().GetProperties();
      foreach (var item in props)
      {
        dt_dpsoi.Columns.Add(new DataColumn(item.Name));
      }

      for (var i = 0; i < dpsoiList.Count; i++)
      {
        MeetingModel dpsoi = dpsoiList[i];
        var row = dt_dpsoi.NewRow();
        foreach (DataColumn column in dt_dpsoi.Columns)
        {
          row[column.ColumnName] = dpsoi.GetType().GetProperty(column.ColumnName).GetValue(dpsoi, null);
        }
        dt_dpsoi.Rows.Add(row);
      }
    }

    return dt_dpsoi;
  }
  /// <summary>
  /// Produces one header row per activity in the list passed in, but only when the mergeList field
  /// is non-null.
  /// </summary>
  public List<MeetingModel> GetSubDsioList(List<Crmactivity> crmActivityInsc)
  {
   var data = new List<MeetingModel>();
   if (mergeList != null)
   {
     foreach (Crmactivity con in crmActivityInsc)
     {
       MeetingModel dpsoi = new MeetingModel();
       dpsoi.Date = con.Duedate;
       dpsoi.Time = con.Starttime;
       dpsoi.Location = con.Location;
       // The commas make the three attendee fields read as one comma-separated list when joined in
       // order. With contact a@x, lead empty and rep 5, the fields are "a@x,", "" and "5", giving
       // a@x,5. Adding lead b@y gives "a@x", ",b@y" and ",5", i.e. a@x,b@y,5.
       if (string.IsNullOrEmpty(con.Meetingparticipantleademails) && !string.IsNullOrEmpty(con.Meetingparticipantsalereprecnos))
       {
         dpsoi.ContactAttendees = !string.IsNullOrEmpty(con.Meetingparticipantcontactemails) ? con.Meetingparticipantcontactemails + "," : con.Meetingparticipantcontactemails; ;
       }
       else
       {
         dpsoi.ContactAttendees = con.Meetingparticipantcontactemails;
       }


       dpsoi.LeadAttendees = !string.IsNullOrEmpty(con.Meetingparticipantleademails) && !string.IsNullOrEmpty(con.Meetingparticipantcontactemails) ? ("," + con.Meetingparticipantleademails) : con.Meetingparticipantleademails;

       dpsoi.UsertAttendees = !string.IsNullOrEmpty(con.Meetingparticipantsalereprecnos) && !string.IsNullOrEmpty(con.Meetingparticipantleademails) ? ("," + con.Meetingparticipantsalereprecnos) : con.Meetingparticipantsalereprecnos;
       dpsoi.MeetingPurpose = con.Subject;
       dpsoi.MeetingObjectives = con.MeetingObjectives;
       dpsoi.Agenda = con.Description;
       
       data.Add(dpsoi);
       
     }
     
   }

   return data;
  }
  public DataTable GetCopeStatementSub2DataList(List<Crmactivity> crmActivityList1) //LIST SUBSTATEMENT
  {
   List<MinutesModel> dpsoiList = GetSub2DsioList(crmActivityList1);
   DataTable dt_dpsoi = new DataTable();
   if (dpsoiList.Count > 0)
   {
     var props = dpsoiList[0].GetType().GetProperties();
     foreach (var item in props)
     {
       dt_dpsoi.Columns.Add(new DataColumn(item.Name));
     }

     for (var i = 0; i < dpsoiList.Count; i++)
     {
       MinutesModel dpsoi = dpsoiList[i];
       var row = dt_dpsoi.NewRow();
       foreach (DataColumn column in dt_dpsoi.Columns)
       {
         row[column.ColumnName] = dpsoi.GetType().GetProperty(column.ColumnName).GetValue(dpsoi, null);
       }
       dt_dpsoi.Rows.Add(row);
     }
   }

   return dt_dpsoi;
  }
  /// <summary>
  /// Each activity's minuteList must be non-null. The counter is not reset per activity, so minutes
  /// are numbered across the whole list: two activities holding two minutes each give items 1 to 4.
  /// </summary>
  public List<MinutesModel> GetSub2DsioList(List<Crmactivity> crmActivityList1)
  {
  var data = new List<MinutesModel>();
  int count=0;
  if (crmActivityList1 != null && crmActivityList1.Count>0)
  {
    foreach (Crmactivity con in crmActivityList1)
    {
    foreach (MeetingMinute crm in con.minuteList)
    {
      MinutesModel dpsoi = new MinutesModel();
      count++;
      dpsoi.DiscussionItem = count;
      dpsoi.DiscussionTopic = crm.Description;
      data.Add(dpsoi);
    }
    }
  }

return data;
  }
  public DataTable GetCopeStatementSub3DataList(List<Crmactivity> crmActivityList1) //LIST SUBSTATEMENT
  {
    List<ActionItemModel> dpsoiList = GetSub3DsioList(crmActivityList1);
    DataTable dt_dpsoi = new DataTable();
    if (dpsoiList.Count > 0)
    {
      var props = dpsoiList[0].GetType().GetProperties();
      foreach (var item in props)
      {
        dt_dpsoi.Columns.Add(new DataColumn(item.Name));
      }

      for (var i = 0; i < dpsoiList.Count; i++)
      {
        ActionItemModel dpsoi = dpsoiList[i];
        var row = dt_dpsoi.NewRow();
        foreach (DataColumn column in dt_dpsoi.Columns)
        {
          row[column.ColumnName] = dpsoi.GetType().GetProperty(column.ColumnName).GetValue(dpsoi, null);
        }
        dt_dpsoi.Rows.Add(row);
      }
    }

    return dt_dpsoi;
  }
  /// <summary>
  /// Numbers action items across all activities, like the minutes list. The Who column shows the
  /// owner record number, not a name.
  /// </summary>
  public List<ActionItemModel> GetSub3DsioList(List<Crmactivity> crmActivityList1)
  {
   var data = new List<ActionItemModel>();
   int count=0;
   if (crmActivityList1 != null && crmActivityList1.Count > 0)
   {
     foreach (Crmactivity con in crmActivityList1)
     {
       foreach (ActionItem crm in con.actionItemList)
       {
         ActionItemModel dpsoi = new ActionItemModel();

         count++;
         dpsoi.Item = count;
         dpsoi.Who = crm.Ownerrecno;
         dpsoi.What = crm.Subject;
         dpsoi.When = crm.Duedate;

         // Status 1, 2 and 3 map to Pending, Completed and Cancelled; any other value leaves
         // Status at the model's default.
         if (crm.status == 1)
         {
           dpsoi.Status = "Pending";
         }

         if (crm.status == 3)
         {
           dpsoi.Status = "Cancelled";
         }

         if (crm.status == 2)
         {
           dpsoi.Status = "Completed";
         }


         data.Add(dpsoi);

       }
     }
   }
   
  return data;
  }
}
