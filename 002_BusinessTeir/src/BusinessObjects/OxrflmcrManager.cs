/*
 * Forwards Oxrflmcr list, lookup, create and update requests unchanged to the repository from
 * GetOxrflmcrRepository. Single records are fetched by the FlCode string. The constructor stores
 * the signed-in user's privilege, but none of these methods read it.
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
 public class OxrflmcrManager : RootManager
 {
  public OxrflmcrManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxrflmcrListEnvelope GetListEnvelope(OxrFlmcrListHelper listHelper)
  {
   // A null helper becomes a default-constructed one before the repository call; GetList below
   // applies the same rule.
   if(listHelper == null) listHelper = new OxrFlmcrListHelper();
   return GetOxrflmcrRepository().GetListEnvelope(listHelper);
  }

  public IList<Oxrflmcr> GetList(OxrFlmcrListHelper listHelper)
  {
   if(listHelper == null) listHelper = new OxrFlmcrListHelper();
   return GetOxrflmcrRepository().GetList(listHelper);
  }
  
  public Oxrflmcr Get(string FlCode)
  {
   return GetOxrflmcrRepository().Get(FlCode);
  }
  
  public void Create(Oxrflmcr oxrflmcr)
  {
   GetOxrflmcrRepository().Create(oxrflmcr);
  }

  public void Update(Oxrflmcr oxrflmcr)
  {
   GetOxrflmcrRepository().Update(oxrflmcr);
  }
 }
}
