/*
 * Business-layer class that passes StxInfor list, lookup, create and update calls straight to the
 * StxInfor repository obtained from RootManager, with no validation of its own. The constructor
 * sets the signed-in user's privilege on the field inherited from RootManager before any
 * repository call. Both list methods put a default StxInforListHelper in place of null, so the
 * repository never receives a null helper.
 */
using BusinessTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;
using EntityModel;
using EntityModel.Models;
using System.Collections.Generic;

namespace BusinessTeir.BusinessObjects
{
    public class StxInforManager : RootManager
    {
        public StxInforManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            this._signedInUserPrivilege = signedInUserPrivilege;
        }

        public StxInforListEnvelope GetListEnvelope(StxInforListHelper listHelper)
        {
            if (listHelper == null) listHelper = new StxInforListHelper();
            return this.GetStxInforRepository().GetListEnvelope(listHelper);
        }

        public IList<Stxinfor> GetList(StxInforListHelper listHelper)
        {
            if (listHelper == null) listHelper = new StxInforListHelper();
            return this.GetStxInforRepository().GetList(listHelper);
        }

        public Stxinfor Get(string srcType)
        {
            return this.GetStxInforRepository().Get(srcType);
        }

        public void Create(Stxinfor stxinfor)
        {
            this.GetStxInforRepository().Create(stxinfor);
        }

        public void Update(Stxinfor stxinfor)
        {
            this.GetStxInforRepository().Update(stxinfor);
        }

        /// <summary>
        /// Returns the StxInfor repository's dropdown envelope; it takes no list helper, so no
        /// filtering or paging options reach the repository.
        /// </summary>
        public StxInforListEnvelope GetglDepartmentDropdownList()
        {
            return this.GetStxInforRepository().GetDropdownList();
        }
    }
}
