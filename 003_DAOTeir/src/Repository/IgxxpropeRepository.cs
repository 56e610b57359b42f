/*
 * Looks up and saves Igxxprope property rows, found by resource id, by property value, or by
 * module and resource id together; single lookups return the first match or null, and the module
 * list returns every matching row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel;
using EntityModel.Models;

namespace DAOTeir.Repository
{
  public class IgxxpropeRepository
    {

        private localdbContext _ctx = null;
        public IgxxpropeRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Igxxprope GetByResourceId(string resource_id)
        {
            return _ctx.Igxxpropes.Where(x => x.ResourceId.Equals(resource_id)).FirstOrDefault();
        }
        /// <summary>
        /// Despite the parameter name, the given string is compared with PropValue, not ResourceId.
        /// </summary>
        public Igxxprope GetByResourcevaule(string resource_id)
        {
            return _ctx.Igxxpropes.Where(x => x.PropValue.Equals(resource_id)).FirstOrDefault();
        }
        /// <summary>
        /// Module and resource id must both match exactly, unlike the substring match in
        /// GetListByModule.
        /// </summary>
        public Igxxprope Get(string module, string resource)
        {
            return _ctx.Igxxpropes.Where(x => x.ModuleId == module && x.ResourceId == resource).FirstOrDefault();
        }
        public List<Igxxprope> GetListByModule(string module, string resource)
        {
            // A row matches when the given string appears inside its ResourceId, so "ma." matches
            // "ma.acceptTaskRequired".
            return _ctx.Igxxpropes.Where(x => x.ModuleId == module && x.ResourceId.Contains(resource)).ToList(); 
        }

        public void Create(Igxxprope igxxprope)
        {
            _ctx.Igxxpropes.Add(igxxprope);
            _ctx.SaveChanges();
        }
        public void Update(Igxxprope igxxprope)
        {
            _ctx.Igxxpropes.Update(igxxprope);
            _ctx.SaveChanges();
        }
    }
}
