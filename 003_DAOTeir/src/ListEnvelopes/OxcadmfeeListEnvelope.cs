/*
 * Pairs a total row count with a set of Oxcadmfee records for a list reply; success is always
 * true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class OxcadmfeeListEnvelope : GridListEnvelope
    {
        public OxcadmfeeListEnvelope(int _totalCount, IEnumerable<Oxcadmfee> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Oxcadmfee> results { get; set; }
    }
}
