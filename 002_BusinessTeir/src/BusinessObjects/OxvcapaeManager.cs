/*
 * Forwards Oxvcapae lookups, creates and updates to the repository from GetOxvcapaeRepository, and
 * adds a volume lookup by fleet number. The constructor stores the user privilege, which is never
 * read.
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
 public class OxvcapaeManager : RootManager
 {
  public OxvcapaeManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  /// <summary>
  /// The integer is passed through to the repository's Get as the lookup key.
  /// </summary>
  public Oxvcapae Get(int MaxItems)
  {
   return GetOxvcapaeRepository().Get(MaxItems);
  }
  
  public void Create(Oxvcapae oxvcapae)
  {
   GetOxvcapaeRepository().Create(oxvcapae);
  }

  public void Update(Oxvcapae oxvcapae)
  {
   GetOxvcapaeRepository().Update(oxvcapae);
  }

  /// <summary>
  /// Wraps the repository's GetVolume, passing the fleet number unchanged.
  /// </summary>
  public Oxvcapae GetVechicleVolume(string fleet_no)
  {
   return GetOxvcapaeRepository().GetVolume(fleet_no);
  }
 }
}
