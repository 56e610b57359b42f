/*
 * Forwards Oxvshede lookups by document number, creates and updates to the repository from
 * GetOxvshedeRepository, and adds a carrier lookup for a fleet on a given date. No method reads
 * the stored user privilege.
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
 public class OxvshedeManager : RootManager
 {
  public OxvshedeManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public Oxvshede Get(int docNo)
  {
   return GetOxvshedeRepository().Get(docNo);
  }

  /// <summary>
  /// Passes the fleet and the NodaTime LocalDate unchanged to the repository's GetCarrier; what
  /// counts as active is decided there.
  /// </summary>
  public Oxvshede GetActiveCarrier(string fleet, NodaTime.LocalDate date)
  {
   return GetOxvshedeRepository().GetCarrier(fleet,date);
  }
  
  public void Create(Oxvshede oxvshede)
  {
   GetOxvshedeRepository().Create(oxvshede);
  }

  public void Update(Oxvshede oxvshede)
  {
   GetOxvshedeRepository().Update(oxvshede);
  }
 }
}
