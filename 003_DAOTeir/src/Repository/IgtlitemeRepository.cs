/*
 * Reads and writes Igtliteme rows through the given context: lookups return the first row matching
 * an id or a product code, or null when none does, and Create and Update save at once.
 */
using System.Linq;
using EntityModel.Models;
using EntityModel;

namespace DAOTeir.Repository
{
  public class IgtlitemeRepository
    {
        private localdbContext _ctx = null;

        public IgtlitemeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        public Igtliteme Get(int id)
        {
            return _ctx.Igtlitemes.Where(x => x.Id == id).FirstOrDefault();
        }
        /// <summary>
        /// ProductCode must match exactly; if several rows share a code, only the first one found
        /// is returned.
        /// </summary>
        public Igtliteme GetProductDG(string productcode)
        {
            return _ctx.Igtlitemes.Where(x => x.ProductCode == productcode).FirstOrDefault();
        }

        public void Create(Igtliteme igtliteme)
        {
            _ctx.Igtlitemes.Add(igtliteme);
            _ctx.SaveChanges();
        }
        public void Update(Igtliteme igtliteme)
        {
            _ctx.Igtlitemes.Update(igtliteme);
            _ctx.SaveChanges();
        }
    }
}
