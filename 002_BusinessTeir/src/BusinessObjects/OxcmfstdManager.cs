/*
 * Forwards Oxcmfstd lookups by integer document number, creates and updates straight to the
 * repository from GetOxcmfstdRepository, after storing the signed-in user's privilege in the base
 * class field that these methods never read.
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
 public class OxcmfstdManager : RootManager
 {
  public OxcmfstdManager(SignedInUserPrivilege signedInUserPrivilege)
  {
   _signedInUserPrivilege = signedInUserPrivilege;
  }
 
  public Oxcmfstd Get(int DocNo)
  {
   return GetOxcmfstdRepository().Get(DocNo);
  }
  
  public void Create(Oxcmfstd oxcmfstd)
  {
   GetOxcmfstdRepository().Create(oxcmfstd);
  }

  public void Update(Oxcmfstd oxcmfstd)
  {
   GetOxcmfstdRepository().Update(oxcmfstd);
  }
 }
}
