/*
 * Builds MySQL connections to database fct. The server, user and password come from environment
 * variables, with fixed fallbacks when a variable is unset. Connection returns a new connection
 * that is not yet open, and callers open and close it.
 */
using UnityEngine;
using MySql.Data.MySqlClient;
using TMPro;

public class MysqlConnect : MonoBehaviour
{
    string server_ip = System.Environment.GetEnvironmentVariable("FCT_DB_SERVER") ?? "203.0.113.10";
    string db_id = System.Environment.GetEnvironmentVariable("FCT_DB_USER") ?? "<db_user>";
    string db_pw = System.Environment.GetEnvironmentVariable("FCT_DB_PASSWORD") ?? "<db_password>";
    string db_name = "fct";

    public MySqlConnection Connection()
    {
        return new MySqlConnection(string.Format("server={0};uid={1};pwd={2};database={3};charset=utf8 ;",server_ip,db_id,db_pw,db_name));
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
