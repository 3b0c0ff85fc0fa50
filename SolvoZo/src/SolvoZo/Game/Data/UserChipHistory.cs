/*
 * Serializable chip history entry. The parameterless constructor gives zero and empty values, and
 * the other constructor copies the id, chip, from_who, date and time keys out of an ISFSObject.
 */
using Sfs2X.Entities.Data;

namespace SolvoZo.Game.Data
{
    [System.Serializable]
    public class UserChipHistory {
        public int id;
        public int chip;
        public string from_who;
        public string date;
        public string time;

        public UserChipHistory() {
            this.id = 0;
            this.chip = 0;
            this.from_who = string.Empty;
            this.date = string.Empty;
            this.time = string.Empty;
        }

        public UserChipHistory (ISFSObject data) {
            id = data.GetInt("id");
            chip = data.GetInt("chip");
            from_who = data.GetUtfString("from_who");
            date = data.GetUtfString("date");
            time = data.GetUtfString("time");
        }
    }
}
