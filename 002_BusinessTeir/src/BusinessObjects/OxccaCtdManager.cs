/*
 * Wraps the Oxccactd repository: get, create, update and summary writes, plus queries for a
 * manifest's loading and unloading details and their start records.
 */
using BusinessTeir.Framework.Utils;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class OxccaCtdManager : RootManager
    {
        public OxccaCtdManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }

        public Oxccactd Get(int Id)
        {
            return GetOxccaCtdRepository().Get(Id);
        }
        public void Create(Oxccactd oxccactd)
        {

            GetOxccaCtdRepository().Create(oxccactd);
        }

        public void Update(Oxccactd oxccactd)
        {
            GetOxccaCtdRepository().Update(oxccactd);
        }

        /// <summary>
        /// Delegates to the repository's Summary method.
        /// </summary>
        public void AddSummary(Oxccactd oxccactd)
        {
            GetOxccaCtdRepository().Summary(oxccactd);
        }

        /// <summary>
        /// Loading and unloading summaries are looked up by manifest number as text.
        /// </summary>
        public Manifestsummary GetLoadingDetails(string manNo)
        {
            return GetOxccaCtdRepository().GetLoadingDetails(manNo);
        }

        public Manifestsummary GetUnloadingDetails(string manNo)
        {
            return GetOxccaCtdRepository().GetUnloadingDetails(manNo);
        }
        /// <summary>
        /// Loading and unloading start records are looked up by integer doc number instead.
        /// </summary>
        public Oxccactd GetLoadingStart(int doc_no)
        {
            return GetOxccaCtdRepository().GetLoadingStart(doc_no);
        }
        public Oxccactd GetUnloadingStart(int doc_no)
        {
            return GetOxccaCtdRepository().GetUnloadingStart(doc_no);
        }
    }
}
