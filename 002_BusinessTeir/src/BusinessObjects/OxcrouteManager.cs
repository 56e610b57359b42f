/*
 * Wraps the Oxcroute repository for paged or plain listing, lookup by integer document number,
 * create, update and a route-code validity check. Every call goes straight to
 * GetOxcRouteRepository without extra logic, and the signed-in user's privilege is stored but
 * never read here.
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
 public class OxcrouteManager : RootManager
 {
  public OxcrouteManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxcrouteListEnvelope GetListEnvelope(OxcRouteListHelper listHelper)
  {
   // A null helper is swapped for a default one before the call; GetList repeats this guard.
   if(listHelper == null) listHelper = new OxcRouteListHelper();
   return GetOxcRouteRepository().GetListEnvelope(listHelper);
  }

  public IList<Oxcroute> GetList(OxcRouteListHelper listHelper)
  {
   if(listHelper == null) listHelper = new OxcRouteListHelper();
   return GetOxcRouteRepository().GetList(listHelper);
  }
  
  public Oxcroute Get(int DocNo)
  {
   return GetOxcRouteRepository().Get(DocNo);
  }
  
  public void Create(Oxcroute oxcroute)
  {
   GetOxcRouteRepository().Create(oxcroute);
  }

  public void Update(Oxcroute oxcroute)
  {
   GetOxcRouteRepository().Update(oxcroute);
  }

  /// <summary>
  /// Returns whatever Oxcroute the repository finds for the route code, so callers decide validity
  /// from that result.
  /// </summary>
  public Oxcroute CheckRouteValid(string route_code)
  {
   return GetOxcRouteRepository().CheckRouteValid(route_code);
  }
 }
}
