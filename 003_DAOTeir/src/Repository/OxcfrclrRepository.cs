/*
 * Looks up, adds and updates rows in Oxcfrclrs by FcCode. Create and Update call SaveChanges at
 * once, which also saves any other pending changes on the same context.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxcfrclrRepository
    {
        private localdbContext _ctx;
        public OxcfrclrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcfrclr Get(String FcCode)
        {
            // Returns null when no row has this code.
            return _ctx.Oxcfrclrs.FirstOrDefault(x => x.FcCode == FcCode);
        }


        public void Create(Oxcfrclr oxcfrclr)
        {
            _ctx.Oxcfrclrs.Add(oxcfrclr);
            _ctx.SaveChanges();
        }
        public void Update(Oxcfrclr oxcfrclr)
        {
            _ctx.Oxcfrclrs.Update(oxcfrclr);
            _ctx.SaveChanges();
        }
    }
}
