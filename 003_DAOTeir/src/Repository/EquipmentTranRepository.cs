/*
 * Keeps per-manifest equipment rows in the EquipmentTrans set: it adds a row when equipment is
 * loaded, raises or lowers the loaded count, counts unloaded units one at a time or all at once
 * for a manifest, and reads a manifest's rows back. Rows are found by equipment code and manifest
 * document number, and the loaded-count methods also match the fleet number. Timestamps written
 * here come from the server clock at call time. The incoming date strings only decide whether a
 * timestamp is set, and are passed over when empty or equal to the default 0001-01-01T00:00:00
 * text. Each write method saves through the shared context before it returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NodaTime;
using System.Globalization;
using NodaTime.Text;

namespace DAOTeir.Repository
{
   public class EquipmentTranRepository
    {
        /// <summary>
        /// Context supplied by the caller and used for every query and save here, so its
        /// SaveChanges also writes any other changes already tracked on the same context.
        /// </summary>
        private EntityModel.Models.localdbContext _ctx = null;
        public EquipmentTranRepository(EntityModel.Models.localdbContext ctx)
        {
            _ctx = ctx;
        }

        /// <summary>
        /// Counts one more unloaded unit on the first row matching equipment code and manifest
        /// number, whatever its fleet number, and records the unloading user; when no row matches,
        /// nothing is changed or saved.
        /// </summary>
        public void AddEquipmentsUnLoaded(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            var t = _ctx.EquipmentTrans.Where(x => x.EquipmentCode == equipmenttrans.EquipmentCode && x.ManDocNo == equipmenttrans.ManDocNo).FirstOrDefault();
            if (t != null)
            {
                t.QuantityUnloaded = t.QuantityUnloaded + 1;
                t.UnloadedByUser = equipmenttrans.UnloadedByUser;
                if (!(String.IsNullOrEmpty(equipmenttrans.DateTimeLoadedStr)) && !(equipmenttrans.DateTimeLoadedStr.Equals("0001-01-01T00:00:00")))
                {
                    DateTime dateTime = DateTime.Now;
                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), NodaTime.Offset.Zero);
                    OffsetDateTimePattern offsetDateTimePattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);
                    ParseResult<OffsetDateTime> result = offsetDateTimePattern.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                }
                // The unload time comes from DateTime.Now, not from DateTimeUnloadedStr, which
                // only has to be non-empty and not the default text. The current time, cut to the
                // minute with zero offset, is the pattern's template value. The clock is formatted
                // and parsed back through the same pattern, and DateTimeUnloaded changes only when
                // that parse succeeds.
                if (!(String.IsNullOrEmpty(equipmenttrans.DateTimeUnloadedStr)) && !(equipmenttrans.DateTimeUnloadedStr.Equals("0001-01-01T00:00:00")))
                {
                    DateTime dateTime = DateTime.Now;
                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), NodaTime.Offset.Zero);
                    OffsetDateTimePattern offsetDateTimePattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);
                    ParseResult<OffsetDateTime> result = offsetDateTimePattern.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                    if (result.Success)
                    {
                        t.DateTimeUnloaded = ((OffsetDateTime)result.Value).LocalDateTime;
                    }
                }
                _ctx.EquipmentTrans.Update(t);
                _ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Takes one off the loaded count of the row matching equipment code, manifest number and
        /// fleet number, and sets DateTimeLoaded from the clock in the same way as the unload time
        /// above; no match means no change.
        /// </summary>
        public void EquipmentLoadedQuantityDecrement(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            var t = _ctx.EquipmentTrans.Where(x => x.EquipmentCode == equipmenttrans.EquipmentCode && x.ManDocNo == equipmenttrans.ManDocNo && x.FleetNo.Equals(equipmenttrans.FleetNo)).FirstOrDefault();
            if (t != null)
            {
                t.QuantityLoaded = t.QuantityLoaded - 1;
                if (!(String.IsNullOrEmpty(equipmenttrans.DateTimeLoadedStr)) && !(equipmenttrans.DateTimeLoadedStr.Equals("0001-01-01T00:00:00")))
                {
                    DateTime dateTime = DateTime.Now;
                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), NodaTime.Offset.Zero);
                    OffsetDateTimePattern offsetDateTimePattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);
                    ParseResult<OffsetDateTime> result = offsetDateTimePattern.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                    if (result.Success)
                    {
                        t.DateTimeLoaded = ((OffsetDateTime)result.Value).LocalDateTime;
                    }
                }
                _ctx.EquipmentTrans.Update(t);
                _ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Marks every row of the manifest as fully unloaded by copying each row's loaded count
        /// into its unloaded count, so a row with 5 loaded and 2 unloaded ends with 5 unloaded; a
        /// manifest with no rows does nothing.
        /// </summary>
        public void BulkUnloading(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            var items = _ctx.EquipmentTrans.Where(x => x.ManDocNo == equipmenttrans.ManDocNo).ToList();
            foreach(var item in items)
            {
                item.QuantityUnloaded = item.QuantityLoaded;
                item.UnloadedByUser = equipmenttrans.UnloadedByUser;
                // The time is read from the clock once per row, so rows can get different minutes
                // if the minute turns during the loop.
                if (!(String.IsNullOrEmpty(equipmenttrans.DateTimeUnloadedStr)) && !(equipmenttrans.DateTimeUnloadedStr.Equals("0001-01-01T00:00:00")))
                {
                    DateTime dateTime = DateTime.Now;
                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), NodaTime.Offset.Zero);
                    OffsetDateTimePattern offsetDateTimePattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);
                    ParseResult<OffsetDateTime> result = offsetDateTimePattern.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                    if (result.Success)
                    {
                        item.DateTimeUnloaded = ((OffsetDateTime)result.Value).LocalDateTime;
                    }
                }
                _ctx.EquipmentTrans.Update(item);
                // Saving inside the loop writes each row with its own SaveChanges call rather than
                // one call for the whole manifest.
                _ctx.SaveChanges();
            }          
        }

        /// <summary>
        /// Adds one to the loaded count of the row matching equipment code, manifest number and
        /// fleet number, with the same clock-based DateTimeLoaded update as the decrement and no
        /// change when nothing matches.
        /// </summary>
        public void EquipmentLoadedQuantityIncrement(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            var t = _ctx.EquipmentTrans.Where(x => x.EquipmentCode == equipmenttrans.EquipmentCode && x.ManDocNo == equipmenttrans.ManDocNo && x.FleetNo.Equals(equipmenttrans.FleetNo)).FirstOrDefault();
            if (t != null)
            {
                t.QuantityLoaded = t.QuantityLoaded + 1;
                if (!(String.IsNullOrEmpty(equipmenttrans.DateTimeLoadedStr)) && !(equipmenttrans.DateTimeLoadedStr.Equals("0001-01-01T00:00:00")))
                {
                    DateTime dateTime = DateTime.Now;
                    OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), NodaTime.Offset.Zero);
                    OffsetDateTimePattern offsetDateTimePattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);
                    ParseResult<OffsetDateTime> result = offsetDateTimePattern.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                    if (result.Success)
                    {
                        t.DateTimeLoaded = ((OffsetDateTime)result.Value).LocalDateTime;
                    }
                }
                _ctx.EquipmentTrans.Update(t);
                _ctx.SaveChanges();
            }
        }

        /// <summary>
        /// Inserts the passed entity as a new row with the keys and counts it already carries; only
        /// DateTimeLoaded is filled in here, from the current clock, when DateTimeLoadedStr is set
        /// and not the default text.
        /// </summary>
        public void EquipmentLoadedOnVehicle(EntityModel.Models.EquipmentTran equipmenttrans)
        {
            if (!(String.IsNullOrEmpty(equipmenttrans.DateTimeLoadedStr)) && !(equipmenttrans.DateTimeLoadedStr.Equals("0001-01-01T00:00:00")))
            {
                DateTime dateTime = DateTime.Now;
                OffsetDateTime dt = new OffsetDateTime(new LocalDateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute), NodaTime.Offset.Zero);
                OffsetDateTimePattern offsetDateTimePattern = OffsetDateTimePattern.Create("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture, dt);
                ParseResult<OffsetDateTime> result = offsetDateTimePattern.Parse(dateTime.ToString("MM/dd/yyyy hh:mm:ss", CultureInfo.InvariantCulture));
                if (result.Success)
                {
                    equipmenttrans.DateTimeLoaded = ((OffsetDateTime)result.Value).LocalDateTime;
                }
            }
            _ctx.EquipmentTrans.Add(equipmenttrans);
            _ctx.SaveChanges();
        }

        /// <summary>
        /// Returns every row for the manifest number, or an empty list when there are none;
        /// GetManifestLoadedEquipments runs the same query.
        /// </summary>
        public List<EntityModel.Models.EquipmentTran> GetLoadedEquipments(int docno)
        {
            List<EntityModel.Models.EquipmentTran> items = new List<EntityModel.Models.EquipmentTran>();
            items = _ctx.EquipmentTrans.Where(x => x.ManDocNo.Equals(docno)).ToList();
            return items;
        }
        public List<EntityModel.Models.EquipmentTran> GetManifestLoadedEquipments(int docno)
        {
            List<EntityModel.Models.EquipmentTran> items = new List<EntityModel.Models.EquipmentTran>();
            items = _ctx.EquipmentTrans.Where(x => x.ManDocNo.Equals(docno)).ToList();
            return items;
        }
    }
}
