/*
 * Holds Strtermr records and a total count given by the caller; success is always true from the
 * base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class StrtermrListEnvelope : GridListEnvelope
    {
        public StrtermrListEnvelope(int _totalCount, IEnumerable<Strtermr> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Strtermr> results { get; set; }
    }
}
