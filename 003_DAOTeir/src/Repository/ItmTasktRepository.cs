/*
 * Reads and inserts task action log rows (Itmtaskt) through the injected EF Core context.
 */
using System.Linq;
using EntityModel.Models;
using DAOTier.Exceptions;

namespace DAOTeir.Repository
{
    public class ItmTasktRepository
    {
        private localdbContext _ctx;

        public ItmTasktRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Itmtaskt Get(int DocNo)
        {
            // Matches on Id; returns null if no row has it.
            var itemTask = _ctx.Itmtaskts.FirstOrDefault(x => x.Id == DocNo);
            return itemTask;
        }
        public void Create(Itmtaskt task)
        {
            Itmtaskt t = _ctx.Itmtaskts.Add(task).Entity;
            // The insert is saved at once.
            _ctx.SaveChanges();
        }
    }
}
