/*
 * Reads and writes Oxcuserrs rows through the caller's context: single rows by document number,
 * and lists either by customer and service type or by a set of document numbers. Create and Update
 * save at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EntityModel.Models;
using DAOTeir.Framework.Utils;
using DAOTeir.ListEnvelopes;
using DAOTeir.ListHelpers;

namespace DAOTeir.Repository
{
    public class OxcUserrRepository
    {
        private localdbContext _ctx;

        public OxcUserrRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }


        public Oxcuserr Get(int DocNo)
        {
            return _ctx.Oxcuserrs.FirstOrDefault(x => x.DocNo == DocNo);

        }

        public void Create(Oxcuserr oxcuserr)
        {
            _ctx.Oxcuserrs.Add(oxcuserr);
            _ctx.SaveChanges();
        }

        public void Update(Oxcuserr oxcuserr)
        {
            _ctx.Oxcuserrs.Update(oxcuserr);
            _ctx.SaveChanges();

        }

        public List<Oxcuserr> GetServices(string custcode, string servicode)
        {
            // Both values must match exactly; no match gives an empty list rather than null.
            return _ctx.Oxcuserrs
                .Where(s => s.ServiceType == servicode && s.CustCode == custcode).ToList();
        }

        public List<Oxcuserr> GetServicesList(List<int> docsno)
        {
            // Returns each row whose document number is in the list; an empty list gives an empty
            // result.
            return _ctx.Oxcuserrs.Where(s => docsno.Contains(s.DocNo)).ToList();
        }
    }
}
