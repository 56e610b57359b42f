/*
 * Reads and writes manifest detail rows in Oxcmfstds, which link a manifest (DocNo) to a
 * consignment (ConNoteNo). Lookups go either by manifest or by consignment, and
 * DeleteConsignmentFromManifest removes links with raw SQL over a comma-separated string of
 * numbers.
 */
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class OxcmfstdRepository
    {
        private localdbContext _ctx;
        public OxcmfstdRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        public Oxcmfstd Get(int DocNo)
        {
            // Matches on the manifest number; a manifest can have many rows, and this returns only
            // the first.
            return _ctx.Oxcmfstds.FirstOrDefault(x => x.DocNo == DocNo);
        }
        public Oxcmfstd Getcon(int condocno)
        {
            // Finds the first manifest row holding this consignment, or null.
            return _ctx.Oxcmfstds.FirstOrDefault(x => x.ConNoteNo == condocno);
        }


        public void Create(Oxcmfstd oxcmfstd)
        {

            _ctx.Oxcmfstds.Add(oxcmfstd);
            _ctx.SaveChanges();
        }

        public void Update(Oxcmfstd oxcmfstd)
        {
            _ctx.Oxcmfstds.Update(oxcmfstd);
            _ctx.SaveChanges();
        }

        public List<Oxcmfstd> GetListConsignmentByManifest(int docno)
        {
            // Returns every consignment link on one manifest, or an empty list.
            return _ctx.Oxcmfstds.Where(s => s.DocNo == docno).ToList();
        }

        public List<Oxcmfstd> GetListConsignmentByManifestIds(List<int> docnos)
        {
            // Same as the single-manifest query, but for several manifests in one query.
            return _ctx.Oxcmfstds.Where(s => docnos.Contains(s.DocNo)).ToList();
        }

        public void DeleteConsignmentFromManifest(string docNos)
        {
            // Keeps only integer tokens, so "4,,8" becomes "4,8"; with none left nothing is
            // deleted.
            var docNoList = string.Join(",", (docNos ?? "").Split(',').Where(d => int.TryParse(d, out _)));
            if (docNoList.Length > 0)
                _ctx.Database.ExecuteSqlRaw("delete from oxcmfstd  WHERE con_note_no in ( " + docNoList + " )");
        }
    }
}
