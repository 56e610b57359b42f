/*
 * Reads and writes location rows in Oxclocars. The full list comes from a raw SQL query of three
 * columns, and single or multiple rows are found by Code. Create and Update save at once.
 */
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;

namespace DAOTeir.Repository
{
    public class OxclocarRepository
    {
        private localdbContext _ctx;
        public OxclocarRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }


        public List<Oxclocar> GetOxclocarList(String Code)
        {
            // Returns every row with a non-null code, whatever Code value is passed in.
            string query = String.Format("SELECT code,name,type  FROM oxclocar WHERE code is  not null");
            return _ctx.Oxclocars.FromSqlRaw(query).ToList();

        }
        public void Create(Oxclocar oxclocar)
        {
            _ctx.Oxclocars.Add(oxclocar);
            _ctx.SaveChanges();
        }
        public void Update(Oxclocar oxclocar)
        {
            _ctx.Oxclocars.Update(oxclocar);
            _ctx.SaveChanges();
        }

        public Oxclocar GetSubhubbyid(string resource_id)
        {
            // Returns the first row whose Code equals resource_id, or null.
            return _ctx.Oxclocars.FirstOrDefault(x => x.Code.Equals(resource_id));
        }

        public List<Oxclocar> GetByCode(List<string> Codes)
        {
            // Codes with no matching row are skipped, so the result can be shorter than the input.
            return _ctx.Oxclocars.Where(x => Codes.Contains(x.Code)).ToList();
        }

    }
}
