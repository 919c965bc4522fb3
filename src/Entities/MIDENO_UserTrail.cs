using System.Collections.Generic;
using System.Linq;

namespace Business.Entities
{
    /// <summary>
    /// One user's audit trail for a session: the session's fields stay, the per-action fields and
    /// the collected old/new values are cleared by resetTrail after each action.
    /// </summary>
    public class MIDENO_UserTrail
    {
        private Dictionary<string, string> oldValues = new Dictionary<string, string>();
        private Dictionary<string, string> newValues = new Dictionary<string, string>();

        public string SessionID { get; set; }
        public string UserID { get; set; }
        public string LoginTime { get; set; }
        public string LogoutTime { get; set; }
        public string Module { get; set; }
        public string ActionName { get; set; }
        public string ActionDate { get; set; }
        public string RequiredID { get; set; } = "";
        public string EditTitle { get; set; } = "";
        public string OldMappingValue { get; set; } = "";
        public string NewMappingValue { get; set; } = "";

        /// <summary>
        /// The collected "field: value" pairs, comma-joined in the order the fields were set.
        /// </summary>
        public string OldValue { get { return join(oldValues); } }
        public string NewValue { get { return join(newValues); } }

        public void insertOldValue(string field, string value)
        {
            oldValues[field] = value;
        }

        public void insertNewValue(string field, string value)
        {
            newValues[field] = value;
        }

        /// <summary>
        /// Keeps only the fields whose old and new values differ.
        /// </summary>
        public void validateValue()
        {
            foreach (string field in oldValues.Keys.ToList())
            {
                string value;
                if (newValues.TryGetValue(field, out value) && value == oldValues[field])
                {
                    oldValues.Remove(field);
                    newValues.Remove(field);
                }
            }
        }

        public void resetTrail()
        {
            ActionName = null;
            ActionDate = null;
            RequiredID = "";
            EditTitle = "";
            OldMappingValue = "";
            NewMappingValue = "";
            oldValues.Clear();
            newValues.Clear();
        }

        private static string join(Dictionary<string, string> values)
        {
            return string.Join(",", values.Select(v => v.Key + ": " + v.Value));
        }
    }
}
