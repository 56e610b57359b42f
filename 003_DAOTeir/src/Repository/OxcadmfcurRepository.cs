/*
 * Reads, inserts and updates Oxcadmfcur rows keyed by CustCode through an injected context, saving
 * after each write; Get returns the first row whose CustCode equals the argument, or null when
 * none does.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{  
    public class OxcadmfcurRepository
    {
        private localdbContext _ctx;

        public OxcadmfcurRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxcadmfcur Get(string CustCode)
        {
            return _ctx.Oxcadmfcurs.Where(x => x.CustCode == CustCode).FirstOrDefault();
        }

        public void Create(Oxcadmfcur oxrflpce)
        {
            _ctx.Oxcadmfcurs.Add(oxrflpce);
            _ctx.SaveChanges();
        }

        public void Update(Oxcadmfcur oxrflpce)
        {
            _ctx.Oxcadmfcurs.Update(oxrflpce);
            _ctx.SaveChanges();
        }
    }
}
