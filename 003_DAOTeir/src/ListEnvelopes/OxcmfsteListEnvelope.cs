/*
 * Pairs a total row count with a set of Oxcmfste records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxcmfsteListEnvelope : GridListEnvelope
    {
        public OxcmfsteListEnvelope(int _totalCount, IEnumerable<Oxcmfste> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxcmfste> results { get; set; }
    }
}
