/*
 * Forwards Stxchrtr list, lookup, create and update requests unchanged to the repository from
 * GetStxChrtrRepository, keyed by account number for single records. It also offers an unfiltered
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
 public class StxChrtrManager : RootManager
 {
  public StxChrtrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public StxchrtrListEnvelope GetListEnvelope(StxChrtrListHelper listHelper)
  {
   // A null helper is replaced by a default-constructed one; GetList repeats this so the
   // repository always receives an instance.
   if(listHelper == null) listHelper = new StxChrtrListHelper();
   return GetStxChrtrRepository().GetListEnvelope(listHelper);
  }

  public IList<Stxchrtr> GetList(StxChrtrListHelper listHelper)
  {
   if(listHelper == null) listHelper = new StxChrtrListHelper();
   return GetStxChrtrRepository().GetList(listHelper);
  }
  
  public Stxchrtr Get(string acctNo)
  {
   return GetStxChrtrRepository().Get(acctNo);
  }
  
  public void Create(Stxchrtr stxchrtr)
  {
   GetStxChrtrRepository().Create(stxchrtr);
  }

  public void Update(Stxchrtr stxchrtr)
  {
   GetStxChrtrRepository().Update(stxchrtr);
  }

  /// <summary>
  /// Wraps the repository's parameterless GetDropdownList under a different public name.
  /// </summary>
  public StxchrtrListEnvelope GetglAccountDropdownList()
  {
   return GetStxChrtrRepository().GetDropdownList();
  }
 }
}
