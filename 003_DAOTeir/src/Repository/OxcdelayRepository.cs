/*
 * Looks up, adds and updates delay reason rows in Oxcdelays by DelayReasonCode. Create and Update
 * call SaveChanges at once, which also saves any other pending changes on the same context.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxcdelayRepository
    {
        private localdbContext _ctx;
        public OxcdelayRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcdelay Get(String code)
        {
            // Returns null when no row has this code.
            return _ctx.Oxcdelays.FirstOrDefault(x => x.DelayReasonCode == code);
        }


        public void Create(Oxcdelay oxcdelay)
        {
            _ctx.Oxcdelays.Add(oxcdelay);
            _ctx.SaveChanges();
        }
        public void Update(Oxcdelay oxcdelay)
        {
            _ctx.Oxcdelays.Update(oxcdelay);
            _ctx.SaveChanges();
        }
    }
}
