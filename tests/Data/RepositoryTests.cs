/*
 * Exercises the data tier without the HTTP host. Repositories come either from a RepositoryContext
 * or are built over a context the test owns, and each outcome is checked by reading the table back
 * through a fresh localdbContext. The tests cover create-and-list, a status change, Update on new
 * and stored rows, and writes that run inside a transaction the caller opened, including a
 * LeadManager subclass that rolls its own transaction back.
 */
using BusinessTeir.BusinessObjects;
using BusinessTeir.Framework.Utils;
using DAOTeir.Repository;
using EntityModel.Models;
using Tests.Support;
using Xunit;

namespace Tests.Data
{
    /// <summary>The data tier as the managers use it: repositories from one RepositoryContext on PostgreSQL.</summary>
    public class RepositoryTests
    {
        [Fact]
        public void A_created_contact_is_listed_by_its_customer_and_its_status_changes_through_raw_sql()
        {
            var custCode = TestApi.NewKey("C");
            var contacts = new RepositoryContext().GetContactRepository();

            var created = contacts.Create(new Contact { CustCode = custCode, Firstname = "Ada", Lastname = "Lovelace", Status = 1 });
            var listed = Assert.Single(contacts.GetAllByCustomerRecNo(custCode));
            Assert.Equal(created.Recno, listed.Recno);
            Assert.Equal("Ada", listed.Firstname);

            contacts.ChangeStatus(created.Recno, 0);
            // A second RepositoryContext reads the row, so the status comes from the database and
            // not from an entity the first context may still track.
            Assert.Equal(0, new RepositoryContext().GetContactRepository().GetByRecNo(created.Recno).Status);
        }

        [Fact]
        public void Update_writes_over_the_stored_row()
        {
            var fleet = TestApi.NewKey("F");
            // Update on a new row with no Recno stores it; the returned entity is then changed and
            // updated through a different context.
            var tracking = new RepositoryContext().GetVehicleTrackingRepository().Update(new Vehicletracking { Fleetno = fleet, Comment = "first" });
            tracking.Comment = "second";
            new RepositoryContext().GetVehicleTrackingRepository().Update(tracking);

            var log = new Crmtimelinelog { Mastername = fleet, Description = "first" };
            new RepositoryContext().GetCrmActivityRepository().Create(log);
            log.Description = "second";
            new RepositoryContext().GetCrmActivityRepository().Update(log);

            using var ctx = new localdbContext();
            // Single also shows that neither Update call added a second row.
            Assert.Equal("second", ctx.Vehicletrackings.Single(x => x.Fleetno == fleet).Comment);
            Assert.Equal("second", ctx.Crmtimelinelogs.Single(x => x.Mastername == fleet).Description);
        }

        [Fact]
        public void Writes_inside_a_callers_transaction_leave_it_to_the_caller()
        {
            var field = TestApi.NewKey("Field ");
            using (var ctx = new localdbContext())
            using (var transaction = ctx.Database.BeginTransaction())
            {
                // Built over the test's own context, the repository writes inside the open
                // transaction, so only the Commit makes them visible to the fresh context below.
                var dropdowns = new CrmdropdownlistRepository(ctx);
                var option = new Crmdropdownlist { Entitytype = "0", Fieldname = field, Label = "a" };
                dropdowns.Create(option);
                option.Label = "b";
                dropdowns.Update(option);
                transaction.Commit();
            }
            using (var ctx = new localdbContext())
                Assert.Equal("b", ctx.Crmdropdownlists.Single(x => x.Fieldname == field).Label);

            var lead = new Lead { Companyname = "Co", Country = "AU", Countryname = "Australia", Leadstage = "-" };
            TestApi.Insert(lead);
            new LeadInTransaction().ChangeStageAndRollBack(lead.Recno, "7");
            using (var ctx = new localdbContext())
                Assert.Equal("-", ctx.Leads.Single(x => x.Recno == lead.Recno).Leadstage);
        }

        /// <summary>A caller that changes a lead's stage inside its own transaction, then rolls it back.</summary>
        private class LeadInTransaction : LeadManager
        {
            public LeadInTransaction() : base(new SignedInUserPrivilege()) { }

            public void ChangeStageAndRollBack(long recNo, string stage)
            {
                // The transaction is opened on the manager's own _ctx, so onChangeStage's writes
                // fall inside it and the rollback discards them.
                using var transaction = _ctx.Database.BeginTransaction();
                onChangeStage(recNo, stage, "");
                transaction.Rollback();
            }
        }
    }
}
