/*
 * Forwards Oxcrleve list, lookup, create and update requests unchanged to the repository returned
 * by the inherited GetOxcRleveRepository accessor. Single records are fetched by risk code. The
 * constructor stores the signed-in user's privilege in the base class field, but none of these
 * methods read it.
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
 public class OxcRleveManager : RootManager
 {
  public OxcRleveManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public OxcrleveListEnvelope GetListEnvelope(OxcRleveListHelper listHelper)
  {
   // A null helper becomes a default-constructed one, so listing with no filter still passes an
   // instance to the repository; GetList does the same.
   if(listHelper == null) listHelper = new OxcRleveListHelper();
   return GetOxcRleveRepository().GetListEnvelope(listHelper);
  }

  public IList<Oxcrleve> GetList(OxcRleveListHelper listHelper)
  {
   if(listHelper == null) listHelper = new OxcRleveListHelper();
   return GetOxcRleveRepository().GetList(listHelper);
  }
  
  public Oxcrleve Get(string riskCode)
  {
   return GetOxcRleveRepository().Get(riskCode);
  }
  
  public void Create(Oxcrleve oxcrleve)
  {
   GetOxcRleveRepository().Create(oxcrleve);
  }

  public void Update(Oxcrleve oxcrleve)
  {
   GetOxcRleveRepository().Update(oxcrleve);
  }
 }
}
