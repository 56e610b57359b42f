/*
 * Stores file attachment rows and looks them up by an entity key, telling kinds apart by fixed
 * Description values: loading and unloading photos and two kinds of signature. PhotoAttach stamps
 * the upload time before inserting, while Create and Update save the object as given. Every write
 * calls SaveChanges at once.
 */
using EntityModel.Models;
using NodaTime;
using NodaTime.Text;
using System.Globalization;

namespace DAOTeir.Repository
{
    public class ItgFileAttachRepository
    {
        private localdbContext _ctx;
        public ItgFileAttachRepository(localdbContext ctx)
        {
            _ctx = ctx;
        }

        public Itgfileattach? Get(int Id)
        {
            return _ctx.Itgfileattaches.FirstOrDefault(x => x.Id == Id);
        }

        public void Create(Itgfileattach itgfileattach)
        {
            _ctx.Itgfileattaches.Add(itgfileattach);
            _ctx.SaveChanges();
        }

        public void Update(Itgfileattach itgfileattach)
        {
            _ctx.Itgfileattaches.Update(itgfileattach);
            _ctx.SaveChanges();
        }

        public void PhotoAttach(Itgfileattach itgfileattach)
        {
            // The current local time is written out with a fixed invariant format and read back
            // through a NodaTime pattern, giving a LocalDateTime without fractional seconds:
            // 14:05:37.842 becomes 14:05:37.
            DateTime date = DateTime.Now;
            OffsetDateTime odt = new OffsetDateTime(new LocalDateTime(date.Year, date.Month, date.Day, date.Hour, date.Minute), Offset.Zero);
            // The template value only fills fields the pattern lacks; this pattern has every date
            // and time field, and the zero offset is dropped when LocalDateTime is taken.
            OffsetDateTimePattern pattern = OffsetDateTimePattern.Create("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture, odt);
            ParseResult<OffsetDateTime> result = pattern.Parse(date.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture));
            // If parsing fails, UploadTime keeps whatever the caller set and the row is still
            // inserted.
            if (result.Success)
            {
                itgfileattach.UploadTime = result.Value.LocalDateTime;
            }
            _ctx.Itgfileattaches.Add(itgfileattach);
            _ctx.SaveChanges();
        }

        public List<Itgfileattach> GetPhotos(string manNo)
        {
            // Only Id is read from the database; every other property of the returned objects
            // stays at its default.
            return _ctx.Itgfileattaches.Where(x => x.EntityKey.Equals(manNo) && x.Description.Equals("Loading")).Select(s => new Itgfileattach
            {
                Id = s.Id
            }).ToList();
        }

        public List<Itgfileattach> GetPhotosUnloading(string manNo)
        {
            return _ctx.Itgfileattaches.Where(x => x.EntityKey.Equals(manNo) && x.Description.Equals("Unloading")).Select(s => new Itgfileattach
            {
                Id = s.Id
            }).ToList();
        }

        public Itgfileattach? GetSign(string manNo)
        {
            // No ordering is applied, so if several rows share this key and description, which one
            // comes back is not fixed; returns null when none exists.
            return _ctx.Itgfileattaches.Where(x => x.EntityKey.Equals(manNo) && x.Description.Equals("Final Signature")).FirstOrDefault();
        }

        public Itgfileattach? GetUnloadSign(string manNo)
        {
            return _ctx.Itgfileattaches.Where(x => x.EntityKey.Equals(manNo) && x.Description.Equals("Unload Final Signature")).FirstOrDefault();
        }
    }
}
