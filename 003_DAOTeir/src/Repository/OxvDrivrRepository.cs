/*
 * Gets a driver row by driver code, returning null when none exists, and adds or updates driver
 * rows, saving each change at once.
 */
using System.Linq;
using EntityModel.Models;
using DAOTeir.Framework.Utils;

namespace DAOTeir.Repository
{
    public class OxvdrivrRepository
    {
        private localdbContext _ctx;

        public OxvdrivrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        public Oxvdrivr Get(string DriverCode)
        {
            return _ctx.Oxvdrivrs.FirstOrDefault(x => x.DriverCode == DriverCode);
        }


        public void Create(Oxvdrivr oxvdrivr)
        {
            _ctx.Oxvdrivrs.Add(oxvdrivr);
            _ctx.SaveChanges();
        }

        public void Update(Oxvdrivr oxvdrivr)
        {
            // The passed object is written as the row and saved before the method returns.
            _ctx.Oxvdrivrs.Update(oxvdrivr);
            _ctx.SaveChanges();

        }
    }
}
