/*
 * The wire format between this Sfs2X replacement and the game server stand-in (stubs/GameServer); it is our own, not
 * SmartFox's. Each message is one line of JSON: an object whose every value is [tag, value], the tag naming the SFS
 * type so both ends rebuild the SFSObject exactly: N null, B bool, Y byte, H short, I int, L long, S utf string,
 * A byte array (base64), O object, R array (a JSON array of [tag, value] elements).
 * Example: {"cmd":["S","LOGIN"],"params":["O",{"errorCode":["Y",2]}]}
 */
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using Sfs2X.Entities.Data;

namespace Sfs2X.Util
{
    public static class Wire
    {
        static readonly (Type type, string tag, string name)[] Types =
        {
            (typeof(bool), "B", "bool"), (typeof(byte), "Y", "byte"), (typeof(short), "H", "short"),
            (typeof(int), "I", "int"), (typeof(long), "L", "long"), (typeof(string), "S", "utf_string"),
            (typeof(ByteArray), "A", "byte_array"), (typeof(SFSObject), "O", "sfs_object"), (typeof(SFSArray), "R", "sfs_array")
        };

        static int Index(object val) { return val == null ? -1 : Array.FindIndex(Types, t => t.type == val.GetType()); }

        internal static string TypeName(object val) { var i = Index(val); return i < 0 ? "null" : Types[i].name; }

        public static string Write(ISFSObject obj)
        {
            var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms)) WriteObject(w, (SFSObject)obj);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        public static SFSObject Read(string line)
        {
            using (var doc = JsonDocument.Parse(line)) return ReadObject(doc.RootElement);
        }

        static void WriteObject(Utf8JsonWriter w, SFSObject obj)
        {
            w.WriteStartObject();
            foreach (var p in obj.Data)
            {
                w.WritePropertyName(p.Key);
                WriteValue(w, p.Value);
            }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object val)
        {
            var i = Index(val);
            w.WriteStartArray();
            w.WriteStringValue(i < 0 ? "N" : Types[i].tag);
            switch (val)
            {
                case null: break;
                case bool b: w.WriteBooleanValue(b); break;
                case string s: w.WriteStringValue(s); break;
                case ByteArray a: w.WriteBase64StringValue(a.Bytes); break;
                case SFSObject o: WriteObject(w, o); break;
                case SFSArray r:
                    w.WriteStartArray();
                    foreach (var e in r.Data) WriteValue(w, e);
                    w.WriteEndArray();
                    break;
                default: w.WriteNumberValue(Convert.ToInt64(val)); break;
            }
            w.WriteEndArray();
        }

        static SFSObject ReadObject(JsonElement e)
        {
            var obj = new SFSObject();
            foreach (var p in e.EnumerateObject()) obj.Data[p.Name] = ReadValue(p.Value);
            return obj;
        }

        static object ReadValue(JsonElement e)
        {
            var v = e.GetArrayLength() > 1 ? e[1] : default(JsonElement);
            switch (e[0].GetString())
            {
                case "B": return v.GetBoolean();
                case "Y": return v.GetByte();
                case "H": return v.GetInt16();
                case "I": return v.GetInt32();
                case "L": return v.GetInt64();
                case "S": return v.GetString();
                case "A": return new ByteArray(v.GetBytesFromBase64());
                case "O": return ReadObject(v);
                case "R":
                    var arr = new SFSArray();
                    foreach (var x in v.EnumerateArray()) arr.Data.Add(ReadValue(x));
                    return arr;
                default: return null;
            }
        }
    }
}
