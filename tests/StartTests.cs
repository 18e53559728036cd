/*
 * Starts the scene and checks that each row became a node on its kind's panel with its label,
 * every node at alpha 0.1, and that the edges drawn match the full sorted list.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartDrawsEveryNodeOnItsPanelWithItsLabelAndEveryEdgeButNetworks()
    {
        Scene.Start();
        // Nodes are formatted and sorted, so the check does not depend on the order they are found
        // in.
        string[] nodes = GameObject.FindGameObjectsWithTag("data_sprite").Select(n => string.Format("{0} on {1}: {2}", n.name,
            n.transform.parent.gameObject.name, n.transform.Find("ID_text").GetComponent<TextMesh>().text)).OrderBy(n => n).ToArray();
        Assert.Equal(new[]
        {
            "as 3786 on as_panel: as 3786", "hardware 1 on hw_panel: core router", "hardware 2 on hw_panel: web server",
            "software 1 on sw_panel: nginx v1.18", "software 2 on sw_panel: OpenSSH v8.2", "software 3 on sw_panel: libssl v",
            "vulnerability 1 on persona_panel: CVE-2021-23017", "vulnerability 2 on persona_panel: CVE-2020-15778",
        }, nodes);
        // Before any click every node is at the low alpha.
        Assert.All(GameObject.FindGameObjectsWithTag("data_sprite"), n => Assert.Equal(0.1f, n.GetComponent<Renderer>().material.color.a));
        Assert.Equal(Scene.AllEdges, Scene.Edges());
    }
}
