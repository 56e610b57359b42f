/*
 * Adds seven optional properties to ListHelper with no logic. Id and FileSize are int? and the
 * rest are strings, so each may stay null.
 */
namespace DAOTeir.ListHelpers
{
    public class ItgFileAttachListHelper : ListHelper
    {
		public int? Id { get; set; }

		public string EntityClass { get; set; }

		public string EntityKey { get; set; }

		public string FileName { get; set; }

		public string Description { get; set; }

		public string UploadUser { get; set; }

		public int? FileSize { get; set; }

    }
}
