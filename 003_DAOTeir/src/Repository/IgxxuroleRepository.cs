/*
 * Reads and saves Igxxurole rows keyed by owner id: GetRoles returns every row for a user, Get
 * returns only the first or null when the user has none, and Create and Update save immediately.
 */
using System.Collections.Generic;
using System.Linq;
using EntityModel;
using EntityModel.Models;

namespace DAOTeir.Repository
{
   public class IgxxuroleRepository
    {
        /// <summary>
        /// Context supplied by the caller and shared by all methods of this class.
        /// </summary>
        private localdbContext _ctx = null;
        public IgxxuroleRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public void Create(Igxxurole igxxurole)
        {
            _ctx.Igxxuroles.Add(igxxurole);
            _ctx.SaveChanges();
        }
        public void Update(Igxxurole igxxurole)
        {
            _ctx.Igxxuroles.Update(igxxurole);
            _ctx.SaveChanges();
        }
        public List<Igxxurole> GetRoles(string UserId)
        {
            return _ctx.Igxxuroles.Where(x => x.OwnerId == UserId).ToList();
        }
        public Igxxurole Get(string UserId)
        {
            return _ctx.Igxxuroles.Where(x => x.OwnerId == UserId).FirstOrDefault();
        }
    }
}
