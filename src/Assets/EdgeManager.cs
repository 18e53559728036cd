/*
 * Draws the edge table's links as LineRenderer lines between scene objects whose names match the
 * link's start and end. Toggles tagged edge_list call DrawEdge, which records the toggle's name in
 * edge_type and either draws every edge, draws nothing, or waits for DataScript to call
 * DrawSelectedEdge after a click. Each line object is tagged "edge", so DestroyAllEdge can remove
 * them all before any redraw. Each draw opens its own connection and closes it afterwards.
 */
using MySql.Data.MySqlClient;
using UnityEngine;
using UnityEngine.UI;

public class EdgeManager : MonoBehaviour
{
    /// <summary>
    /// Holds the name of the last toggle switched on. DataScript compares it with the same string
    /// as the case below, so renaming that toggle changes both behaviours.
    /// </summary>
    public string edge_type;

    // Start is called before the first frame update
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Init()
    {
        GameObject[] radio = GameObject.FindGameObjectsWithTag("edge_list");
        foreach (GameObject obj in radio) {
            // Every toggle tagged edge_list when Start runs gets this listener. Toggles created
            // later are not hooked.
            obj.GetComponent<Toggle>().onValueChanged.AddListener(DrawEdge);
        }
    }

    public void DrawEdge(bool isOn)
    {
        if (isOn)
        {
            DestroyAllEdge();   // All Edge 제거
            // The mode is read from the UI object currently selected, which is the toggle just
            // clicked, so each toggle's name must equal one of the case strings.
            GameObject sender = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject; // 클릭된 게임 오프젝트
            edge_type = sender.name;
            switch (edge_type)
            {
                case "전체 표시":
                    CreateAllEdge();
                    break;
                case "선택 노드만 표시":
                    break;
                case "미표시":
                    DestroyAllEdge();
                    break;
            }
            
        }
    }

    public void DestroyAllEdge()
    {
        GameObject[] Edges = GameObject.FindGameObjectsWithTag("edge");
        foreach (GameObject obj in Edges)
        {
            Destroy(obj);
        }
    }

    public void DrawSelectedEdge()
    {
        DestroyAllEdge();
        MySqlConnection mysql_object = new MysqlConnect().Connection();
        MySqlCommand command = new MySqlCommand();
        mysql_object.Open();

        // Links whose end contains "network" anywhere are left out by the SQL LIKE pattern.
        command.CommandText = "SELECT * FROM edge where end not like \"%network%\";";

        command.Connection = mysql_object;
        MySqlDataReader rdr = command.ExecuteReader();
        while (rdr.Read())
        {
            string start = rdr["start"].ToString();
            string end = rdr["end"].ToString();

            GameObject start_obj = GameObject.Find(start);
            GameObject end_obj = GameObject.Find(end);

            // A line is drawn only when both objects exist and at least one of them carries the
            // "selected" tag set by DataScript.
            if (start_obj != null && end_obj != null && (start_obj.tag.Equals("selected") || end_obj.tag.Equals("selected"))) {
                GameObject _new_obj = new GameObject("Edge");
                LineRenderer _renderer = _new_obj.AddComponent<LineRenderer>();

                // Links between nodes of the same type get the material from the first path; links
                // between different types get the second.
                if (start.Split(' ')[0].Equals(end.Split(' ')[0]))
                {
                    _renderer.material = Resources.Load<Material>("materials/AS material");
                }
                else
                {
                    _renderer.material = Resources.Load<Material>("materials/CVE material");
                }

                _renderer.startWidth = 0.2f;
                _renderer.endWidth = 0.2f;

                _renderer.SetPosition(0, start_obj.transform.position);
                _renderer.SetPosition(1, end_obj.transform.position);

                // The line is parented to its end node, so removing that node also removes the
                // line. Its positions are fixed when it is created.
                _new_obj.transform.parent = end_obj.transform;
                _new_obj.tag = "edge";
            }

        }
        rdr.Close();
        mysql_object.Close();
    }

    public void CreateAllEdge()
    {
        MySqlConnection mysql_object = new MysqlConnect().Connection();
        MySqlCommand command = new MySqlCommand();
        mysql_object.Open();

        command.CommandText = "SELECT * FROM edge;";

        command.Connection = mysql_object;
        MySqlDataReader rdr = command.ExecuteReader();
        while (rdr.Read())
        {
            string start = rdr["start"].ToString();
            string end = rdr["end"].ToString();
            GameObject start_obj = GameObject.Find(start);
            GameObject end_obj = GameObject.Find(end);

            if (!end.Split(' ')[0].Equals("network") && start_obj != null && end_obj != null) {   // an end not drawn or hidden gets no edge
                GameObject _new_obj = new GameObject("Edge");
                LineRenderer _renderer = _new_obj.AddComponent<LineRenderer>();

                if (start.Split(' ')[0].Equals(end.Split(' ')[0]))
                {
                    _renderer.material = Resources.Load<Material>("materials/AS material");
                }
                else
                {
                    _renderer.material = Resources.Load<Material>("materials/CVE material");
                }

                _renderer.startWidth = 0.2f;
                _renderer.endWidth = 0.2f;

                _renderer.SetPosition(0, start_obj.transform.position);
                _renderer.SetPosition(1, end_obj.transform.position);


                _new_obj.transform.parent = end_obj.transform;
                _new_obj.tag = "edge";
            }

        }
        rdr.Close();
        mysql_object.Close();
    }
}
