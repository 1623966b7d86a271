using System;
using Net.Protocol;
using Thrift.Protocol;
using Thrift.Transport;
using UnityEngine;

/// <summary>
/// Keeps the table the player joined in PlayerPrefs, so that after a reconnect (or a restart) the
/// client asks the server to restore it and recognizes the table room it is put back into.
/// </summary>
public static class RestoreData
{
    private const string Key = "RestoreData.Table";

    public static bool HasRestore
    {
        get { return PlayerPrefs.HasKey(Key); }
    }

    public static void Save()
    {
        var transport = new TMemoryBuffer();
        Client.CurrentTable.Write(new TBinaryProtocol(transport));
        PlayerPrefs.SetString(Key, Convert.ToBase64String(transport.GetBuffer()));
        PlayerPrefs.Save();
    }

    public static void Clean()
    {
        PlayerPrefs.DeleteKey(Key);
    }

    /// <summary>
    /// Hands the saved table back as Client.CurrentTable (its rule follows when Rules arrive), so
    /// the room join that the server sends loads that table's scene.
    /// </summary>
    public static void Restore()
    {
        if (!HasRestore)
            return;

        var table = new TableInfo();
        table.Read(new TBinaryProtocol(new TMemoryBuffer(Convert.FromBase64String(PlayerPrefs.GetString(Key)))));
        Client.CurrentTable = table;
        if (Client.Rules != null)
            Client.CurrentRule = TableInfoHelper.Rule(table);
    }
}
