/*
 * Forwards Oxrflpce list, lookup, create and update requests unchanged to the repository from
 * GetOxrflpceRepository. Single records are fetched by customer code, the same key
 * StrCustrManager.Get uses to fill a customer's flCode. The stored user privilege goes unused
 * here.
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
 public class OxrflpceManager : RootManager
 {
  public OxrflpceManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxrflpceListEnvelope GetListEnvelope(oxrFlpceListHelper listHelper)
  {
   // A null helper becomes a default-constructed oxrFlpceListHelper; GetList below repeats this
   // guard.
   if(listHelper == null) listHelper = new oxrFlpceListHelper();
   return GetOxrflpceRepository().GetListEnvelope(listHelper);
  }

  public IList<Oxrflpce> GetList(oxrFlpceListHelper listHelper)
  {
   if(listHelper == null) listHelper = new oxrFlpceListHelper();
   return GetOxrflpceRepository().GetList(listHelper);
  }
  
  public Oxrflpce Get(string CustCode)
  {
   return GetOxrflpceRepository().Get(CustCode);
  }
  
  public void Create(Oxrflpce oxrflpce)
  {
   GetOxrflpceRepository().Create(oxrflpce);
  }

  public void Update(Oxrflpce oxrflpce)
  {
   GetOxrflpceRepository().Update(oxrflpce);
  }
 }
}
