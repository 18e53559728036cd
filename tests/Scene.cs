/*
 * Loads data.sql into the database through the scripts' own MysqlConnect connection, fixes the
 * random seed and builds the example scene; the helpers run commands that must succeed and list
 * content, tagged names and edges, the last two sorted.
 */
using System;
using System.IO;
using System.Linq;
using MySql.Data.MySqlClient;
using UnityEngine;
using Xunit;

// the stand-in holds one scene
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The example's scene, started on the rows of data.sql, through the scripts' own connection.
static class Scene
{
    public static void Start()
    {
        using (MySqlConnection connection = new MysqlConnect().Connection())
        {
            connection.Open();
            // The whole script goes through one command, read from data.sql beside the test
            // binaries.
            new MySqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data.sql")), connection).ExecuteNonQuery();
        }
        // A fixed seed keeps random draws the same from run to run.
        UnityEngine.Random.InitState(7);
        Example.Build();
    }

    /// <summary>
    /// Any error text from a command fails the test.
    /// </summary>
    public static void Do(string line) => Assert.Null(Example.Do(line));

    public static string[] Content() => Example.Content();

    public static string[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag).Select(g => g.name).OrderBy(n => n).ToArray();

    public static string[] Edges() => Example.Edges().OrderBy(e => e).ToArray();

    /// <summary>
    /// Already in sorted order, so it compares directly with Edges().
    /// </summary>
    public static readonly string[] AllEdges =
    {
        "as 3786 - hardware 1 (CVE material)", "as 3786 - hardware 2 (CVE material)", "hardware 1 - software 2 (CVE material)",
        "hardware 2 - software 1 (CVE material)", "software 1 - software 3 (AS material)", "software 1 - vulnerability 1 (CVE material)",
        "software 2 - vulnerability 2 (CVE material)",
    };
}
