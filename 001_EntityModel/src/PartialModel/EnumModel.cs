/*
 * Groups the string and integer codes for activity actions, consignment and manifest stages,
 * document types, tracking events, manifest updates, request methods, task actions, task stages
 * and task types. The codes are const fields in nested static classes, so they are compiled into
 * the code that uses them and need no EnumModel instance. Several sets share values:
 * ActivityActionCode, ConsignmentStage and TaskType reuse codes such as PIC and DEL, ManifestStage
 * holds readable labels instead of codes, and ConsignmentStageNum and ManifestStageNum number
 * their stages differently.
 */
namespace EntityModel.PartialModel
{
    public class EnumModel
    {
        public EnumModel()
        {
        }
        public static class ActivityActionCode
        {
            /// <summary>
            /// NEW, ALO, ACC, PIC, POP, DEL and POD equal the ConsignmentStage values, but REJECT
            /// is RJT while ConsignmentStage.Rejected is REJ, so a rejected stage does not equal
            /// the reject action code.
            /// </summary>
            public const string ALLOCATED = "ALO";
            public const string COPY = "CPY";
            public const string DEALLOCATE = "DEA";
            public const string EMAILED = "EML";
            public const string UPDATED = "UPD";
            public const string CANCLED = "CAN";
            public const string DELAYED = "DLY";
            public const string ENTRY = "ENT";
            public const string POST = "PST";
            public const string UNPOST = "UNP";
            public const string PRINT = "PRN";
            public const string REJECT = "RJT";
            public const string NEW = "NEW";
            public const string PICKED = "PIC";
            public const string ACCEPTED = "ACC";
            /// <summary>
            /// Stored as POP, the same code as ConsignmentStage.In_Transit.
            /// </summary>
            public const string INTRANSIT = "POP";
            public const string PROOFOFDELIVERY = "POD";
            public const string DELIVERED = "DEL";
        }

        public static class ConsignmentStage
        {
            public const string NEW = "NEW";
            public const string Allocated = "ALO";
            public const string Accepted = "ACC";
            public const string PickedUp = "PIC";
            public const string In_Transit = "POP";
            public const string Delivered = "DEL";
            public const string Proof_of_Delivery = "POD";
            /// <summary>
            /// Rejected has no entry in ConsignmentStageNum.
            /// </summary>
            public const string Rejected = "REJ";
        }

