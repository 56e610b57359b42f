/*
 * Carries Itgcustcategory records plus a separately supplied total count for a list reply; success
 * comes back as true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ItgcustCategoryListEnvelope : GridListEnvelope
    {
        public ItgcustCategoryListEnvelope(int _totalCount, IEnumerable<Itgcustcategory> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Itgcustcategory> results { get; set; }
    }
}
