// Stand-in for the SmartFoxServer 2X client API: the data objects (Sfs2X.Entities.Data, Sfs2X.Util.ByteArray).
using System.Collections.Generic;
using Sfs2X.Util;

namespace Sfs2X.Entities.Data
{
    public interface ISFSObject
    {
        string GetUtfString(string key);
        void PutUtfString(string key, string val);
        int GetInt(string key);
        void PutInt(string key, int val);
        bool GetBool(string key);
        void PutBool(string key, bool val);
        ByteArray GetByteArray(string key);
        void PutByteArray(string key, ByteArray val);
        ISFSObject GetSFSObject(string key);
        void PutSFSObject(string key, ISFSObject val);
    }

    /// <summary>Keys in insertion order; a missing key gives null, 0 or false.</summary>
    public class SFSObject : ISFSObject
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public string GetUtfString(string key) => Get(key) as string;
        public void PutUtfString(string key, string val) => Values[key] = val;
        public int GetInt(string key) => Get(key) is int v ? v : 0;
        public void PutInt(string key, int val) => Values[key] = val;
        public bool GetBool(string key) => Get(key) is bool v && v;
        public void PutBool(string key, bool val) => Values[key] = val;
        public ByteArray GetByteArray(string key) => Get(key) as ByteArray;
        public void PutByteArray(string key, ByteArray val) => Values[key] = val;
        public ISFSObject GetSFSObject(string key) => Get(key) as ISFSObject;
        public void PutSFSObject(string key, ISFSObject val) => Values[key] = val;

        internal object Get(string key)
        {
            object v;
            return Values.TryGetValue(key, out v) ? v : null;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            foreach (var kv in Values)
            {
                parts.Add(kv.Key + ": " + kv.Value);
            }
            return "{" + string.Join(", ", parts) + "}";
        }
    }
}

namespace Sfs2X.Util
{
    public class ByteArray
    {
        public ByteArray(byte[] buf)
        {
            Bytes = buf;
        }

        public byte[] Bytes { get; private set; }

        public override string ToString()
        {
            return "[ByteArray " + Bytes.Length + "]";
        }
    }
}
