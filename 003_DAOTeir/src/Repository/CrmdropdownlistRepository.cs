/*
 * Reads and maintains rows of the Crmdropdownlist table through one shared localdbContext. The Get
 * methods load rows ordered by sortingNumber, sometimes narrowed by entityType, then collect the
 * rows for a fixed list of field names in a fixed order. They can then keep only rows whose
 * Isactive value appears in a comma-separated list of booleans. ChangeStatus and UpdateSortOrder
 * write one column of one row, keyed on recNo, with raw SQL. Create and Update save an entity
 * through the context, joining a transaction already open on that context or else running their
 * own; Create numbers the new row after the current highest sorting number for its field name.
 */
using EntityModel.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Microsoft.EntityFrameworkCore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Data;

namespace DAOTeir.Repository
{
    /// <summary>
    /// Repository over the Crmdropdownlist set; every method works on the single context passed in,
    /// so reads, raw SQL and tracked saves all share its connection and any open transaction.
    /// </summary>
    public class CrmdropdownlistRepository
    {
        /// <summary>
        /// Injected context; its lifetime and disposal belong to whoever constructs this
        /// repository.
        /// </summary>
        private localdbContext _ctx;

        public CrmdropdownlistRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }
        /// <summary>
        /// Returns the first row whose Recno equals recNo, or null when none matches.
        /// </summary>
        public Crmdropdownlist Get(long recNo)
        {
            return _ctx.Crmdropdownlists.FirstOrDefault(x => x.Recno == recNo);
        }

