/*
 * Reads and writes Oxvveche records through the injected localdbContext, finding one by Rego, by
 * CustCode or by FleetNo. Each lookup returns the first match or null, and Create and Update save
 * at once.
 */
using System.Linq;
using EntityModel.Models;

namespace DAOTeir.Repository
{
    public class OxvvecheRepository
    {
        private localdbContext _ctx;
        public OxvvecheRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Oxvveche CheckTrailer(string rego)
        {
            return _ctx.Oxvveches.FirstOrDefault(x => x.Rego.Equals(rego));
        }

        public Oxvveche Get(string CustCode)
        {
            return _ctx.Oxvveches.FirstOrDefault(x => x.CustCode == CustCode);
        }

        public Oxvveche GetVehicleCode(string fleetno)
        {
            return _ctx.Oxvveches.FirstOrDefault(x => x.FleetNo == fleetno);
        }

        /// <summary>
        /// Applies the same FleetNo filter as GetVehicleCode.
        /// </summary>
        public Oxvveche GetRego(string fleetNo)
        {
            return _ctx.Oxvveches.FirstOrDefault(x => x.FleetNo.Equals(fleetNo));
        }

        public void Create(Oxvveche oxvveche)
        {
            _ctx.Oxvveches.Add(oxvveche);
            _ctx.SaveChanges();
        }
        public void Update(Oxvveche oxvveche)
        {
            _ctx.Oxvveches.Update(oxvveche);
            _ctx.SaveChanges();
        }
    }
}
