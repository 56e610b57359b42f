/*
 * Adds four optional string properties to ListHelper, each able to stay null, with no logic.
 */
namespace DAOTeir.ListHelpers
{
    public class ItgslSprListHelper:ListHelper
    {
	  public string SmanCode { get; set; }

	  public string SmanName { get; set; }

	  public string SmanEmail { get; set; }

        public string quickSearch { get; set; }

    }
}
