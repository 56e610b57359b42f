/*
 * Forwards Oxcrlcur list, lookup, create and update requests unchanged to the repository returned
 * by the inherited GetOxcRlcurRepository accessor. Single records are fetched by customer code.
 * The constructor stores the signed-in user's privilege in the base class field, but no method
 * here reads it.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using log4net;
using System.Collections.Generic;
using DAOTeir.Repository;
using Cytenia.DataAccessLayer;

namespace BusinessTeir.BusinessObjects
{ 
 public class OxcRlcurManager : RootManager
 {
  public OxcRlcurManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxcrlcurListEnvelope GetListEnvelope(OxcRlcurListHelper listHelper)
  {
   // A null helper is replaced with a default-constructed one, so the repository always receives
   // an instance; GetList below applies the same rule.
   if(listHelper == null) listHelper = new OxcRlcurListHelper();
   return GetOxcRlcurRepository().GetListEnvelope(listHelper);
  }

  public IList<Oxcrlcur> GetList(OxcRlcurListHelper listHelper)
  {
   if(listHelper == null) listHelper = new OxcRlcurListHelper();
   return GetOxcRlcurRepository().GetList(listHelper);
  }
  
  public Oxcrlcur Get(string CustCode)
  {
   return GetOxcRlcurRepository().Get(CustCode);
  }
  
  public void Create(Oxcrlcur oxcRlcur)
  {
   GetOxcRlcurRepository().Create(oxcRlcur);
  }

  public void Update(Oxcrlcur oxcRlcur)
  {
   GetOxcRlcurRepository().Update(oxcRlcur);
  }
 }
}
