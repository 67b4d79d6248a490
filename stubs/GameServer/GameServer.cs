// Stand-in for the game's server behind WWW: data-handler.php runs the posted statement on a
// SQLite file; api/visit records a visit; api/getuser answers which posted ids have profiles.
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Prime31;
using UnityEngine;

public static class GameServer
{
    // The database file, shared by every run on the machine.
    public static string databasePath = Path.Combine(Path.GetTempPath(), "farm-game-server.sqlite");

    private const string Schema =
        "CREATE TABLE IF NOT EXISTS user_profiles (fbid TEXT PRIMARY KEY, FarmData TEXT, GiftItem TEXT, MineLand TEXT, " +
        "NPCRelation TEXT, PlayerBag TEXT, PlayerOrders TEXT, Randomizer TEXT, ShopToolDataPath TEXT, TimeManager TEXT, " +
        "WarehouseItem TEXT, PlayerTools TEXT);" +
        "CREATE TABLE IF NOT EXISTS visits (from_fbid TEXT, to_fbid TEXT, time TEXT);";

#pragma warning disable CA2255 // registering with WWW when the stand-ins load is the point
    [ModuleInitializer]
    internal static void Register()
    {
        WWW.servers.Add(Serve);
    }

    private static bool Serve(WWW www, WWWForm form)
    {
        Uri uri;
        if (!Uri.TryCreate(www.url, UriKind.Absolute, out uri)
            || (uri.Host != "game-backend.example" && uri.Host != "www.game-server.example")) return false;
        try
        {
            using (var db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = databasePath, Pooling = false }.ToString()))
            {
                db.Open();
                Run(db, Schema);
                switch (uri.AbsolutePath)
                {
                    case "/data-handler.php": www.text = DataHandler(db, form); break;
                    case "/api/visit": www.text = Visit(db, form); break;
                    case "/api/getuser": www.text = GetUser(db, form); break;
                    default: www.error = "404 Not Found"; break;
                }
            }
        }
        catch (SqliteException e)
        {
            www.error = e.Message;
        }
        return true;
    }

    // Runs the statement as given. Its rows come back as {"DataReturn":[{column: value}...]}
    // when dataBack is "true". No rows give an empty answer, which DataManagerInter.SaveMyProfile
    // takes as "no profile yet" (it inserts when the answer parses to nothing).
    private static string DataHandler(SqliteConnection db, WWWForm form)
    {
        var rows = Run(db, Field(form, "statement"));
        return rows.Count == 0 || Field(form, "dataBack") != "true" ? ""
            : JsonSerializer.Serialize(new Dictionary<string, object> { { "DataReturn", rows } });
    }

    private static string Visit(SqliteConnection db, WWWForm form)
    {
        Run(db, "INSERT INTO visits VALUES ($from, $to, $time)",
            "$from", Field(form, "from"), "$to", Field(form, "to"), "$time", DateTime.UtcNow.ToString("o"));
        return "";
    }

    // Answers {"data":[{fbid, name}...]} for the posted fbid[] ids that have a profile.
    private static string GetUser(SqliteConnection db, WWWForm form)
    {
        var data = new List<Dictionary<string, string>>();
        foreach (string fbid in Values(form, "fbid[]"))
            if (Run(db, "SELECT fbid FROM user_profiles WHERE fbid = $fbid", "$fbid", fbid).Count > 0)
            {
                LocalPlayer p = LocalPlayers.Find(fbid);
                data.Add(new Dictionary<string, string> { { "fbid", fbid }, { "name", p != null ? p.name : fbid } });
            }
        return JsonSerializer.Serialize(new Dictionary<string, object> { { "data", data } });
    }

    private static string Field(WWWForm form, string name)
    {
        return Values(form, name).LastOrDefault();
    }

    // Every value posted under name.
    private static IEnumerable<string> Values(WWWForm form, string name)
    {
        return form.fields.Where(f => f.Key == name).Select(f => f.Value);
    }

    // Runs sql with its parameters given as name, value, name, value..., and returns its rows.
    private static List<Dictionary<string, object>> Run(SqliteConnection db, string sql, params string[] parameters)
    {
        var rows = new List<Dictionary<string, object>>();
        using (var cmd = db.CreateCommand())
        {
            cmd.CommandText = sql;
            for (int i = 0; i + 1 < parameters.Length; i += 2)
                cmd.Parameters.AddWithValue(parameters[i], (object)parameters[i + 1] ?? DBNull.Value);
            using (var reader = cmd.ExecuteReader())
                do
                    while (reader.Read())
                    {
                        var row = new Dictionary<string, object>();
                        for (int c = 0; c < reader.FieldCount; c++)
                            row[reader.GetName(c)] = reader.IsDBNull(c) ? null : reader.GetValue(c);
                        rows.Add(row);
                    }
                while (reader.NextResult());
        }
        return rows;
    }
}
