/*
 * Reads, inserts and updates requested service rows, saving each write at once through
 * SaveChanges.
 */
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class ItgReqServicesRepository
    {
        private localdbContext _ctx;
        public ItgReqServicesRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Returns an empty list, never null, when nothing matches.
        /// </summary>
        public List<Itgreqservice>? GetByConsignmentId(int? Id)
        {
            return _ctx.Itgreqservices.Where(x => x.ConDocNo == Id).ToList();
        }
        public void Update(Itgreqservice service)
        {
            _ctx.Itgreqservices.Update(service);
            _ctx.SaveChanges();
        }

        public void Create(Itgreqservice service)
        {
            _ctx.Itgreqservices.Add(service);
            _ctx.SaveChanges();
        }
    }
}
