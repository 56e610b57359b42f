/*
 * Carries Documentfile records plus a separately supplied total count for a grid reply; success
 * comes back as true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class DocumentFileGridListEnvelope : GridListEnvelope
    {
        public DocumentFileGridListEnvelope(int _totalCount, IEnumerable<Documentfile> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Documentfile> results { get; set; }
    }
}
