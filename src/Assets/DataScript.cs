/*
 * Responds to a left click on a node by showing its data and the data of its descendants in the
 * Content panel, then highlighting every node it reached. Node names are "<type> <id>", and the
 * types form the chain as → hardware → software → vulnerability. The rows come from the matching
 * tables, and the links come from the edge table, followed only downward. One connection, command
 * and reader are opened in Init and shared by every query, so each reader is closed before the
 * next one runs. Node tags set here ("selected" and "data_sprite") are what
 * EdgeManager.DrawSelectedEdge reads later.
 */
using MySql.Data.MySqlClient;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DataScript :MonoBehaviour
{
    /// <summary>
    /// Prefabs for a heading label (columns) and a value label (attributes). Each instance goes
    /// under Content and has its TextMeshProUGUI text set, so heading and value objects alternate
    /// in the panel.
    /// </summary>
    public GameObject columns;
    public GameObject attributes;

    /// <summary>
    /// Opened once and kept open for the component's lifetime. A MySQL connection allows only one
    /// open reader at a time, so every ExecuteReader below follows a Close of the previous reader.
    /// </summary>
    MySqlConnection con;
    MySqlCommand command;
    MySqlDataReader reader;

    /// <summary>
    /// Deselected nodes get alpha 0.1 and selected nodes get 0.7 through this helper.
    /// </summary>
    Transparency colorManager = new Transparency();

    void Start()
    {
        Init();
    }

    void Update()
    {
        // Runs every frame but does work only on the frame the left mouse button goes down.
        DataClick();
    }

    void Init()
    {
        // Start runs before the first Update, so the connection is open before DataClick can query
        // it.
        con = new MysqlConnect().Connection();
        command = new MySqlCommand();
        command.Connection = con;
        con.Open();
    }

    void DataClick()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            // Only objects with colliders can be hit; a click that hits nothing leaves the panel
            // and the selection unchanged.
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                GameObject clicked_obj = hit.transform.gameObject;
                // A click on the panel itself returns early, so the current selection and panel
                // contents stay.
                if (clicked_obj.tag.Equals("data_panel"))
                {
                    return;
                }

                // 선택 해제
                GameObject[] selected_objects = GameObject.FindGameObjectsWithTag("selected");
                // Clears the previous selection first, so the highlighting below marks only the
                // nodes reached by this click.
                for (int i = 0; i < selected_objects.Length; i++)
                {
                    selected_objects[i].tag = "data_sprite";
                    colorManager.setColorTransparency(selected_objects[i], 0.1f);
                }
                
                Transform[] allChildren = GameObject.Find("Content").GetComponentsInChildren<Transform>();

                // The list order sets the levels. The traversal goes only to higher indices, so a
                // software click shows its vulnerabilities but not its hardware or AS.
                List<string> data_attr = new List<string>();
                data_attr.Add("as");
                data_attr.Add("hardware");
                data_attr.Add("software");
                data_attr.Add("vulnerability");
                
                // edge_children gathers every node name reached, for highlighting. edges[i] and
                // table_rows[i] hold the names and rows found at level i.
                ArrayList edge_children = new ArrayList();
                List<List<Dictionary<string, string>>> table_rows = new List<List<Dictionary<string, string>>>();
                List<ArrayList> edges = new List<ArrayList>();
                
                for (int i = 0; i < data_attr.Count; i++) {
                    table_rows.Add(new List<Dictionary<string, string>>());
                    edges.Add(new ArrayList());
                }

                if (allChildren != null)
                {
                    // Index 0 is Content's own transform, so starting at 1 keeps the panel and
                    // removes only its children. Destroy takes effect at the end of the frame.
                    for (int i = 1; i < allChildren.Length; ++i)
                    {
                        if (allChildren[i] != this.transform)
                        {
                            Destroy(allChildren[i].gameObject);
                        }
                    }
                }

                // For example, "hardware 5" gives ["hardware", "5"] and idx 1. The first word must
                // be one of the four types, or IndexOf returns -1.
                string[] parsed_obj_name = clicked_obj.name.Split(' ');
                edge_children.Add(clicked_obj.name);                            // Edge를 그릴 자식 리스트에 넣어줌

                int idx = data_attr.IndexOf(parsed_obj_name[0]);
                edges[idx].Add(clicked_obj.name);

                // Parameters are cleared because the command is shared. The table name comes only
                // from these fixed cases, and the id goes in as a parameter.
                command.Parameters.Clear();
                switch (parsed_obj_name[0])
                {
                    case "as":
                        command.CommandText = "select * from autonomous_system where asn=@id;";
                        break;
                    case "hardware":
                        command.CommandText = string.Format("select * from {0} where hw_id=@id;", parsed_obj_name[0]);
                        break;
                    case "software":
                        command.CommandText = string.Format("select * from {0} where sw_id=@id;", parsed_obj_name[0]);
                        break;
                    case "vulnerability":
                        command.CommandText = string.Format("select * from {0} where vulnerability_id=@id;", parsed_obj_name[0]);
                        break;
                    default:
                        break;
                }
                command.Parameters.AddWithValue("@id", parsed_obj_name[1]);
                reader = command.ExecuteReader();


                // Only the first matching row is read. Empty values are dropped, so
                // GetValueOrDefault below returns null for those columns.
                reader.Read();
                Dictionary<string, string> row = new Dictionary<string, string>();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (!reader.GetValue(i).ToString().Equals(""))
                    {
                        row[reader.GetName(i)] = reader.GetValue(i).ToString();
                    }
                }
                table_rows[idx].Add(row);

                reader.Close();


                // 자식 노드들
                for (int i = idx + 1; i < data_attr.Count; ++i)
                {

                    for (int j = 0; j < edges[i - 1].Count; j++)
                    {

                        command.CommandText = "select * from edge where start=@start;";
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@start", edges[i - 1][j].ToString());
                        reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            // Only ends whose first word is this level's type are kept, so network
                            // links and links that point back up are not followed.
                            if (reader["end"].ToString().Split(' ')[0].Equals(data_attr[i])) {
                                edges[i].Add(reader["end"].ToString());
                                edge_children.Add(reader["end"].ToString());
                            }
                            
                        }

                        reader.Close();
                    }

                    for (int j = 0; j < edges[i].Count; j++)
                    {
                        switch (data_attr[i])
                        {
                            case "as":
                                command.CommandText = "select * from autonomous_system where asn=";
                                break;
                            case "hardware":
                                command.CommandText = string.Format("select * from {0} where hw_id=", data_attr[i]);
                                break;
                            case "software":
                                command.CommandText = string.Format("select * from {0} where sw_id=", data_attr[i]);
                                break;
                            case "vulnerability":
                                command.CommandText = string.Format("select * from {0} where vulnerability_id=", data_attr[i]);
                                break;
                        }
                        // The switch sets only the table and key column; every case ends with the
                        // same id parameter.
                        command.CommandText += "@id;";
                        command.Parameters.Clear();
                        // The id is the second word of the stored node name, for example "3" from
                        // "software 3".
                        command.Parameters.AddWithValue("@id", edges[i][j].ToString().Split(' ')[1]);

                        reader = command.ExecuteReader();

                        // Every matching row is kept here, unlike the single Read for the clicked
                        // node.
                        while (reader.Read())
                        {
                            Dictionary<string, string> row1 = new Dictionary<string, string>();
                            for (int k = 0; k < reader.FieldCount; k++)
                            {
                                if (!reader.GetValue(k).ToString().Equals(""))
                                {
                                    row1[reader.GetName(k)] = reader.GetValue(k).ToString();
                                }
                            }
                            table_rows[i].Add(row1);
                        }

                        reader.Close();
                    }
                }

                // table_rows[idx][0] is the clicked node's own row, shown first. A vulnerability
                // click adds no fields of its own here; its name is listed in the vulnerability
                // section below.
                switch (parsed_obj_name[0])
                {
                    case "as":
                        {
                            GameObject col_1 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);  // 콜럼 A
                            col_1.transform.SetParent(GameObject.Find("Content").transform);
                            col_1.transform.GetComponent<TextMeshProUGUI>().text = "AS 번호";

                            GameObject attr_1 = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity);  // 속성 A
                            attr_1.transform.SetParent(GameObject.Find("Content").transform);
                            // The value is the asn column with "AS" in front of it.
                            attr_1.transform.GetComponent<TextMeshProUGUI>().text = "AS" + table_rows[0][0]["asn"];

                            GameObject col_2 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);  // 콜럼 B
                            col_2.transform.SetParent(GameObject.Find("Content").transform);
                            col_2.transform.GetComponent<TextMeshProUGUI>().text = "네트워크 대역";

                            GameObject attr_2 = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity);  // 속성 B
                            attr_2.transform.SetParent(GameObject.Find("Content").transform);
                            // Fixed text; it does not come from any query.
                            attr_2.transform.GetComponent<TextMeshProUGUI>().text = "203.0.113.0/24";
                            break;
                        }
                    case "hardware":
                        {
                            GameObject col_1 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);  // 콜럼 A
                            col_1.transform.SetParent(GameObject.Find("Content").transform);
                            col_1.transform.GetComponent<TextMeshProUGUI>().text = "H/W 이름";

                            GameObject attr_1 = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity);  // 속성 A
                            attr_1.transform.SetParent(GameObject.Find("Content").transform);
                            attr_1.transform.GetComponent<TextMeshProUGUI>().text = table_rows[1][0].GetValueOrDefault("hw_name");

                            List<string> device = new List<string>();

                            // The downward traversal never collects network ends, so the clicked
                            // hardware node's network links are read separately here.
                            command.CommandText = "select * from edge where start=@start;";
                            command.Parameters.Clear();
                            command.Parameters.AddWithValue("@start", clicked_obj.name);
                            reader = command.ExecuteReader();

                            while (reader.Read())
                            {
                                string[] reader_split = reader["end"].ToString().Split(' ');
                                if (reader_split[0].Equals("network"))
                                {
                                    device.Add(reader_split[1]);
                                }
                            }

                            reader.Close();

                            // The heading is added once, only if at least one network link exists.
                            // Each matching network row then adds one ip_address value.
                            if (device.Count > 0)
                            {
                                GameObject col_2 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);   // 콜럼 B (IP)
                                col_2.transform.SetParent(GameObject.Find("Content").transform);
                                col_2.transform.GetComponent<TextMeshProUGUI>().text = "H/W IP 주소";
                            }

                            for (int i = 0; i < device.Count; i++)
                            {
                                command.CommandText = "select * from network where network_id=@id;";
                                command.Parameters.Clear();
                                command.Parameters.AddWithValue("@id", device[i]);

                                reader = command.ExecuteReader();

                                while (reader.Read())
                                {
                                    GameObject attr_x = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity); // 속성 B (IP)
                                    attr_x.transform.SetParent(GameObject.Find("Content").transform);
                                    attr_x.transform.GetComponent<TextMeshProUGUI>().text = reader["ip_address"].ToString();
                                }

                                reader.Close();
                            }

                            break;
                        }
                    case "software":
                        {
                            GameObject col_1 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);  // 콜럼 A
                            col_1.transform.SetParent(GameObject.Find("Content").transform);
                            col_1.transform.GetComponent<TextMeshProUGUI>().text = "S/W 이름";

                            GameObject attr_1 = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity);  // 속성 A
                            attr_1.transform.SetParent(GameObject.Find("Content").transform);
                            attr_1.transform.GetComponent<TextMeshProUGUI>().text = table_rows[2][0].GetValueOrDefault("sw_name") + " " + table_rows[2][0].GetValueOrDefault("sw_version");
                            // The key exists only when the protocol column was non-empty, because
                            // empty values were dropped when the row was read.
                            if (table_rows[2][0].ContainsKey("protocol"))
                            {
                                GameObject col_2 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);  // 콜럼 B
                                col_2.transform.SetParent(GameObject.Find("Content").transform);
                                col_2.transform.GetComponent<TextMeshProUGUI>().text = "사용 프로토콜";

                                GameObject attr_2 = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity);  // 속성 B
                                attr_2.transform.SetParent(GameObject.Find("Content").transform);
                                attr_2.transform.GetComponent<TextMeshProUGUI>().text = table_rows[2][0]["protocol"];

                            }
                            break;
                        }
                    case "vulnerability":
                        {
                            
                            break;
                        }

                }

                // For a software click (idx 2), its own row already sits in table_rows[2] and was
                // shown above, so this list appears only for as or hardware clicks.
                if (idx <= 1 && table_rows[2].Count > 0)
                {
                    GameObject col_3 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);   // 콜럼 C (Software)
                    col_3.transform.SetParent(GameObject.Find("Content").transform);
                    col_3.transform.GetComponent<TextMeshProUGUI>().text = "사용된 소프트웨어";

                    for (int i = 0; i < table_rows[2].Count; i++)
                    {
                        GameObject attr_y = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity); // 속성 C (Software)
                        attr_y.transform.SetParent(GameObject.Find("Content").transform);
                        attr_y.transform.GetComponent<TextMeshProUGUI>().text = table_rows[2][i].GetValueOrDefault("sw_name") + " " + table_rows[2][i].GetValueOrDefault("sw_version");
                    }
                }

                // Shown for any clicked type, including a vulnerability click, whose own name is
                // then the only entry.
                if (table_rows[3].Count > 0)
                {
                    GameObject col_4 = Instantiate(columns, new Vector3(0, 0, 0), Quaternion.identity);   // 콜럼 D (Vulnerability)
                    col_4.transform.SetParent(GameObject.Find("Content").transform);
                    col_4.transform.GetComponent<TextMeshProUGUI>().text = "파악된 취약점";

                    for (int i = 0; i < table_rows[3].Count; i++)
                    {
                        GameObject attr_z = Instantiate(attributes, new Vector3(0, 0, 0), Quaternion.identity); // 속성 D (Vulnerability)
                        attr_z.transform.SetParent(GameObject.Find("Content").transform);
                        attr_z.transform.GetComponent<TextMeshProUGUI>().text = table_rows[3][i].GetValueOrDefault("name");
                    }
                }

                // Highlighting needs the nodes to be found by name. GameObject.Find returns only
                // active objects.
                for (int i = 0; i < edge_children.Count; i++)
                {
                    if (!edge_children[i].ToString().Split(' ')[0].Equals("network"))
                    {
                        GameObject child = GameObject.Find(edge_children[i].ToString());
                        if (child == null) continue;   // a node on a hidden panel is left as it is
                        child.tag = "selected";
                        colorManager.setColorTransparency(child, 0.7f);
                    }
                }

                // The selected-only redraw runs after the tags above are set, because
                // DrawSelectedEdge chooses its edges from those tags. An object named EdgeManager
                // must exist in the scene.
                GameObject edge_manager = GameObject.Find("EdgeManager");
                if (edge_manager.GetComponent<EdgeManager>().edge_type.Equals("선택 노드만 표시"))
                {
                    edge_manager.GetComponent<EdgeManager>().DrawSelectedEdge();
                }
            }
        }
    }
}
