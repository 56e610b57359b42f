/*
 * Pairs a set of Leadnote rows with a total count, stored in totalCount inherited from
 * GridListEnvelope.
 */
using DAOTeir.ListEnvelopes;
using EntityModel.Models;

namespace DAOTier.ListEnvelopes
{
    public class LeadnoteListEnvelope : GridListEnvelope
    {
        public LeadnoteListEnvelope(int _totalCount, IEnumerable<Leadnote> _results)
        {
            totalCount = _totalCount;
            results = _results;
        }
        public IEnumerable<Leadnote> results { get; set; }
    }
}
