/*
 * Reads, creates and updates Oxciteme records, and fetches an article's volume, by delegating each
 * call to the repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcitemeManager : RootManager
	{
		public OxcitemeManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}

		public Oxciteme Get(int lineId)
		{
			return GetOxcitemeRepository().Get(lineId);
		}

		public void Create(Oxciteme oxciteme)
		{

			GetOxcitemeRepository().Create(oxciteme);
		}

		public void Update(Oxciteme oxciteme)
		{
			GetOxcitemeRepository().Update(oxciteme);
		}

        /// <summary>
        /// Delegates to the repository's GetVolume using the article id.
        /// </summary>
        public Oxciteme GetArticleVolume(string articleId)
        {
            return GetOxcitemeRepository().GetVolume(articleId);
        }
    }
}
