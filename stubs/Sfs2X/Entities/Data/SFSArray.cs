/*
 * Replacement for the SmartFox 2X client API's SFSArray: a list of typed values (see SFSObject). GetSFSObject gives
 * null for a NULL element or an index past the end; an element of another type throws InvalidCastException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sfs2X.Entities.Data
{
    public interface ISFSArray
    {
        int Size();
        ISFSObject GetSFSObject(int index);
        void AddNull();
        void AddSFSObject(ISFSObject val);
        string GetDump(bool format);
    }

    public class SFSArray : ISFSArray
    {
        internal readonly List<object> Data = new List<object>();

        public int Size() { return Data.Count; }
        public ISFSObject GetSFSObject(int index) { return index < Data.Count ? (ISFSObject)Data[index] : null; }
        public void AddNull() { Data.Add(null); }
        public void AddSFSObject(ISFSObject val) { Data.Add(val); }

        internal IEnumerable<KeyValuePair<string, object>> Items
        {
            get { return Data.Select((v, i) => new KeyValuePair<string, object>(i.ToString(), v)); }
        }

        public string GetDump(bool format)
        {
            var sb = new StringBuilder();
            SFSObject.Dump(sb, Items, "");
            return sb.ToString();
        }
    }
}
