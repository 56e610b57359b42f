/*
 * Pairs a total row count with a set of Oxcroute records for a list reply; success is always true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxcrouteListEnvelope : GridListEnvelope
    {
        public OxcrouteListEnvelope(int _totalCount, IEnumerable<Oxcroute> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxcroute> results { get; set; }
    }
}
