/*
 * Forwards Oxrcuber list, lookup, create and update requests unchanged to the repository returned
 * by GetOxrcuberRepository. Single records are fetched by customer code, which StrCustrManager.Get
 * also uses to read the cube value. The stored user privilege is not read here.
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
 public class OxrcuberManager : RootManager
 {
  public OxrcuberManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxrcuberListEnvelope GetListEnvelope(OxrCuberListHelper listHelper)
  {
   // A null helper becomes a default-constructed one so the repository always gets an instance;
   // GetList repeats the guard.
   if(listHelper == null) listHelper = new OxrCuberListHelper();
   return GetOxrcuberRepository().GetListEnvelope(listHelper);
  }

  public IList<Oxrcuber> GetList(OxrCuberListHelper listHelper)
  {
   if(listHelper == null) listHelper = new OxrCuberListHelper();
   return GetOxrcuberRepository().GetList(listHelper);
  }
  
  public Oxrcuber Get(string CustCode)
  {
   return GetOxrcuberRepository().Get(CustCode);
  }
  
  public void Create(Oxrcuber oxrcuber)
  {
   GetOxrcuberRepository().Create(oxrcuber);
  }

  public void Update(Oxrcuber oxrcuber)
  {
   GetOxrcuberRepository().Update(oxrcuber);
  }
 }
}
