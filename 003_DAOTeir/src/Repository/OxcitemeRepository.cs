/*
 * Reads and writes item rows in Oxcitemes, either for one document number, for a list of them, or
 * by scanned reference. Create and Update save at once; the list queries return empty lists when
 * nothing matches.
 */
using System.Collections.Generic;
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxcitemeRepository
    {
        private localdbContext _ctx;
        public OxcitemeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        //Oxciteme
        public Oxciteme GetVolume(string articleId)
        {
            return _ctx.Oxcitemes.FirstOrDefault(x => x.LineId.ToString().Equals(articleId));
        }
        public Oxciteme Get(int DocNo)
        {
            // A document can have several rows (GetData returns them all); this returns only the
            // first, or null.
            return _ctx.Oxcitemes.FirstOrDefault(x => x.DocNo == DocNo);
        }

        public void Create(Oxciteme oxciteme)
        {
            _ctx.Oxcitemes.Add(oxciteme);
            _ctx.SaveChanges();
        }

        public void Update(Oxciteme oxciteme)
        {
            _ctx.Oxcitemes.Update(oxciteme);
            _ctx.SaveChanges();
        }

        public List<Oxciteme> GetData(int docno)
        {
            return _ctx.Oxcitemes.Where(s => s.DocNo == docno).ToList();
        }

        public List<Oxciteme> GetItems(List<int> doces)
        {
            // The numbers are cast to int? so Contains can be compared against the nullable DocNo
            // column.
            var nullableInts = doces.Cast<int?>().ToArray();
            var items = _ctx.Oxcitemes.Where(s => nullableInts.Contains(s.DocNo)).ToList();
            return items;
        }

        public List<Oxciteme> GetScanItems(List<string> scanCodes)
        {
            // Each scanned code is matched exactly against RefNo; codes with no row add nothing to
            // the result.
            var items = _ctx.Oxcitemes.Where(s => scanCodes.Contains(s.RefNo)).ToList();
            return items;
        }

    }
}
