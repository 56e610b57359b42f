/*
 * Reads and writes pallet rows in Oxccpales, which are keyed by consignment document number. Get
 * reads without tracking, Create and Update save at once, and GetPallets loads the rows for
 * several consignments in one query.
 */
using Microsoft.EntityFrameworkCore;
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxccpaleRepository
    {
        private localdbContext _ctx;
        public OxccpaleRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxccpale Get(int ConDocNo)
        {
            // Not tracked, so changes to the returned entity are saved only if it is passed to
            // Update.
            return _ctx.Oxccpales.AsNoTracking().FirstOrDefault(x => x.ConDocNo == ConDocNo);
        }

        public void Create(Oxccpale oxccpale)
        {
            _ctx.Oxccpales.Add(oxccpale);
            _ctx.SaveChanges();
        }
        public void Update(Oxccpale oxccpale)
        {
            _ctx.Oxccpales.Update(oxccpale);
            _ctx.SaveChanges();
        }

        public List<Oxccpale> GetPallets(List<int> doces)
        {
            var items = _ctx.Oxccpales.Where(s => doces.Contains(s.ConDocNo)).ToList();
            return items;
        }
    }
}
