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
            // The contact is found by the customer code it was created with; the fresh code means
            // no other contact matches.
            var listed = Assert.Single(contacts.GetAllByCustomerRecNo(custCode));
            Assert.Equal(created.Recno, listed.Recno);
            Assert.Equal("Ada", listed.Firstname);

            contacts.ChangeStatus(created.Recno, 0);
            // A new RepositoryContext reads the row again, so the status set by raw SQL is checked
            // in the database.
            Assert.Equal(0, new RepositoryContext().GetContactRepository().GetByRecNo(created.Recno).Status);
        }
    }
}
