/*
 * Carries Dealattachment records plus a separately supplied total count for a grid reply; success
 * comes back as true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class DealAttachmentGridListEnvelope : GridListEnvelope
    {
        public DealAttachmentGridListEnvelope(int _totalCount, IEnumerable<Dealattachment> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Dealattachment> results { get; set; }
    }
}
