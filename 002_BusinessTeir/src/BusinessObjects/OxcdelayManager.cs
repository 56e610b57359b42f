/*
 * Reads, creates and updates Oxcdelay records through the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcdelayManager : RootManager
	{

		public OxcdelayManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}

		/// <summary>
		/// Records are looked up by their description text.
		/// </summary>
		public Oxcdelay Get(string DelayDesc)
		{
			return GetOxcdelayRepository().Get(DelayDesc);
		}
		public void Create(Oxcdelay oxcdelay)
		{

			GetOxcdelayRepository().Create(oxcdelay);
		}

		public void Update(Oxcdelay oxcdelay)
		{
			GetOxcdelayRepository().Update(oxcdelay);
		}

	}
}
