/*
 * Pairs a total row count with a set of Crmactivity records for a grid reply; success is always
 * true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class CrmActivityGridListEnvelope : GridListEnvelope
    {
        public CrmActivityGridListEnvelope(int _totalCount, IEnumerable<Crmactivity> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Crmactivity> results { get; set; }
    }
}
