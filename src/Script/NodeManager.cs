/*
 * Loads rows from four MySQL tables when the scene starts and spawns one prefab node per row at a
 * random spot inside a matching panel, with a text label on each node. After the rows are drawn,
 * it connects every toggle tagged "index" to PanelToggle and builds the edges. Each toggle shows
 * or hides the panel whose name is the toggle's name plus "_panel".
 */
using UnityEngine;
using MySql.Data;
using MySql.Data.MySqlClient;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NodeManager : MonoBehaviour
{
    /// <summary>
    /// Set again by every draw call and used only inside that call, so no value is carried between
    /// rows.
    /// </summary>
    private GameObject spawn_object;
    private GameObject parent;
    public GameObject[] panels;  
        
    void Start()
    {
        Init();
    }

    /// <summary>
    /// Returns a point above the box collider's centre at a fixed height of 0.5, at a random offset
    /// on X and Z with a one-unit margin kept from each edge.
    /// </summary>
    Vector3 Return_RandomPosition(GameObject rangeObject)
    {
        Vector3 originPosition = rangeObject.transform.position;
        BoxCollider rangeCollider = rangeObject.GetComponent<BoxCollider>();
        
        float range_X = rangeCollider.bounds.size.x;
        float range_Y;
        float range_Z = rangeCollider.bounds.size.z;
        
        // For example, a collider 10 wide gives an X offset between -4 and 4.
        range_X = Random.Range((range_X / 2) * -1 + 1, (range_X / 2) - 1);
        range_Y = 0.5f;
        range_Z = Random.Range((range_Z / 2) * -1 + 1, (range_Z / 2) - 1);
            
        Vector3 vec = new Vector3(range_X, range_Y, range_Z);
        return originPosition + vec;
    }

    /// <summary>
    /// The table index chooses the prefab, the name prefix and the parent panel. The node is then
    /// spawned inside that panel and takes the prefixed name, such as "hardware 7" for index 1 and
    /// id 7.
    /// </summary>
    void draw(int table, string name, string text){
        switch (table){
            case 0:
                spawn_object = Resources.Load<GameObject>("Prefabs/AS Data");
                name = "as " + name;
                parent = GameObject.Find("as_panel");
                break;
            case 1:
                spawn_object = Resources.Load<GameObject>("Prefabs/HW Data");
                name = "hardware " + name;
                parent = GameObject.Find("hw_panel");
                break;
            case 2:
                spawn_object = Resources.Load<GameObject>("Prefabs/SW Data");
                name = "software " + name;
                parent = GameObject.Find("sw_panel");
                break;
            case 3:
                spawn_object = Resources.Load<GameObject>("Prefabs/CVE Data");
                name = "vulnerability " + name;
                parent = GameObject.Find("persona_panel");
                break;
            case 4:
                spawn_object = Resources.Load<GameObject>("Prefabs/Persona Data");
                name = "persona " + name;
                parent = GameObject.Find("persona_panel");
                break;
        }

        // Prefabs 폴더의 prefab을 parent 범위 안의 임의 위치에 생성
        GameObject node = Instantiate(spawn_object, Return_RandomPosition(parent), Quaternion.identity);
        
        // 보관함 정리
        node.transform.parent = parent.transform;

        // Every prefab must have a child called ID_text with a TextMesh, or this lookup fails.
        TextMesh textMesh = node.transform.Find("ID_text").GetComponent<TextMesh>();
        textMesh.text = text;
        textMesh.fontSize = 12;
        textMesh.color = new Color(0, 0, 0, 0.5f);
        node.name = name;
    }

    void Init()
    {    
        // tag가 data_panel인 Panel(AS, Hardware...) 다 찾아오기
        panels = GameObject.FindGameObjectsWithTag("data_panel");

        // A single connection serves all four queries and is closed only after the toggles are
        // wired.
        MySqlConnection conn = new MysqlConnect().Connection();
        MySqlCommand cmd = new MySqlCommand();
        string sql;
        string asn;
        string AS_text;
        conn.Open();
        
        //------------------------------------------
        //AS table
        sql = "select * from autonomous_system where asn=3786;" ;
        cmd.CommandText = sql; //실행값에 대입
        cmd.Connection = conn; //커넥션에 대입
        var rs = cmd.ExecuteReader();
        while(rs.Read())
        {
            asn = rs["asn"].ToString(); // AS_id
            AS_text = string.Format("as {0}", rs["asn"]); // AS-info
            draw(0, asn, AS_text);
        }
        // Each reader is closed before the next ExecuteReader, because MySQL allows only one open
        // reader per connection.
        rs.Close();

        string hw_name;
        string hw_id;

        sql = "select * from hardware;" ;
        cmd.CommandText = sql; //실행값에 대입
        cmd.Connection = conn; //커넥션에 대입
        rs = cmd.ExecuteReader();
        while(rs.Read())
        {
            hw_name = rs["hw_name"].ToString(); // HW_name
            hw_id = rs["hw_id"].ToString(); // HW_id
            // The id becomes the node name, and the hardware name becomes its visible label.
            draw(1, hw_id, hw_name);
        }
        rs.Close();

        sql = "SELECT * FROM software;";
        cmd.CommandText = sql; //실행값에 대입
        cmd.Connection = conn; //커넥션에 대입
        rs = cmd.ExecuteReader();
        while(rs.Read())
        {   
            string sw_name = string.Format("{0} v{1}", rs["sw_name"], rs["sw_version"]); // name이 중복이기 때문에 version도 같이받아줌
            string sw_id = rs["sw_id"].ToString(); // SW_id
            draw(2, sw_id, sw_name); 
        }
        rs.Close();

        sql = "SELECT * FROM vulnerability;";
        cmd.CommandText = sql; //실행값에 대입
        cmd.Connection = conn; //커넥션에 대입
        rs = cmd.ExecuteReader();
        while(rs.Read())
        {
            string name = rs["name"].ToString();
            string vulnerability_id = rs["vulnerability_id"].ToString();
            draw(3, vulnerability_id, name); 
        }
        rs.Close();
        
        // Toggle AddListener
        GameObject[] toggles = GameObject.FindGameObjectsWithTag("index");
        // Every object tagged "index" must have a Toggle component.
        foreach (var t in toggles){
            t.GetComponent<Toggle>().onValueChanged.AddListener(PanelToggle);
        }
        conn.Close();

        // Edge 생성시작
        EdgeManager edge_manager = new EdgeManager();
        // Runs last, once every node is in the scene.
        edge_manager.CreateAllEdge();
        
    }
    /// <summary>
    /// Takes the panel name from the UI object that raised the event, so it only works when a
    /// toggle is the current selection.
    /// </summary>
    public void PanelToggle(bool isOn)
    {   
        if (!isOn){
            var toggle_name = EventSystem.current.currentSelectedGameObject.name;
            // GameObject.Find only sees active objects, which is enough here because the panel is
            // still shown when it is hidden.
            GameObject.Find(toggle_name + "_panel").SetActive(isOn);    
        }
        if (isOn)
        {
            string panel_name = EventSystem.current.currentSelectedGameObject.name + "_panel";
            // The panel is inactive at this point, so it is found through PanelGroup's transform,
            // which also searches inactive children.
            GameObject panel = GameObject.Find("PanelGroup").transform.Find(panel_name).gameObject;
            panel.SetActive(true);
        }
    } 

    // Update is called once per frame
    void Update()
    {
    }
}
