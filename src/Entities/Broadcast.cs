namespace Business.Entities
{
    /// <summary>
    /// Processing states of an uploaded broadcast file, from upload to its outcome.
    /// </summary>
    public enum FileStatusType
    {
        Waiting = 0,
        Processing = 1,
        Sent = 2,
        Fail = 3
    }

    /// <summary>
    /// A broadcast event's file as the file processor sees it.
    /// </summary>
    public class BroadcastEvent
    {
        public int eventID { get; set; }
        public string fileName { get; set; }
        public FileStatusType fileStatus { get; set; }
        public int? totalNum { get; set; }
    }

    public class MIDENO_Broadcast
    {
        public string EventID { get; set; }
        public string BroadcastMethod { get; set; }
        public string PhoneNoList { get; set; }
        public string NewFileName { get; set; }
        public string BroadcastTime { get; set; }
        public string DepartmentCode { get; set; }
        public string CampaginCode { get; set; }
        public string MessageContent { get; set; }
        public string MessageLanguage { get; set; }
        public string MessageOption { get; set; }
        public bool Critical { get; set; }
    }
}
