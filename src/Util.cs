/*
 * Static helpers for logging, for Thrift packets stored inside SFS objects, for cached HTTP
 * downloads and for deferred object lookup. The Log and LogError overloads write only in
 * development builds. ReadFrom, WriteTo and Clone all use the binary Thrift protocol over a memory
 * buffer, with the packet class name stored under "t" and the bytes under "b". LoadCached keeps
 * the downloaded text in a file and its ETag in PlayerPrefs, under a key derived from the URL. It
 * sends that ETag as If-None-Match, so an unchanged resource is read from the file.
 */
using BuildSystem;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using UnityEngine;
using UniRx;

internal static class Util
{
    public static void Log(string msg)
    {
        if (!BuildConfigUtil.DevelopmentBuild)
            return;
        Debug.Log(msg);
    }

    public static void Log(object obj)
    {
        if (!BuildConfigUtil.DevelopmentBuild)
            return;
        Debug.Log(obj.ToString());
    }

    public static void Log(string msg, params object[] format)
    {
        if (!BuildConfigUtil.DevelopmentBuild)
            return;
        Debug.Log(string.Format(msg, format));
    }

    public static void LogError(string msg, params object[] format)
    {
        if (!BuildConfigUtil.DevelopmentBuild)
            return;
        Debug.LogError(string.Format(msg, format));
    }

    public static void PrintEventError(string title, BaseEvent ev)
    {
        if (ev != null && ev.Params != null && ev.Params.Count > 0)
        {
            string s = string.Empty;
            foreach (System.Collections.DictionaryEntry item in ev.Params)
            {
                // Each parameter becomes |[key] = [value]|, so two entries give a message like
                // "title : |[a] = [1]||[b] = [2]|".
                s += string.Format("|[{0}] = [{1}]|", item.Key, item.Value);
            }
            s = string.Format("{0} : {1}", title, s);
            // The message is passed as an argument to "{0}", so braces inside parameter values are
            // not read as format placeholders.
            LogError("{0}", s);
        }
        else
        {
            LogError("{0}", title);
        }
    }

    public static T ReadFrom<T>(ISFSObject obj) where T : TBase, new()
    {
        string type = obj.GetUtfString("t");
        // A missing "t" entry is accepted. Only a present name that differs from T's class name is
        // rejected.
        if (type != null && type != typeof(T).Name)
        {
            throw new Exception("Attempted to desirialize packet of type " + type + " into wrong type " + typeof(T).Name);
        }

        var transport = new TMemoryBuffer(obj.GetByteArray("b").Bytes);
        var protocol = new TBinaryProtocol(transport);
        var res = new T();
        res.Read(protocol);
        return res;
    }

    /// <summary>
    /// The inverse of ReadFrom: the class name under "t", the Thrift bytes under "b".
    /// </summary>
    public static void WriteTo<T>(ISFSObject obj, T msg) where T : TBase
    {
        var transport = new TMemoryBuffer();
        msg.Write(new TBinaryProtocol(transport));
        obj.PutUtfString("t", msg.GetType().Name);
        obj.PutByteArray("b", new Sfs2X.Util.ByteArray(transport.GetBuffer()));
    }

    /// <summary>
    /// A deep copy through Thrift.
    /// </summary>
    public static T Clone<T>(T msg) where T : TBase, new()
    {
        var transport = new TMemoryBuffer();
        msg.Write(new TBinaryProtocol(transport));
        var res = new T();
        res.Read(new TBinaryProtocol(new TMemoryBuffer(transport.GetBuffer())));
        return res;
    }

    public static string VersionKey(string url)
    {
        // The key is the URL's bytes in the default encoding, written as dash-separated hex pairs,
        // so "ab" becomes "61-62".
        return BitConverter.ToString(Encoding.Default.GetBytes(url));
    }

    public static void LoadCached(string url, string path, Action<string> callback, Action<float> progress = null, Action<Exception> error = null)
    {
        string versionKey = Util.VersionKey(url);
        string version = PlayerPrefs.GetString(versionKey);

        var header = new Dictionary<string, string> { { "If-None-Match", version } };

        Action<Exception> onError = e =>
        {
            if (error != null)
            {
                error(e);
            }
            else
            {
                LogError(e.Message);
            }
        };

        Action<WWW> onComplete = (www) =>
        {
            // Zero downloaded bytes is taken to mean the resource did not change, so the file
            // written earlier at path is returned.
            if (www.bytesDownloaded == 0)
            {
                callback(File.ReadAllText(path));
            }
            else
            {
                string res = www.text;
                File.WriteAllText(path, res);

                if (www.responseHeaders.ContainsKey("ETAG"))
                {
                    // Without an ETAG header, the old version string is stored again.
                    version = www.responseHeaders["ETAG"];
                }

                PlayerPrefs.SetString(versionKey, version);
                callback(res);
            }
        };


        var req = ObservableWWW.GetWWW(url, header, progress != null ? new Progress<float>(progress) : null);
        req.Subscribe(onComplete, onError);
    }

    public static void FindObjectOfType<T>(Action<T> callback) where T : UnityEngine.Object
    {
        T obj = UnityEngine.Object.FindObjectOfType<T>();
        Action<object> invokeCallback = (o) =>
        {
            callback(obj);
        };

        // When no object of type T exists, the callback is never called. Otherwise it runs later
        // through MainThreadDispatcher, not inside this call.
        if (obj != null)
            MainThreadDispatcher.Post(invokeCallback, null);
    }
}
