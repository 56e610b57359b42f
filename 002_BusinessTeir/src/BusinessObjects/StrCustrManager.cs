/*
 * Manages Strcustr customers and their notes, addresses, budgets and export report. It combines
 * several repositories from the inherited accessors and the inherited _ctx context. Listing
 * through GetListEnvelope is narrowed by the signed-in user's role. Reading one customer joins in
 * values from four other tables and the notes. Saving derives the inactive date from the inActive
 * flag. The address book save runs inside a database transaction, and customer notes are created
 * or updated depending on RecNo.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using DAOTeir.Repository;
using EntityModel.Models;
using log4net;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;
using NodaTime;
using System;
using System.Collections.Generic;
using System.Text;
using Cytenia.DataAccessLayer;

namespace BusinessTeir.BusinessObjects
{ 
 public class StrCustrManager : RootManager
 {
  public StrCustrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public StrcustrListEnvelope GetListEnvelope(StrCustrListHelper listHelper)
  {

   // The helper passed in is modified in place, so role flags set here stay on the caller's object
   // after the call.
   listHelper = listHelper == null ? new StrCustrListHelper() : listHelper;
   // Vertical manager is checked first, so a user holding both roles is scoped only as a vertical
   // manager. A user with neither role gets the helper unchanged, including any flags the caller
   // already set.
   if (_signedInUserPrivilege.isVerticalManager)
   {
    listHelper.isVerticalManager = true;
    listHelper.userId = _signedInUserPrivilege.userId;
   }
   else if (_signedInUserPrivilege.isAccountManager)
   {
    listHelper.isAccountManager = true;
    listHelper.userId = _signedInUserPrivilege.userId;
   }
      return GetStrCustrRepository().GetListEnvelope(listHelper);
  }

  public IList<Strcustr> GetList(StrCustrListHelper listHelper)
  {
   // Unlike GetListEnvelope, this path applies no role scoping to the helper.
   if(listHelper == null) listHelper = new StrCustrListHelper();
   return GetStrCustrRepository().GetList(listHelper);
  }
  
  public Strcustr Get(string custCode)
  {
   Strcustr strcustr = GetStrCustrRepository().Get(custCode);
   // A missing customer is returned as null at once, and none of the related lookups run.
   if (strcustr != null)
   {
    Oxrflpce oxrflpce = GetOxrflpceRepository().Get(custCode);
    Oxcrlcur oxcRlcur = GetOxcRlcurRepository().Get(custCode);
    Oxrcuber oxrcuber = GetOxrcuberRepository().Get(custCode);
    Oxcadmfcur oxcadmfcur = GetOxcadmfcurRepository().Get(custCode);
    // A missing related record and a null or empty code both become "", so these fields are never
    // null on a found customer.
    strcustr.flCode = oxrflpce == null ? "" : (string.IsNullOrEmpty(oxrflpce.FlCode) ? "" : oxrflpce.FlCode);
    strcustr.riskLevyCode = oxcRlcur == null ? "" : (string.IsNullOrEmpty(oxcRlcur.RiskCode) ? "" : oxcRlcur.RiskCode);
    strcustr.riksLevyUse = oxcRlcur == null ? "" : (string.IsNullOrEmpty(oxcRlcur.UseRiskLevy) ? "" : oxcRlcur.UseRiskLevy);
    strcustr.AdminFee = oxcadmfcur == null ? "" : (string.IsNullOrEmpty(oxcadmfcur.AdmfCode) ? "" : oxcadmfcur.AdmfCode);

    // Both inner branches give Cube, so cubicRate is null only when no Oxrcuber exists or its Cube
    // is null.
    strcustr.cubicRate = oxrcuber != null ? (oxrcuber.Cube != null ? oxrcuber.Cube : null) : null;
    var list = GetStrCustrRepository().GetNotes(custCode);
    StringBuilder str = new StringBuilder();
    // Each note's Data is written with AppendLine, so two notes "a" and "b" give "a", newline,
    // "b", newline; with no notes Notes is "".
    foreach (var item in list)
    {
     str.AppendLine(item.Data);
    }
    strcustr.Notes = str.ToString();
   }
   return strcustr;
  }

  public Strcustr GetCustomerByLeadRecNo(long leadRecNo)
  {
   // The result is never null: if no lead has that number, a default Strcustr with none of these
   // fields copied is returned.
   Strcustr customerModel = new Strcustr();
   Lead lead = GetLeadRepository().GetByRecNo(leadRecNo);
   if (lead != null)
   {
    customerModel.BusName = lead.Companyname;
    customerModel.Address1 = lead.Streetline1;
    customerModel.Address2 = lead.Streetline2;
    customerModel.City = lead.Suburb;
    customerModel.State = lead.Statecode;
    customerModel.Zip = lead.Postcode;
    customerModel.FaxPhone = lead.Fax;
    customerModel.MobPhone = lead.Mobileno;
    customerModel.EmailAddress = lead.Email;
    customerModel.Contact = lead.name;
   }
   return customerModel;
  }

  public void Create(Strcustr strcustr)
  {
    // Only the exact string "True" marks the customer inactive, so "true" or null clears the date.
    // Each save of an inactive customer stamps InactiveDate with today's local date, replacing any
    // earlier value.
    if(strcustr.inActive == "True")
   {
    strcustr.InactiveDate = LocalDate.FromDateTime(DateTime.Now);
    }
    else
    {
     strcustr.InactiveDate = null;
    }
   
   // Create and Update share the same steps and both go through Upsert.
   GetStrCustrRepository().Upsert(strcustr);
  }

  public void Update(Strcustr strcustr)
  {
   if(strcustr.inActive == "True")
   {
    strcustr.InactiveDate = LocalDate.FromDateTime(DateTime.Now);
    }
    else
    {
     strcustr.InactiveDate = null;
    }
   GetStrCustrRepository().Upsert(strcustr);
  }

  public void UpdateCustomerInactiveDate(DateTime inactiveDate, string custcode)
  {
   GetStrCustrRepository().InactiveCustomerUpdate(inactiveDate, custcode);
  }


  public void SaveCustomerAddressBook(Address address)
  {
   // The transaction spans only the repository save below and is disposed when the using block
   // ends.
   using (IDbContextTransaction tx = _ctx.Database.BeginTransaction())
   {
    try
    {
     // If either default flag is 1, the address becomes default for its type. Otherwise
     // Isdefaultfortype keeps whatever value it arrived with.
     if (address.isDefaultBilling == 1 || address.isDefaultShipping == 1)
     {
      address.Isdefaultfortype = 1;
     }
     // A null or empty name falls back to the suburb.
     address.Addressname = string.IsNullOrEmpty(address.Addressname) ? address.Suburb : address.Addressname;
     GetStrCustrRepository().SaveCustomerAddressBook(address);
     tx.Commit();
    }
    catch (Exception ex)
    {
     // Any failure from the save or the commit rolls back the transaction and is thrown again to
     // the caller.
     tx.Rollback();
     throw ex;
    }
   }
  }
  public void ChangeStatus(string custcode,int inActive)
  {
    GetStrCustrRepository().updateCustomerUpdate(custcode,inActive);
  }
  /// <summary>
  /// This overload takes an Oxcsendr and saves it without the transaction or defaulting used above.
  /// </summary>
  public void SaveCustomerAddressBook1(Oxcsendr oxcsendr)
  {
   GetStrCustrRepository().SaveCustomerAddressBook(oxcsendr);
  }
  public List<Address> GetCustomerAddressList(string custCode)
  {
   return GetStrCustrRepository().GetCustomerAddressList(custCode);
  }  
  public List<Oxcsendr> GetCustomerAddressList1(string custCode)
  {
   return GetStrCustrRepository().GetCustomerAddressList1(custCode);
  }

  public List<Oxcconne> GetConsignmentListByCustomerCode(long customerRecNo)
  {
   return GetStrCustrRepository().GetConsignmentListByCustomerCode(customerRecNo);
  }
  public void saveCustomerBudget(CustomerBudget budget)
  {
   GetStrCustrRepository().saveCustomerBudget(budget);
  }
  public List<CustomerBudget> GetCustomerBudget(string custCode)
  {
   return GetStrCustrRepository().GetCustomerBudget(custCode);
  }
  public byte[] GetExportCustomerRelationshipReport(string year, string month)
  {
   // Convert.ToInt32 throws FormatException on a non-numeric year and turns a null year into 0.
   // The month string is passed through unchanged.
   return new CustomerRelationshipReportExcel(_ctx).Execute(Convert.ToInt32(year), month);
  }
  
  public void CreateCustomerNotes(Customernote customernote)
  {
   customernote.CreationDate = NodaTime.LocalDateTime.FromDateTime(DateTime.Now);
   // Note must be non-null. Only "\n" is replaced, so for "a\r\nb" the stored text is "a\r<Br>b".
   customernote.Note = customernote.Note.Replace("\n", "<Br>");
   // RecNo above 0 updates an existing note, while 0 or below creates one. Both branches set the
   // creator to the current user and CreationDate to now, so an update overwrites the original
   // creation details.
   if (customernote.RecNo > 0)
   {
    customernote.CreatedByUserId = _signedInUserPrivilege.userId;
    GetStrCustrRepository().UpdateCustomerNotes(customernote);
   }
   else
   {
    customernote.CreationDate = NodaTime.LocalDateTime.FromDateTime(DateTime.Now);
    customernote.CreatedByUserId = _signedInUserPrivilege.userId;
    GetStrCustrRepository().CreateCustomerNotes(customernote);
   }

  }

  public void DeleteLeadNoteByRecNo(long recNo)
  {
   // The record number is passed to the repository's DeletecustomerByrecNo unchanged.
   GetStrCustrRepository().DeletecustomerByrecNo(recNo);
  }

  public List<Customernote> GetCustomerNotesList(string custCode,string orderBy)
  {
   return GetStrCustrRepository().GetCustomerNotesListByCustCode(custCode,orderBy);
  }
 }
}