        /// <summary>
        /// Builds the lead dropdown list as four groups in this order: Lead Stage, Lead
        /// Probability, Lead Source, Lead Industry. Within each group rows keep the query's
        /// sortingNumber order, because Where preserves sequence. For example, Lead Stage rows with
        /// sorting numbers 2 and 1 come out 1, 2, followed by all Lead Probability rows. Rows with
        /// any other field name are dropped.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownValuesForLeadEntityBySupplierRecNo(string isActiveIn)
        {
            List<EntityModel.Models.Crmdropdownlist> lcddl = new();
            // This query has no entityType filter, so a row of another entity type is included
            // whenever its Fieldname matches one of the four names.
            List<EntityModel.Models.Crmdropdownlist> ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            // An empty table yields an empty list rather than null, so callers can iterate the
            // result without a null check.
            if (ddls == null ||
               ddls.Count == 0)
            {
                return lcddl;
            }
            if (ddls.Where(x => x.Fieldname.Equals("Lead Stage")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Lead Stage")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            // Equals here is an ordinary string comparison called on each row's Fieldname, so
            // every loaded row must have a non-null Fieldname or this throws
            // NullReferenceException.
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Lead Stage")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Lead Probability")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Lead Probability")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Lead Probability")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Lead Source")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Lead Source")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Lead Source")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Lead Industry")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Lead Industry")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Lead Industry")).ToList());
            // A null or empty isActiveIn skips filtering and returns every collected row, active
            // or not.
            if (!string.IsNullOrEmpty(isActiveIn))
            {
                // Each comma-separated token must parse as a boolean, and bool.Parse ignores
                // letter case. A token such as "1" or an empty one from "true," throws
                // FormatException and ends the call.
                bool[] isActive = Array.ConvertAll(isActiveIn.Split(','), bool.Parse);
                // Keeps a row when its Isactive, converted to bool, is in the parsed set. For
                // example, "true" keeps active rows only, "false" keeps inactive rows only, and
                // "true,false" keeps everything. Group order is unchanged.
                lcddl = lcddl.Where(x => isActive.Contains(Convert.ToBoolean(x.Isactive))).ToList();
            }

            // The returned list is always a new list built here, never the context's tracked
            // collection itself.
            return lcddl;
        }
        /// <summary>
        /// Same pattern as the lead method, but only two groups in order, Deal Source then Deal
        /// Status, and only rows whose entityType is 'Deal' are considered.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownValuesForDealEntityBySupplierRecNo(string isActiveIn)
        {
            List<EntityModel.Models.Crmdropdownlist> lcddl = new();
            // Filtering by entityType in SQL means a "Deal Source" row stored under another entity
            // type is not returned here.
            List<EntityModel.Models.Crmdropdownlist> ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType='Deal' ORDER BY sortingNumber ASC")).ToList();
            if (ddls == null ||
               ddls.Count == 0)
            {
                return lcddl;
            }
            if (ddls.Where(x => x.Fieldname.Equals("Deal Source")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Deal Source")).ToList();

                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType='Deal' ORDER BY sortingNumber ASC")).ToList();
            }
            // The Deal Source rows are appended before Deal Status, so callers that split by
            // Fieldname still see each group in sortingNumber order.
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Deal Source")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Deal Status")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Deal Status")).ToList();

                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType='Deal' ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Deal Status")).ToList());
            // Same optional Isactive filter as the lead method: null or empty input leaves the
            // list as is, and a bad token throws FormatException.
            if (!string.IsNullOrEmpty(isActiveIn))
            {
                bool[] isActive = Array.ConvertAll(isActiveIn.Split(','), bool.Parse);
                lcddl = lcddl.Where(x => isActive.Contains(Convert.ToBoolean(x.Isactive))).ToList();
            }

            return lcddl;
        }

        /// <summary>
        /// Task dropdowns in four groups, in order: Task Subject, Task Status, Task Priority, Task
        /// Purpose. The table is read without an entityType filter, so matching is by field name
        /// alone.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownValuesForTaskEntityBySupplierRecNo(string isActiveIn)
        {
            List<EntityModel.Models.Crmdropdownlist> lcddl = new();
            // All rows are loaded and filtered in memory, so the cost grows with the whole table,
            // not just the four task fields.
            List<EntityModel.Models.Crmdropdownlist> ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            if (ddls == null ||
               ddls.Count == 0)
            {
                return lcddl;
            }
            if (ddls.Where(x => x.Fieldname.Equals("Task Subject")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Subject")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Subject")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Status")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Status")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Status")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Priority")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Priority")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Priority")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Purpose")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Purpose")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Purpose")).ToList());
            // Isactive filtering runs after all four groups are gathered, so it can empty a group
            // without changing the order of the others.
            if (!string.IsNullOrEmpty(isActiveIn))
            {
                bool[] isActive = Array.ConvertAll(isActiveIn.Split(','), bool.Parse);
                lcddl = lcddl.Where(x => isActive.Contains(Convert.ToBoolean(x.Isactive))).ToList();
            }

            return lcddl;
        }

        /// <summary>
        /// Call dropdowns in two groups, Call Purpose then Call Result, read from the whole table
        /// without an entityType filter.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownValuesForCallEntityBySupplierRecNo(string isActiveIn)
        {
            List<EntityModel.Models.Crmdropdownlist> lcddl = new();
            List<EntityModel.Models.Crmdropdownlist> ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            // Same empty-table rule as the other Get methods: an empty list comes back and nothing
            // is written.
            if (ddls == null || ddls.Count == 0)
                return lcddl;            
            if (ddls.Where(x => x.Fieldname.Equals("Call Purpose")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Call Purpose")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Call Purpose")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Call Result")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Call Result")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Call Result")).ToList());
            // Same comma-separated boolean filter on Isactive; omitted input returns both active
            // and inactive rows.
            if (!string.IsNullOrEmpty(isActiveIn))
            {
                bool[] isActive = Array.ConvertAll(isActiveIn.Split(','), bool.Parse);
                lcddl = lcddl.Where(x => isActive.Contains(Convert.ToBoolean(x.Isactive))).ToList();            
            }
            return lcddl;
        }

        /// <summary>
        /// Gathers every activity field in one list, in order: the four task fields, the two call
        /// fields, then the completion and cancellation fields for task, meeting and call. That
        /// makes thirteen groups in total.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownValuesForActivityEntity(string isActiveIn)
        {
            List<EntityModel.Models.Crmdropdownlist> lcddl = new();
            // Rows whose entityType is 'Lead' or 'Deal' are excluded. A row whose entityType is
            // NULL does not satisfy NOT IN under SQL's three-valued logic, so it is excluded too.
            List<EntityModel.Models.Crmdropdownlist> ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            if (ddls == null || ddls.Count == 0)
                return lcddl;            
            if (ddls.Where(x => x.Fieldname.Equals("Task Subject")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Subject")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            // Group order in the result follows the order of these AddRange calls, not the rows'
            // sorting numbers. For example, every Task Status row follows every Task Subject row,
            // even one with a lower sortingNumber.
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Subject")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Status")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Status")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Status")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Priority")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Priority")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Priority")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Purpose")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Purpose")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Purpose")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Call Purpose")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Call Purpose")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Call Purpose")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Call Result")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Call Result")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            // Call Result closes the call groups; the completion groups that follow are appended
            // in task, meeting, call order.
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Call Result")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Completion")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Completion")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            // The completion and cancellation groups repeat the same pattern, each appending only
            // rows whose Fieldname matches exactly.
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Completion")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Meeting Completion")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Meeting Completion")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Meeting Completion")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Call Completion")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Call Completion")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Call Completion")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Task Cancellation")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Task Cancellation")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Task Cancellation")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Meeting Cancellation")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Meeting Cancellation")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Meeting Cancellation")).ToList());
            if (ddls.Where(x => x.Fieldname.Equals("Call Cancellation")).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals("Call Cancellation")).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw(string.Format("SELECT * FROM Crmdropdownlist WHERE entityType NOT IN ('Lead', 'Deal') ORDER BY sortingNumber ASC")).ToList();
            }
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals("Call Cancellation")).ToList());
            // As in the other Get methods, the Isactive filter applies last, across all thirteen
            // groups at once.
            if (!string.IsNullOrEmpty(isActiveIn))
            {
                bool[] isActive = Array.ConvertAll(isActiveIn.Split(','), bool.Parse);
                lcddl = lcddl.Where(x => isActive.Contains(Convert.ToBoolean(x.Isactive))).ToList();
            }
            // The result may hold rows from several entity types, so callers tell groups apart by
            // Fieldname.
            return lcddl;
        }

        /// <summary>
        /// Returns the rows for one entity type and one field name, ordered by sortingNumber,
        /// optionally narrowed by Isactive. For example, entity "Lead" and Fieldname "Lead Source"
        /// return just that dropdown's options.
        /// </summary>
        public List<Crmdropdownlist> GetDropdownListForEntityFieldname(string isActiveIn, string entity, string Fieldname)
        {
            List<EntityModel.Models.Crmdropdownlist> lcddl = new();
            // The {0} and {1} placeholders in FromSqlRaw become database parameters carrying
            // entity and Fieldname, not text pasted into the SQL.
            List<EntityModel.Models.Crmdropdownlist> ddls = _ctx.Crmdropdownlists.FromSqlRaw("SELECT * FROM Crmdropdownlist WHERE entityType ={0} AND Fieldname={1} ORDER BY sortingNumber ASC", entity, Fieldname).ToList();
            // No matching rows gives an empty list, so an unknown entity or field name is not
            // reported as an error.
            if (ddls == null ||
               ddls.Count == 0)
            {
                return lcddl;
            }
            if (ddls.Where(x => x.Fieldname.Equals(Fieldname)).Count() == 0)
            {
                List<EntityModel.Models.Crmdropdownlist> HdddlsPropItems = ddls.Where(x => x.Fieldname.Equals(Fieldname)).ToList();
                foreach (Crmdropdownlist item in HdddlsPropItems)
                {
                    _ctx.Crmdropdownlists.Add(new EntityModel.Models.Crmdropdownlist(item));
                    _ctx.SaveChanges();
                }
                ddls = _ctx.Crmdropdownlists.FromSqlRaw("SELECT * FROM Crmdropdownlist WHERE entityType ={0} AND Fieldname={1} ORDER BY sortingNumber ASC", entity, Fieldname).ToList();
            }
            // The SQL already restricts rows to Fieldname, and this in-memory Equals re-checks
            // each row against the argument before it is added.
            lcddl.AddRange(ddls.Where(x => x.Fieldname.Equals(Fieldname)).ToList());
            // The optional Isactive filter works as in the other Get methods: "true", "false" or
            // "true,false", and a bad token throws FormatException.
            if (!string.IsNullOrEmpty(isActiveIn))
            {
                bool[] isActive = Array.ConvertAll(isActiveIn.Split(','), bool.Parse);
                lcddl = lcddl.Where(x => isActive.Contains(Convert.ToBoolean(x.Isactive))).ToList();
            }

            return lcddl;
        }

        /// <summary>
        /// Sets isActive on the single row with the given recNo. The value is written as the
        /// integer passed in; nothing here limits it to 0 or 1.
        /// </summary>
        public void ChangeStatus(long recNo, int isActive)
        {
            // The placeholders are numbered out of order on purpose: {1} is isActive and {0} is
            // recNo, matching the argument order. The UPDATE runs at once, outside change
            // tracking, so an entity for this row already loaded in the context keeps its old
            // Isactive.
            _ctx.Database.ExecuteSqlRaw(string.Format("UPDATE Crmdropdownlist SET isActive={1} WHERE recNo={0}", recNo, isActive));
            // ExecuteSqlRaw has already run the UPDATE, so this SaveChanges only flushes other
            // pending tracked changes on the context, if any.
            _ctx.SaveChanges();
        }        
        /// <summary>
        /// Sets sortingNumber on one row directly. No other row is renumbered, so two options can
        /// end up with the same sort number and their relative order is then set by the database.
        /// </summary>
        public void UpdateSortOrder(long recNo, int sortOrder)
        {
            // Unlike ChangeStatus, the placeholders here are in argument order: {0} is sortOrder
            // and {1} is recNo.
            _ctx.Database.ExecuteSqlRaw(string.Format("UPDATE Crmdropdownlist SET sortingNumber={0} WHERE recNo={1}", sortOrder, recNo));
            // The UPDATE above is already executed; this call only saves whatever else the context
            // is tracking.
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Inserts a new dropdown row and assigns its sorting number so it sorts after the existing
        /// options of the same field name. The incoming Sortingnumber is overwritten, and the
        /// passed entity becomes tracked by the context.
        /// </summary>
        public void Create(Crmdropdownlist Crmdropdownlist)
        {
            // Looks up a transaction already open on the context so the insert can join it, and
            // leaves it to the caller that opened it to commit or roll back.
            IDbContextTransaction? trxn = _ctx.Database.CurrentTransaction;
            //Starting a new transaction
            var isInternalTransaction = trxn == null;
            // isInternalTransaction records whether the transaction was begun here. Only that case
            // commits, rolls back or disposes it below.
            var transaction = trxn ?? _ctx.Database.BeginTransaction();
            try
            {
                // Takes the highest Sortingnumber among rows with the literal Entitytype "0" and
                // the same Fieldname as the new entity, or 0 when there are none. Rows under any
                // other Entitytype are ignored here. The first query loads the matching rows only
                // to count them; Max then runs as a separate query.
                int cddlsortingNumber = _ctx.Crmdropdownlists.Where(x => x.Entitytype == "0" && x.Fieldname == Crmdropdownlist.Fieldname).ToList().Count > 0 ? _ctx.Crmdropdownlists.Where(x => x.Entitytype == "0" && x.Fieldname == Crmdropdownlist.Fieldname).Max(x => x.Sortingnumber) : 0;
                // The new row goes one past the maximum. For example, existing sort numbers 1, 2
                // and 5 give 6, and no existing rows give 1.
                Crmdropdownlist.Sortingnumber = cddlsortingNumber + 1;
                // Add marks the passed entity as Added; SaveChanges then issues the INSERT, and
                // keys generated by the database are written back to this object.
                _ctx.Crmdropdownlists.Add(Crmdropdownlist);
                _ctx.SaveChanges();
                // A transaction joined from a caller is not committed here, so the insert stays
                // pending until that caller commits.
                if (isInternalTransaction)
                {
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                // Rollback happens only for a transaction started here; a joined transaction is
                // left for its owner to handle.
                if (isInternalTransaction)
                {
                    transaction.Rollback();
                }
                // Callers receive a plain Exception whose message carries the original stack trace
                // text; the original exception object is not passed along as InnerException.
                throw new Exception("Problem while creating Crm Drop down and it's dependents in DB: " + e.StackTrace);

            }
            finally
            {
                // Disposing only a transaction started here keeps a caller's transaction usable
                // after this method returns.
                if (isInternalTransaction)
                {
                    transaction.Dispose();
                }
            }
        }

        /// <summary>
        /// Saves changes to an existing row inside the same join-or-own transaction pattern as
        /// Create.
        /// </summary>
        public void Update(Crmdropdownlist Crmdropdownlist)
        {
            // Uses the caller's open transaction if present, so this update commits or rolls back
            // together with the caller's other work.
            IDbContextTransaction? trxn = _ctx.Database.CurrentTransaction;
            //Starting a new transaction
            var isInternalTransaction = trxn == null;
            var transaction = trxn ?? _ctx.Database.BeginTransaction();
            try
            {
                // Update marks the existing row as Modified, so SaveChanges issues an UPDATE for it.
                // Its sort number is taken as given.
                _ctx.Crmdropdownlists.Update(Crmdropdownlist);
                _ctx.SaveChanges();
                // Commit is skipped for a joined transaction, leaving the outcome to its owner.
                if (isInternalTransaction)
                {
                    transaction.Commit();
                }
            }
            catch (Exception e)
            {
                if (isInternalTransaction)
                {
                    transaction.Rollback();
                }
                // Any failure in Update or SaveChanges is rethrown the same way as in Create, as a
                // new Exception with the original stack trace in its message.
                throw new Exception("Problem while updating Crm Drop down and it's dependents in DB: " + e.StackTrace);

            }
            finally
            {
                // Only a transaction begun in this call is disposed; an outer transaction stays
                // open for its owner.
                if (isInternalTransaction)
                {
                    transaction.Dispose();
                }
            }
        }
    }
}
