/*
 * Forwards Oxcsertr lookups by service type string, creates and updates directly to the repository
 * from GetOxcSertrRepository, after storing the signed-in user's privilege in the base class field
 * that these methods never read.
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
 public class OxcsertrManager : RootManager
 {
  public OxcsertrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public Oxcsertr Get(string serviceType)
  {
   return GetOxcSertrRepository().Get(serviceType);
  }
  
  public void Create(Oxcsertr oxcsertr)
  {
   GetOxcSertrRepository().Create(oxcsertr);
  }

  public void Update(Oxcsertr oxcsertr)
  {
   GetOxcSertrRepository().Update(oxcsertr);
  }
 }
}
