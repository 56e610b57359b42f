/*
 * Carries one app event for a single task. Unlike TaskModel, whose task is a list, task here is
 * one task number. The fields beside it hold the pallet data, reason, signature or photo that the
 * event brings, along with device time, timezone and location.
 */
using System.Collections.Generic;
using EntityModel.PartialModel;

namespace EntityModel.Models.PartialModel
{
    /// <summary>
    /// Event request from the app for a single task: pallets, items, delay, signature or photo.
    /// </summary>
    public class TasksModel
    {
        public string reqClass { get; set; }
        public string reqMethod { get; set; }
        public int task { get; set; }
        public TaskPalletData palletData { get; set; }
        /// <summary>
        /// Each Item gives the quantity loaded or unloaded for one item line of this task.
        /// </summary>
        public List<Item> items { get; set; }
        public string actionType { get; set; }
        public string reasonCode { get; set; }
        public string reasonText { get; set; }
        public string signer { get; set; }
        public string signature { get; set; }
        public int quantity { get; set; }
        public string info { get; set; }
        public string photo { get; set; }
        public string photoType { get; set; }
        public long time { get; set; }
        public string timezone { get; set; }
        public string deviceId { get; set; }
        public UserInfo userInfo { get; set; }
        public Loc loc { get; set; }
    }
}
