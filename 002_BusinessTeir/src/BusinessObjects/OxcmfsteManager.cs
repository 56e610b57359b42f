/*
 * Exposes Oxcmfste manifest queries and writes, each delegating in one call to the repository from
 * GetOxcmfsteRepository with its arguments passed through unchanged. Queries filter by route and
 * depot code, driver, manifest number, depot, fleet number or document number. Some public methods
 * use different names from the repository methods they call. The stored user privilege is not
 * consulted anywhere in this class.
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
 public class OxcmfsteManager : RootManager
 {
  public OxcmfsteManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public List<Oxcmfste> GetManifestByRegoNumberLoading(string route_code, string depot_code)
  {
   return GetOxcmfsteRepository().GetManifestByRegoNumberLoading(route_code, depot_code);
  }
  public List<Oxcmfste> GetManifestByDriver(string driver)
  {
   return GetOxcmfsteRepository().GetManifestByDriver(driver);
  }

  /// <summary>
  /// Despite the name, this returns the matching Oxcmfste record itself, not a boolean; whatever
  /// the repository returns for the manifest number is passed back as is.
  /// </summary>
  public Oxcmfste IsManifestLoadingSubmitted(string man_no)
  {
   return GetOxcmfsteRepository().IsManifestLoadingSubmitted(man_no);
  }
  
  public List<Oxcmfste> GetManifestByRegoNumberUnLoading( string route_code, string depot_code)
  {
   return GetOxcmfsteRepository().GetManifestByRegoNumberUnLoading( route_code, depot_code);
  }

  public List<Oxcmfste> CheckManValid(string route_code, string depot_code)
  {
   return GetOxcmfsteRepository().CheckManValid(route_code, depot_code);
  }
  
  public List<Oxcmfste> GetCurrentActivities(string depot_code)
  {
   return GetOxcmfsteRepository().GetCurrentActivities(depot_code);
  }
  
  public Oxcmfste Get(int DocNo)
  {
   return GetOxcmfsteRepository().Get(DocNo);
  }

  public void Create(Oxcmfste oxcmfste)
  {
   GetOxcmfsteRepository().Create(oxcmfste);
  }

  public void Update(Oxcmfste oxcmfste)
  {
   GetOxcmfsteRepository().Update(oxcmfste);
  }

  /// <summary>
  /// Calls the repository's GetManifest with the fleet number; the public name differs from the
  /// repository method it wraps.
  /// </summary>
  public Oxcmfste GetActiveManifest(string fleet_no)
  {
   return GetOxcmfsteRepository().GetManifest(fleet_no);
  }

  /// <summary>
  /// Forwards to the repository's GetJobs and returns a single Oxcmfste for the document number.
  /// </summary>
  public Oxcmfste GetManifestJobs(int doc_no)
  {
   return GetOxcmfsteRepository().GetJobs(doc_no);
  }

  /// <summary>
  /// Passes the whole entity to the repository's Status method and returns nothing to the caller.
  /// </summary>
  public void Status(Oxcmfste oxcmfste)
  {
   GetOxcmfsteRepository().Status(oxcmfste);
  }
 }
}
