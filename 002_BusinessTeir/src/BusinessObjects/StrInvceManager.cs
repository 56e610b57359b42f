/*
 * Forwards Strinvce list, lookup, create and update requests to the repository from
 * GetStrInvceRepository. Single records are fetched by integer document number. The plain list
 * also takes a customer code, passed through with the helper. The stored user privilege is not
 * read here.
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
 public class StrInvceManager : RootManager
 {
  public StrInvceManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public StrinvceListEnvelope GetListEnvelope(StrInvceListHelper listHelper)
  {
   // A null helper becomes a default-constructed one before either list call, so the repository
   // never receives null for it.
   if(listHelper == null) listHelper = new StrInvceListHelper();
   return GetStrInvceRepository().GetListEnvelope(listHelper);
  }

  public IList<Strinvce> GetList(StrInvceListHelper listHelper, string custcode)
  {
   if(listHelper == null) listHelper = new StrInvceListHelper();
   return GetStrInvceRepository().GetList(listHelper,custcode);
  }
  
  public Strinvce Get(int docNo)
  {
   return GetStrInvceRepository().Get(docNo);
  }
  
  public void Create(Strinvce strinvce)
  {
   GetStrInvceRepository().Create(strinvce);
  }

  public void Update(Strinvce strinvce)
  {
   GetStrInvceRepository().Update(strinvce);
  }
 }
}
