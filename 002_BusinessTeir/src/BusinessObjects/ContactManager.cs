/*
 * Manages contacts together with the login user and role records tied to them through the
 * contact's UserId. Reads go straight to the contact repository. ChangeStatus, Update and
 * new-contact creation run in a transaction on the shared _ctx, roll back on any exception and
 * rethrow a generic Exception with a fixed message. Create first updates or creates the user and
 * role records, then sends an existing contact to Update or inserts a new one.
 */
using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using DAOTeir.ListHelpers;
using DAOTeir.ListEnvelopes;
using EntityModel.Models;
using DAOTeir;
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessTeir;
namespace BusinessTeir.BusinessObjects
{
    public class ContactManager : RootManager
    {
        public ContactManager(SignedInUserPrivilege signedInUserPrivilege)
        {
           _signedInUserPrivilege = signedInUserPrivilege;
        }

        public ContactGridListEnvelope GetGridListEnvelope(ContactListHelper listHelper)
        {
                return this.GetContactRepository().GetGridListEnvelope(listHelper);
        }

        public IList<Contact> GetList(ContactListHelper listHelper)
        {
            return this.GetContactRepository().GetList(listHelper);
        }

        public Contact GetByRecNo(long? RecNo)
        {
            return this.GetContactRepository().GetByRecNo(RecNo);
        }

        public void ChangeStatus(long recNo, int status)
        {
               using (var trans=_ctx.Database.BeginTransaction())
               {
               try
              {
               this.GetContactRepository().ChangeStatus(recNo, status);
               trans.Commit();
               }
               catch (Exception)
            {
              trans.Rollback();
               // The rethrown exception carries only this message, and the original error is not
               // attached as its inner exception.
               throw new Exception("Problem while update contact status.");
            }
               }
        }

        public List<Contact> ContactListByCustomerRecNo(string custCode)
        {
            return GetContactRepository().GetAllByCustomerRecNo(custCode);
        }

        public void ChangeMainContact(long recNo)
        {
            // An unknown recNo returns a null contact, and reading CustCode then throws.
            var contact = this.GetContactRepository().GetByRecNo(recNo);
            // The update for all contacts with this customer code runs before the update on recNo
            // itself, so the change to this one contact is applied last.
            GetContactRepository().UpdateMainContactByCustomerRecNo(contact.CustCode);
            GetContactRepository().UpdateMainContact(recNo);
        }

        public void Create(Contact contact)
        {
           // Only new contacts (Recno 0 or less) open a transaction here. For an existing contact
           // trans stays null, which using accepts, and the contact is saved in Update's own
           // transaction.
           using (var trans = contact.Recno > 0 ? null : _ctx.Database.BeginTransaction())
           {
           // A null or empty UserId skips both the user step and the role step. Otherwise the user
           // row for that id is updated in place or created from the contact's name, depot and
           // password.
           if(!string.IsNullOrEmpty(contact.UserId)){
            var existigUser =GetIgxxusereRepository().Get(contact.UserId);
            if(existigUser!=null)
            {
                existigUser.UserId=contact.UserId;
                existigUser.UserName=contact.name;
                existigUser.DepotCode=contact.depot;
                existigUser.PassCode=contact.password;
               GetIgxxusereRepository().Update(existigUser);
            }
            else
            {
             var userModel = new EntityModel.Models.Igxxusere()
                {
                    UserId = contact.UserId,
                    UserName = contact.name,
                    DepotCode = contact.depot,
                    PassCode=contact.password
                };
                GetIgxxusereRepository().Create(userModel);
            }
           }

            if (!string.IsNullOrEmpty(contact.UserId))
            {
                // The role record is looked up by the same UserId. An existing record has its
                // RoleName replaced by SecurityRole; otherwise a new one is created with that
                // owner and role.
                var existingRole =GetIgxxuroleRepository().Get(contact.UserId);
            if (existingRole != null)
            {
                existingRole.OwnerId=contact.UserId;
                existingRole.RoleName = contact.SecurityRole;
               GetIgxxuroleRepository().Update(existingRole);
            }
            else
            {
             var roleModel = new EntityModel.Models.Igxxurole()
                {
                    OwnerId=contact.UserId,
                    RoleName = contact.SecurityRole
                    
                };
                GetIgxxuroleRepository().Create(roleModel);
            }
           
            }
            // For example, Recno 15 goes to Update, while Recno 0 takes the insert path below,
            // which uses the transaction opened above.
            if (contact.Recno > 0)
            {
                Update(contact);
            }
            else
            {
                {
                try
                 {
                  // An exception from the email lookup or from the insert rolls the transaction
                  // back and is replaced by a generic message.
                  GetContactRepository().GetByEmail(contact.Email);
                 
                  GetContactRepository().Create(contact);
                  var eventText = string.Concat(contact.Firstname, " ", contact.Lastname);
                  trans.Commit();
                 }
                 catch (Exception)
                 {
                  trans.Rollback();
                  throw new Exception("Problem while creating contact.");
                 }
               }
            }
           }

           
        }

        public void Update(Contact contact)
        {
              // Saves one contact in its own transaction. It is called directly, or from Create
              // for contacts with Recno > 0 after the user and role writes there.
              using (var trans=_ctx.Database.BeginTransaction())
              {
             try
               {
              this.GetContactRepository().Update(contact);
              var eventText = string.Concat(contact.Firstname, " ", contact.Lastname);
              trans.Commit();
               }
              catch (Exception)
              {
                trans.Rollback();
                throw new Exception("Problem while updating contact.");
             }
              }
        }

    }
}
