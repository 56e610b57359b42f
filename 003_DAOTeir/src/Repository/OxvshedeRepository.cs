/*
 * Reads and writes Oxvshede records through the injected localdbContext. A record can be found by
 * DocNo, by DriverCode, or by FleetNo with a date inside its StartDate–EndDate span. Each lookup
 * returns the first match or null, and each write saves at once.
 */
using System.Linq;
using EntityModel.Models;
using NodaTime;

namespace DAOTeir.Repository
{
    public class OxvshedeRepository
    {
        private localdbContext _ctx;
        public OxvshedeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }


        public Oxvshede Get(int DocNo)
        {
            return _ctx.Oxvshedes.FirstOrDefault(x => x.DocNo == DocNo);
        }


        /// <summary>
        /// Both ends of the span are inclusive: a span from day 1 to day 10 matches day 1 and day
        /// 10, but not day 11.
        /// </summary>
        public Oxvshede GetCarrier(string fleet, LocalDate date)
        {
            return _ctx.Oxvshedes.FirstOrDefault(x => x.FleetNo.Equals(fleet)
                                                    && x.StartDate <= date
                                                    && x.EndDate >= date);
        }

        public Oxvshede GetByDriverCode(string driverCode)
        {
            return _ctx.Oxvshedes.FirstOrDefault(x => x.DriverCode == driverCode);
        }

        public void Create(Oxvshede oxvshede)
        {
            _ctx.Oxvshedes.Add(oxvshede);
            _ctx.SaveChanges();
        }

        public void Update(Oxvshede oxvshede)
        {
            _ctx.Oxvshedes.Update(oxvshede);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Matches on DriverCode, the same column that GetByDriverCode filters on.
        /// </summary>
        public Oxvshede GetByResourceId(string carriedid)
        {
            return _ctx.Oxvshedes.FirstOrDefault(x => x.DriverCode.Equals(carriedid));
        }
    }
}
