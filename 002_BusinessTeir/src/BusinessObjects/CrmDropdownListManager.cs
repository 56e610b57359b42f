/*
 * Business-layer access to CRM dropdown entries: each method forwards a read, status change, sort
 * or save to the repository returned by GetCrmDropdownListRepository. The constructor stores the
 * signed-in user's privilege for later use. Most methods pass their arguments through unchanged;
 * only UpdateSortOrder and Create add logic of their own.
 */
using System.Collections.Generic;
using BusinessTeir.Framework.Utils;
using EntityModel.Models;

namespace BusinessTeir.BusinessObjects
{
    public class CrmDropdownListManager : RootManager
    {
        public CrmDropdownListManager(SignedInUserPrivilege signedInUserPrivilege)
        {
            _signedInUserPrivilege = signedInUserPrivilege;
        }
        /// <summary>
        /// The isActiveIn filter is passed through as a string, untouched, as in the other list
        /// getters.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownValuesForLeadEntity(string isActiveIn)
        {
            return GetCrmDropdownListRepository().GetDropdownValuesForLeadEntityBySupplierRecNo(isActiveIn);
        }

        public List<Crmdropdownlist> GetDropdownValuesForDealEntity(string isActiveIn)
        {
            return GetCrmDropdownListRepository().GetDropdownValuesForDealEntityBySupplierRecNo(isActiveIn);
        }

        public List<Crmdropdownlist> GetDropdownValuesForTaskEntity(string isActiveIn)
        {
            return GetCrmDropdownListRepository().GetDropdownValuesForTaskEntityBySupplierRecNo(isActiveIn);
        }

        public List<Crmdropdownlist> GetDropdownValuesForCallEntity(string isActiveIn)
        {
            return GetCrmDropdownListRepository().GetDropdownValuesForCallEntityBySupplierRecNo(isActiveIn);
        }

        /// <summary>
        /// Unlike the per-entity getters, the caller chooses both the entity and the field.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownListForEntityFieldName(string isActiveIn, string entity, string fieldName)
        {
            return GetCrmDropdownListRepository().GetDropdownListForEntityFieldname(isActiveIn, entity, fieldName);
        }

        public List<Crmdropdownlist> GetDropdownValuesForActivityEntity(string isActiveIn)
        {
            return GetCrmDropdownListRepository().GetDropdownValuesForActivityEntity(isActiveIn);
        }

        public void ChangeStatus(long recNo, int isActive)
        {
            GetCrmDropdownListRepository().ChangeStatus(recNo, isActive);
        }

        public void UpdateSortOrder(List<Crmdropdownlist> crmDropdownList)
        {
            // Positions start at 1 and follow list order: for [A, B, C] the repository receives
            // (A.Recno, 1), (B.Recno, 2), (C.Recno, 3).
            int i = 1;
            foreach (Crmdropdownlist dropdowns in crmDropdownList)
            {
                // Each entry is written by its own repository call; an empty list writes nothing.
                GetCrmDropdownListRepository().UpdateSortOrder((long)dropdowns.Recno, i);
                i++;
            }
        }

        public void Create(Crmdropdownlist crmDropdownList)
        {
            // Acts as a save: a positive Recno marks an existing row and goes to Update, while
            // zero or a negative value creates a new one.
            if (crmDropdownList.Recno > 0)
                Update(crmDropdownList);
            else
                GetCrmDropdownListRepository().Create(crmDropdownList);
        }

        public void Update(Crmdropdownlist crmDropdownList)
        {
            GetCrmDropdownListRepository().Update(crmDropdownList);
        }
    }
}
