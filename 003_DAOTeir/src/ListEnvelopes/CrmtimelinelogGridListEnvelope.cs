/*
 * Carries Crmtimelinelog records plus a separately supplied total count for a grid reply; success
 * comes back as true.
 */
using EntityModel.Models;

namespace DAOTeir.ListEnvelopes
{
    public class CrmtimelinelogGridListEnvelope : GridListEnvelope
    {
        public CrmtimelinelogGridListEnvelope(int _totalCount, IEnumerable<Crmtimelinelog> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Crmtimelinelog> results { get; set; }
    }
}
