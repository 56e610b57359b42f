/*
 * Forwards Oxvveche vehicle lookups by fleet number, creates and updates to the repository from
 * GetOxvvecheRepository. It also offers registration and trailer checks, each a single repository
 * call. The stored user privilege is not read here.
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
 public class OxvvecheManager : RootManager
 {
  public OxvvecheManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public Oxvveche Get(string fleetNo)
  {
   return GetOxvvecheRepository().Get(fleetNo);
  }
  
  public void Create(Oxvveche oxvveche)
  {
   GetOxvvecheRepository().Create(oxvveche);
  }

  public void Update(Oxvveche oxvveche)
  {
   GetOxvvecheRepository().Update(oxvveche);
  }
  public Oxvveche GetRegoVechicle(string rego)
  {
   return GetOxvvecheRepository().GetRego(rego);
  }

  public Oxvveche CheckTrailer(string rego)
  {
   return GetOxvvecheRepository().CheckTrailer(rego);
  }

  /// <summary>
  /// GetRegoVechicle above and this method both call the same repository GetRego with their string
  /// argument.
  /// </summary>
  public Oxvveche GetRego(string fleetNo)
  {
   return GetOxvvecheRepository().GetRego(fleetNo);
  }
 }
}
