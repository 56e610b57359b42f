/*
 * Reads and writes rows in Oxcitemds. Get finds one row by Id and GetList returns every row for a
 * document number. Create and Update save at once through the shared context.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxcitemdRepository
    {
        private localdbContext _ctx;
        public OxcitemdRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcitemd Get(int Id)
        {
            return _ctx.Oxcitemds.FirstOrDefault(x => x.Id == Id);
        }

        public void Create(Oxcitemd oxcitemd)
        {
            _ctx.Oxcitemds.Add(oxcitemd);
            _ctx.SaveChanges();
        }
        public void Update(Oxcitemd oxcitemd)
        {
            _ctx.Oxcitemds.Update(oxcitemd);
            _ctx.SaveChanges();
        }

        public List<Oxcitemd> GetList(int docno)
        {
            // Returns an empty list, not null, when the document has no rows.
            return _ctx.Oxcitemds.Where(s => s.DocNo == docno).ToList();
        }
    }
}
