/*
 * Forwards Strtermr list, lookup, create and update requests unchanged to the repository from
 * GetStrTermrRepository, keyed by terms code for single records. It also offers an unfiltered
 * dropdown envelope. The stored user privilege is never read.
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
 public class StrTermrManager : RootManager
 {
  public StrTermrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public StrtermrListEnvelope GetListEnvelope(StrTermrListHelper listHelper)
  {
   // A null helper is replaced by a default-constructed one; GetList repeats this so the
   // repository always receives an instance.
   if(listHelper == null) listHelper = new StrTermrListHelper();
   return GetStrTermrRepository().GetListEnvelope(listHelper);
  }

  public IList<Strtermr> GetList(StrTermrListHelper listHelper)
  {
   if(listHelper == null) listHelper = new StrTermrListHelper();
   return GetStrTermrRepository().GetList(listHelper);
  }
  
  public Strtermr Get(string termsCode)
  {
   return GetStrTermrRepository().Get(termsCode);
  }
  
  public void Create(Strtermr strtermr)
  {
   GetStrTermrRepository().Create(strtermr);
  }

  public void Update(Strtermr strtermr)
  {
   GetStrTermrRepository().Update(strtermr);
  }
  /// <summary>
  /// Takes no filter; the repository decides which terms the dropdown envelope holds.
  /// </summary>
  public StrtermrListEnvelope GetDropdownList()
  {
   return GetStrTermrRepository().GetDropdownList();
   }
 }
}
