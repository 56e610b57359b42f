/*
 * Read-only access to Oxvdepor depot data through the repository from GetOxvdeporeRepository: a
 * filtered envelope, a single depot by code, and an unfiltered dropdown envelope. Nothing is
 * written.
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
 public class OxvdeporeManager : RootManager
 {
  public OxvdeporeManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxvdeporeListEnvelope GetListEnvelope(OxvdeporeListHelper listHelper)
  {
   // A null helper becomes a default-constructed one so the repository always receives an
   // instance.
   if(listHelper == null) listHelper = new OxvdeporeListHelper();
   return GetOxvdeporeRepository().GetListEnvelope(listHelper);
  }

  public Oxvdepor GetDepot(string depot)
  {
   return GetOxvdeporeRepository().GetDepot(depot);
  }
  
  /// <summary>
  /// Takes no filter; the repository decides what the dropdown envelope contains.
  /// </summary>
  public OxvdeporeListEnvelope GetDropdownList()
  {   
   return GetOxvdeporeRepository().GetDropdownList();
  }
 }
}
