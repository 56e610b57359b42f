/*
 * Reads, creates and updates Oxcjobtr records through the matching repository.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel.Models;
using System.Dynamic;

namespace BusinessTeir.BusinessObjects
{
	public class OxcjobtManager : RootManager
	{

		public OxcjobtManager(SignedInUserPrivilege signedInUserPrivilege)
		{
			_signedInUserPrivilege = signedInUserPrivilege;
		}

		/// <summary>
		/// Looks up the record by its job type code.
		/// </summary>
		public Oxcjobtr Get(string jobType)
		{
			return GetOxcjobtRepository().Get(jobType);
		}
		public void Create(Oxcjobtr oxcjobtr)
		{

			GetOxcjobtRepository().Create(oxcjobtr);
		}

		public void Update(Oxcjobtr oxcjobtr)
		{
			GetOxcjobtRepository().Update(oxcjobtr);
		}

	}
}
