/*
 * Holds Itgfileattach records and a total count given by the caller; success is always true from
 * the base.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class ItgFileAttachListEnvelope : GridListEnvelope
    {
        public ItgFileAttachListEnvelope(int _totalCount, IEnumerable<Itgfileattach> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Itgfileattach> results { get; set; }
    }
}
