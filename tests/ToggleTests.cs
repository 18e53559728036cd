/*
 * Flips the panel and edge toggles through Do and checks which panels and nodes can still be found
 * and which edges are drawn.
 */
using UnityEngine;
using Xunit;

public class ToggleTests
{
    [Fact]
    public void PanelToggleHidesThePanelWithItsNodesAndShowsItAgain()
    {
        Scene.Start();
        Scene.Do("off hw");
        Assert.Null(GameObject.Find("hw_panel"));
        Assert.Null(GameObject.Find("hardware 1"));
        Assert.NotNull(GameObject.Find("sw_panel"));
        // The hardware nodes are hidden, so only the AS, software and vulnerabilities come back
        // tagged selected.
        Scene.Do("click as 3786");   // what hangs under the hidden nodes still lights up
        Assert.Equal(new[] { "as 3786", "software 1", "software 2", "vulnerability 1", "vulnerability 2" }, Scene.Tagged("selected"));
        Scene.Do("on hw");
        Assert.NotNull(GameObject.Find("hw_panel"));
        Assert.NotNull(GameObject.Find("hardware 1"));
    }

    [Fact]
    public void EdgeTogglesChooseWhichEdgesShow()
    {
        Scene.Start();
        Scene.Do("on 미표시");
        // With the last edge toggle on, no edges are drawn at all.
        Assert.Empty(Scene.Edges());
        Scene.Do("on 전체 표시");
        Assert.Equal(Scene.AllEdges, Scene.Edges());
        Scene.Do("on 선택 노드만 표시");
        // Showing only the selected nodes' edges draws none while nothing is selected.
        Assert.Empty(Scene.Edges());
        Scene.Do("click software 2");
        Assert.Equal(new[] { "hardware 1 - software 2 (CVE material)", "software 2 - vulnerability 2 (CVE material)" }, Scene.Edges());
        Scene.Do("off 선택 노드만 표시");   // switching off does nothing
        Assert.Equal(2, Scene.Edges().Length);
    }
}
