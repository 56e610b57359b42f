/*
 * Forwards Oxvdrivr lookups by driver code, creates and updates straight to the repository from
 * GetOxvdrivrRepository, after storing the signed-in user's privilege in the base class field that
 * these methods never read.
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
 public class OxvdrivrManager : RootManager
 {
  public OxvdrivrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public Oxvdrivr Get(string driverCode)
  {
   return GetOxvdrivrRepository().Get(driverCode);
  }
  
  public void Create(Oxvdrivr oxvdrivr)
  {
   GetOxvdrivrRepository().Create(oxvdrivr);
  }

  public void Update(Oxvdrivr oxvdrivr)
  {
   GetOxvdrivrRepository().Update(oxvdrivr);
  }
 }
}
