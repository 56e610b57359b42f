/*
 * Looks up, adds and updates rows in Oxcjobtrs by JobType. Create and Update call SaveChanges at
 * once, which also saves any other pending changes on the same context.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxcjobtRepository
    {
        private localdbContext _ctx;
        public OxcjobtRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcjobtr Get(String JobType)
        {
            // Returns null when no row has this job type.
            return _ctx.Oxcjobtrs.FirstOrDefault(x => x.JobType == JobType);
        }


        public void Create(Oxcjobtr oxcjobtr)
        {
            _ctx.Oxcjobtrs.Add(oxcjobtr);
            _ctx.SaveChanges();
        }
        public void Update(Oxcjobtr oxcjobtr)
        {
            _ctx.Oxcjobtrs.Update(oxcjobtr);
            _ctx.SaveChanges();
        }
    }
}
