/*
 * Holds Stxmtaxr records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class StxMtaxrListEnvelope : GridListEnvelope
    {
        public StxMtaxrListEnvelope(int _totalCount, IEnumerable<Stxmtaxr> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Stxmtaxr> results { get; set; }
    }
}
