/*
 * Replacement for the SmartFox 2X client API's SFSObject. Each value keeps its SFS type (the .NET type of the stored
 * value: bool, byte, short, int, long, string, ByteArray, ISFSObject, ISFSArray, or null for NULL). A getter of another
 * type throws InvalidCastException, a NULL read as a value type throws NullReferenceException, and a missing key
 * gives the type's default, as the real API does.
 */
using System.Collections.Generic;
using System.Text;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        bool ContainsKey(string key);
        int Size();
        bool GetBool(string key);
        byte GetByte(string key);
        int GetInt(string key);
        long GetLong(string key);
        string GetUtfString(string key);
        ByteArray GetByteArray(string key);
        ISFSObject GetSFSObject(string key);
        ISFSArray GetSFSArray(string key);
        void PutNull(string key);
        void PutBool(string key, bool val);
        void PutByte(string key, byte val);
        void PutShort(string key, short val);
        void PutInt(string key, int val);
        void PutLong(string key, long val);
        void PutUtfString(string key, string val);
        void PutByteArray(string key, ByteArray val);
        void PutSFSObject(string key, ISFSObject val);
        void PutSFSArray(string key, ISFSArray val);
        string GetDump(bool format);
        string GetDump();
    }

    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> Data = new Dictionary<string, object>();

        T Get<T>(string key)
        {
            object val;
            return Data.TryGetValue(key, out val) ? (T)val : default(T);
        }

        public bool ContainsKey(string key) { return Data.ContainsKey(key); }
        public int Size() { return Data.Count; }

        public bool GetBool(string key) { return Get<bool>(key); }
        public byte GetByte(string key) { return Get<byte>(key); }
        public int GetInt(string key) { return Get<int>(key); }
        public long GetLong(string key) { return Get<long>(key); }
        public string GetUtfString(string key) { return Get<string>(key); }
        public ByteArray GetByteArray(string key) { return Get<ByteArray>(key); }
        public ISFSObject GetSFSObject(string key) { return Get<ISFSObject>(key); }
        public ISFSArray GetSFSArray(string key) { return Get<ISFSArray>(key); }

        public void PutNull(string key) { Data[key] = null; }
        public void PutBool(string key, bool val) { Data[key] = val; }
        public void PutByte(string key, byte val) { Data[key] = val; }
        public void PutShort(string key, short val) { Data[key] = val; }
        public void PutInt(string key, int val) { Data[key] = val; }
        public void PutLong(string key, long val) { Data[key] = val; }
        public void PutUtfString(string key, string val) { Data[key] = val; }
        public void PutByteArray(string key, ByteArray val) { Data[key] = val; }
        public void PutSFSObject(string key, ISFSObject val) { Data[key] = val; }
        public void PutSFSArray(string key, ISFSArray val) { Data[key] = val; }

        public string GetDump() { return GetDump(true); }

        public string GetDump(bool format)
        {
            var sb = new StringBuilder();
            Dump(sb, Data, "");
            return sb.ToString();
        }

        // One "(type) key: value" line per entry; a nested container's entries follow, one tab further in.
        internal static void Dump(StringBuilder sb, IEnumerable<KeyValuePair<string, object>> items, string indent)
        {
            foreach (var p in items)
            {
                sb.Append(indent).Append('(').Append(Wire.TypeName(p.Value)).Append(") ").Append(p.Key).Append(": ");
                if (p.Value is SFSObject o) Dump(sb.Append('\n'), o.Data, indent + "\t");
                else if (p.Value is SFSArray a) Dump(sb.Append('\n'), a.Items, indent + "\t");
                else sb.Append(p.Value is ByteArray b ? "[" + b.Length + " bytes]" : p.Value).Append('\n');
            }
        }
    }
}
