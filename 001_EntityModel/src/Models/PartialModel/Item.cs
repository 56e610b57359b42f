namespace EntityModel.Models.PartialModel
{
    /// <summary>
    /// Quantity loaded or unloaded for one item line (Oxciteme.LineId) of a task.
    /// </summary>
    public class Item
    {
        public int itemId { get; set; }
        public int quantity { get; set; }
    }
}