        public static class ConsignmentStageNum
        {
            /// <summary>
            /// Numbers rise with stage order from NEW at 0 to POD at 6, and the field names match
            /// the ConsignmentStage codes, so the stage coded PIC is 3.
            /// </summary>
            public const int NEW = 0;
            public const int ALO = 1;
            public const int ACC = 2;
            public const int PIC = 3;
            public const int POP = 4;
            public const int DEL = 5;
            public const int POD = 6;
        }
        public static class DocumentType
        {
            /// <summary>
            /// Single letters; RequestMethod reuses W and M with the same meaning names.
            /// </summary>
            public const string CONSIGNMENT = "C";
            public const string WAREHOUSEORDER = "W";
            public const string MANIFEST = "M";
        }
        public static class JobTrackingStage
        {
            public const string EVENTTYPE_SCANIN = "ScanIn";
            public const string EVENTTYPE_SCANOUT = "ScanOut";
            public const string EVENTTYPE_BATCH_SOG = "BatchSOG";
            public const string EVENTTYPE_SOG = "ExpressSOG";
            public const string EVENTTYPE_SOG_PHOTO = "SOGPhoto";
            public const string EVENTTYPE_GPS = "VehicleGPS";
            public const string EVENTTYPE_MANSPSTART = "ManSpStart";
            public const string EVENTTYPE_MANSPFINISH = "ManSpFinish";
            public const string EVENTTYPE_MANCLOCKON = "ManClockOn";
            public const string EVENTTYPE_MANCLOCKOFF = "ManClockOff";
            public const string EVENTTYPE_MANDELAY = "ManDelay";
            public const string EVENTTYPE_MANMEAL = "ManMeal";
            public const string EVENTTYPE_MANBREAK = "ManBreak";
            /// <summary>
            /// These two repeat the values of MANCLOCKON and MANCLOCKOFF, so an event string equal
            /// to "ManClockOn" matches both names.
            /// </summary>
            public const string EVENTTYPE_MANDRIVERSTART = "ManClockOn";
            public const string EVENTTYPE_MANDRIVERFINISH = "ManClockOff";
            public const string EVENTTYPE_GEOFENCE = "GfAlert";
            public const string EVENTTYPE_TASK_COMPLETE = "TaskComplete";
            public const string EVENTTYPE_TASK_DELAY = "TaskDelay";
            public const string EVENTTYPE_TASK_SIGN = "TaskSign";
            public const string EVENTTYPE_TASK_PHOTO = "TaskPhoto";
            public const string EVENTTYPE_TASK_QUANTITY = "TaskQuantity";
            public const string EVENTTYPE_TASK_BARCODE = "TaskBarcode";
            public const string EVENTTYPE_CONNOTE_STAGE = "ConStage";
            public const string EVENTTYPE_MAN_STAGE = "ManStage";
            public const string EVENTTYPE_PRE_SCAN = "PreScan";
            public const string EVENTTYPE_SCAN_CODE = "ScanCode";
            public const string EVENTTYPE_JOBDELAY = "ConDelay";
            public const string EVENTTYPE_DRIVER_NOTES = "DriverNotes";
            public const string EVENTTYPE_POD = "PodReceived";
            public const string EVENTTYPE_PICKUPSCAN = "PickupScan";
        }
        public static class ManifestStage
        {
            /// <summary>
            /// Field names are the stage codes and values are readable labels, so ManifestStage.PIC
            /// gives "Picked Up", not "PIC".
            /// </summary>
            public const string NEW = "New";
            public const string ALO = "Allocated";
            public const string ACC = "Accepted";
            public const string PIC = "Picked Up";
            public const string POP = "In Transit";
            public const string DEL = "Delivered";
            public const string POD = "Proof of Delivery";
            public const string REJ = "Rejected";
        }
        public static class ManifestStageNum
        {
            /// <summary>
            /// Separate from ConsignmentStageNum: ACCEPT is 1 here while ACC is 2 there, and REJECT
            /// at 3 lies between PICKED and DELIVERED.
            /// </summary>
            public const int NEW = 0;
            public const int ACCEPT = 1;
            public const int PICKED = 2;
            public const int REJECT = 3;
            public const int DELIVERED = 4;
        }

        public static class ManifestUpdateType
        {
            /// <summary>
            /// Values are lowercase except ADDJOBS, which is "addJob", and DELIVERY is "delivered";
            /// C# string equality is case-sensitive by default, so the exact spelling matters.
            /// </summary>
            public const string ACCEPT = "accept";
            public const string PICKUP = "pickup";
            public const string DELIVERY = "delivered";
            public const string REJECT = "reject";

            public const string VALIDATE = "validate";
            public const string ADDJOBS = "addJob";
        }

        public static class RequestMethod
        {
            /// <summary>
            /// WAREHOUSEORDER and MANIFEST repeat the DocumentType letters.
            /// </summary>
            public const string TASK_RECEIVE = "receive";
            public const string WAREHOUSEORDER = "W";
            public const string MANIFEST = "M";
        }

        public static class TaskAction
        {
            public const string TaskAction_AcceptTask = "AcceptTask";
            public const string TaskAction_Event = "Event";
            public const string TaskAction_CompleteTask = "CompleteTask";
            public const string TaskAction_ReceiveTask = "ReceiveTask";
            public const string TaskAction_RejectTask = "RejectTask";
            public const string TaskAction_JobDelay = "JobDelay";
        }

        public static class TaskStage
        {
            /// <summary>
            /// Sorted by value the stages run NEW 0, DEALLOCATED 5, ALLOCATED 10, SENT 20, REJECTED
            /// 30, RECEIVED 35, ACCEPTED 40, STARTED 50, COMPLETED 60, which is not the declaration
            /// order; any comparison by size follows these numbers.
            /// </summary>
            public const int NEW = 0;
            public const int ALLOCATED = 10;
            public const int DEALLOCATED = 5;
            public const int SENT = 20;
            public const int REJECTED = 30;
            public const int ACCEPTED = 40;
            public const int RECEIVED = 35;
            public const int STARTED = 50;
            public const int COMPLETED = 60;
           
        }
        public static class TaskType
        {
            /// <summary>
            /// PICKUP and DELIVERY reuse the consignment codes PIC and DEL; MANIFEST is the
            /// separate code MPC.
            /// </summary>
            public const string PICKUP = "PIC";
            public const string DELIVERY = "DEL";
            public const string MANIFEST = "MPC";
        }
    }
}
