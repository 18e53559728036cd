// The example scene, a stand-in for the scene file that the engine would load: it sets up the objects that the
// scripts look up, runs the engine stand-in's frames, and turns typed lines into the mouse and the toggles.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Example
{
    /// <summary>
    /// One simulated frame advances 0.02 seconds, and wait counts its seconds in these steps, so
    /// "wait 0.02" runs exactly one frame.
    /// </summary>
    public const float FrameTime = 0.02f;
    /// <summary>
    /// The names shared by each panel, "&lt;name&gt;_panel", and by its index toggle, which carries
    /// the bare name; Show lists the shown panels by the same names.
    /// </summary>
    static readonly string[] panels = { "as", "hw", "sw", "persona" };

    /// <summary>
    /// Builds and prints the scene, then for each line read until input ends runs it and prints
    /// either its error text or the new state.
    /// </summary>
    public static void Main()
    {
        Build();
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Do(line.Trim()) ?? Show());
        }
    }

    /// <summary>
    /// A tagged object at a world position with a box collider of the given size, used for the node
    /// prefabs, the panels and the creator's range.
    /// </summary>
    static GameObject Box(string name, string tag, Vector3 position, Vector3 size)
    {
        GameObject box = new GameObject(name) { tag = tag };
        box.transform.position = position;
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    /// <summary>
    /// A new toggle starts off, and setting isOn here happens before any script has added a
    /// listener, so nothing is called at build time.
    /// </summary>
    static void Toggle(string name, string tag, bool on) => new GameObject(name) { tag = tag }.AddComponent<Toggle>().isOn = on;

    // the scene, then its first frame, where the scripts start
    public static void Build()
    {
        // Clearing comes first because Build runs again for every test through Scene.Start.
        Engine.Clear();
        // One prefab per kind, registered as "Prefabs/<kind> Data" and tagged data_sprite; Show
        // and the tests read a node's label through its child named ID_text.
        foreach (string kind in new[] { "AS", "HW", "SW", "CVE", "Persona" })
        {
            GameObject node = Box(kind + " Data", "data_sprite", new Vector3(0, 0, 0), new Vector3(1, 1, 1));
            node.AddComponent<Renderer>().material = new Material { name = "blank" };
            node.AddComponent<Transparency>();
            GameObject label = new GameObject("ID_text");
            label.AddComponent<TextMesh>();
            label.AddComponent<TextScript>();
            label.transform.parent = node.transform;
            Resources.Register("Prefabs/" + kind + " Data", node);
        }
        // The two materials whose names the edge listing prints.
        Resources.Register("materials/AS material", new Material { name = "AS material" });
        Resources.Register("materials/CVE material", new Material { name = "CVE material" });

        // The camera starts at (0, 30, -40) facing Target at the origin, which CameraScript is
        // given as its target.
        GameObject target = new GameObject("Target");
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraScript>().target = target;
        camera.transform.position = new Vector3(0, 30, -40);
        camera.transform.LookAt(target.transform.position);

        GameObject group = new GameObject("PanelGroup");
        for (int i = 0; i < panels.Length; i++)
        {
            // Panels sit at x = -30, -10, 10 and 30 under PanelGroup, each 18 by 18 and nearly
            // flat, each with an index toggle that starts on.
            Box(panels[i] + "_panel", "data_panel", new Vector3(-30 + 20 * i, 0, 0), new Vector3(18, 0.1f, 18)).transform.parent = group.transform;
            Toggle(panels[i], "index", true);
        }
        // Of the three edge toggles only this one starts on, matching the edge_type given to
        // EdgeManager below.
        Toggle("전체 표시", "edge_list", true);
        Toggle("선택 노드만 표시", "edge_list", false);
        Toggle("미표시", "edge_list", false);
        // Do marks a toggle as the selected object here before it flips it.
        EventSystem.current = new GameObject("EventSystem").AddComponent<EventSystem>();

        // The empty parent whose child texts Content() reads.
        new GameObject("Content");
        // One Line prefab, registered as "UI/Line" and given to DataScript both as columns and as
        // attributes.
        GameObject line = new GameObject("Line");
        line.AddComponent<TextMeshProUGUI>();
        Resources.Register("UI/Line", line);
        DataScript data = new GameObject("DataManager").AddComponent<DataScript>();
        data.columns = line;
        data.attributes = line;
        new GameObject("EdgeManager").AddComponent<EdgeManager>().edge_type = "전체 표시";
        new GameObject("NodeManager").AddComponent<NodeManager>();

        Creator creator = new GameObject("Creator").AddComponent<Creator>();
        // The range box sits at (0, -10, 30), 20 wide on x and 10 deep on z; the tests check
        // copies against these bounds.
        creator.rangeObject = Box("Range", "Untagged", new Vector3(0, -10, 30), new Vector3(20, 0.1f, 10));
        creator.spawnObject = new GameObject("Spawn");
        Resources.Register("Prefabs/Spawn", creator.spawnObject);
        Engine.Frame(FrameTime);
    }

    // one typed line; an error message, or null when it was done
    public static string Do(string line)
    {
        // Splitting into at most two parts keeps names with spaces whole: "click as 3786" gives
        // rest "as 3786", and "drag 2 1" gives rest "2 1" and number 2.
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        float number;
        // A failed parse leaves number at 0, so "scroll" alone sets the wheel to 0 and "wait"
        // alone runs no frame.
        float.TryParse(rest.Split(' ')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
        switch (words[0])
        {
            case "click":
                GameObject clicked = GameObject.Find(rest);
                if (clicked == null) return "nothing is shown named " + rest;
                // The mouse goes to the screen point of the object's position and button 0 is down
                // and held for one frame; the release is seen by the closing frame below.
                Input.mousePosition = Camera.main.WorldToScreenPoint(clicked.transform.position);
                Input.down[0] = Input.held[0] = true;
                Engine.Frame(FrameTime);
                Input.held[0] = false;
                Input.up[0] = true;
                break;
            case "on":
            case "off":
                GameObject toggle = GameObject.Find(rest);
                // Both a missing object and one without a Toggle give this error.
                if (toggle?.GetComponent<Toggle>() == null) return "no toggle named " + rest;
                EventSystem.current.currentSelectedGameObject = toggle;
                if (words[0] == "on" && toggle.tag == "edge_list")   // the edge toggles are one group: one on turns the others off
                {
                    // The others go off before this toggle goes on, so their listeners run first.
                    foreach (GameObject other in GameObject.FindGameObjectsWithTag("edge_list").Where(t => t != toggle)) other.GetComponent<Toggle>().isOn = false;
                }
                // The toggle's setter returns early when the value is unchanged, so "on" for a
                // toggle already on calls no listener.
                toggle.GetComponent<Toggle>().isOn = words[0] == "on";
                break;
            case "drag":
                // The tests treat x 100 as outside the view; a drag made here starts from this
                // fixed point.
                Input.mousePosition = new Vector3(900, 500, 0);
                Input.held[1] = true;
                Input.axes["Mouse X"] = number;
                // Mouse X takes the first word and Mouse Y the last: "drag 2 1" gives 2 and 1,
                // "drag 2" gives 2 for both, and "drag x" gives 0 for both.
                Input.axes["Mouse Y"] = float.TryParse(rest.Split(' ').Last(), NumberStyles.Float, CultureInfo.InvariantCulture, out float dy) ? dy : 0;
                Engine.Frame(FrameTime);
                Input.held[1] = false;
                Input.up[1] = true;
                break;
            case "scroll":
                // Only the axis is set here; the closing frame applies it.
                Input.axes["Mouse ScrollWheel"] = number;
                break;
            case "home":
                Camera.main.GetComponent<CameraScript>().SetToDefaultPosition();
                break;
            case "wait":
                // Returning here skips the closing frame, so "wait 0.02" runs one frame in all.
                for (float waited = 0; waited < number; waited += FrameTime) Engine.Frame(FrameTime);
                return null;
            default:
                // An unknown command runs no frame.
                return "commands: click NAME, on NAME, off NAME, drag DX DY, scroll D, home, wait SECONDS";
        }
        // Every command but wait and an error ends with this frame, which for click and drag is
        // the one that sees the button released.
        Engine.Frame(FrameTime);
        return null;
    }

    /// <summary>
    /// Selected nodes carry the selected tag instead of data_sprite, so both tags are gathered.
    /// </summary>
    static GameObject[] Nodes() => GameObject.FindGameObjectsWithTag("data_sprite").Concat(GameObject.FindGameObjectsWithTag("selected")).ToArray();

    // each edge drawn, as "start - end (material)"; an end out of sight by its position
    public static string[] Edges()
    {
        GameObject[] nodes = Nodes();
        // An end is named by the first node at exactly that position; when no node there can be
        // found, such as one on a hidden panel, the position itself is printed.
        Func<Vector3, string> at = p => nodes.FirstOrDefault(n => n.transform.position.Equals(p))?.name ?? p.ToString();
        // Each edge is a LineRenderer whose points 0 and 1 are its start and end.
        return GameObject.FindGameObjectsWithTag("edge").Select(e => e.GetComponent<LineRenderer>())
            .Select(e => string.Format("{0} - {1} ({2})", at(e.GetPosition(0)), at(e.GetPosition(1)), e.material.name)).ToArray();
    }

    public static string[] Content() => GameObject.Find("Content").GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text).ToArray();

    // what the screen would show
    public static string Show()
    {
        // The created count is every transform under Creator minus one for Creator's own.
        GameObject[] nodes = Nodes();
        return "nodes:" + string.Concat(nodes.Select(n => string.Format("\n  {0} on {1}, \"{2}\"{3} (alpha {4})", n.name, n.transform.parent.gameObject.name,
                n.transform.Find("ID_text").GetComponent<TextMesh>().text, n.tag == "selected" ? ", selected" : "", n.GetComponent<Renderer>().material.color.a)))
            + "\nedges:" + string.Concat(Edges().Select(e => "\n  " + e))
            + "\npanels shown: " + string.Join(", ", panels.Select(p => p + "_panel").Where(p => GameObject.Find(p) != null))
            + "\ncontent:" + string.Concat(Content().Select(t => "\n  " + t))
            + "\ncamera: " + Camera.main.transform.position
            + "\ncreated: " + (GameObject.Find("Creator").GetComponentsInChildren<Transform>().Length - 1);
    }
}
