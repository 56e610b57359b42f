/*
 * Forwards Oxcuserr lookups by integer document number, creates and updates straight to the
 * repository from GetOxcUserrRepository, after storing the signed-in user's privilege in the base
 * class field that these methods never read.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using log4net;
using DAOTeir.Repository;
using Cytenia.DataAccessLayer;

namespace BusinessTeir.BusinessObjects
{ 
 public class OxcUserrManager : RootManager
 {
  public OxcUserrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public Oxcuserr Get(int docNo)
  {
   return GetOxcUserrRepository().Get(docNo);
  }
  
  public void Create(Oxcuserr oxcuserr)
  {
   GetOxcUserrRepository().Create(oxcuserr);
  }

  public void Update(Oxcuserr oxcuserr)
  {
   GetOxcUserrRepository().Update(oxcuserr);
  }
 }
}
