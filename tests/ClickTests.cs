/*
 * Clicks nodes by name and checks the detail lines listed under Content, which nodes are tagged
 * selected, and their alpha: the clicked node's family reaches 0.7 while others stay at 0.1, and
 * clicking a panel or empty space keeps the earlier selection.
 */
using UnityEngine;
using Xunit;

public class ClickTests
{
    [Fact]
    public void ClickOnTheAsListsItsDetailsAndLightsUpWhatHangsUnderIt()
    {
        Scene.Start();
        Scene.Do("click as 3786");
        Assert.Equal(new[]
        {
            "AS 번호", "AS3786", "네트워크 대역", "203.0.113.0/24", "사용된 소프트웨어", "OpenSSH 8.2", "nginx 1.18",
            "파악된 취약점", "CVE-2020-15778", "CVE-2021-23017",
        }, Scene.Content());
        // Selection spreads from the AS to both hardware nodes, the software under them and those
        // software's vulnerabilities; Tagged sorts by name.
        Assert.Equal(new[] { "as 3786", "hardware 1", "hardware 2", "software 1", "software 2", "vulnerability 1", "vulnerability 2" }, Scene.Tagged("selected"));
        Assert.Equal(0.7f, GameObject.Find("hardware 2").GetComponent<Renderer>().material.color.a);
    }

    [Fact]
    public void EachKindListsItsOwnLines()
    {
        Scene.Start();
        Scene.Do("click hardware 1");   // only its own network's IP and software, not a network read as software
        Assert.Equal(new[] { "H/W 이름", "core router", "H/W IP 주소", "203.0.113.5", "사용된 소프트웨어", "OpenSSH 8.2", "파악된 취약점", "CVE-2020-15778" }, Scene.Content());
        Scene.Do("click software 1");
        Assert.Equal(new[] { "S/W 이름", "nginx 1.18", "사용 프로토콜", "HTTP", "파악된 취약점", "CVE-2021-23017" }, Scene.Content());
        Scene.Do("click software 3");   // no version, no protocol
        Assert.Equal(new[] { "S/W 이름", "libssl " }, Scene.Content());
        Scene.Do("click vulnerability 2");
        Assert.Equal(new[] { "파악된 취약점", "CVE-2020-15778" }, Scene.Content());
    }

    [Fact]
    public void AnotherClickMovesTheSelectionAndAPanelOrEmptySpaceChangesNothing()
    {
        Scene.Start();
        Scene.Do("click software 2");
        Scene.Do("click software 1");
        Assert.Equal(new[] { "software 1", "vulnerability 1" }, Scene.Tagged("selected"));
        // The earlier selection returns to the low alpha.
        Assert.Equal(0.1f, GameObject.Find("software 2").GetComponent<Renderer>().material.color.a);
        string[] lines = Scene.Content();
        // Neither a panel nor Target, which has no collider, is a node, so these clicks leave the
        // lines and the selection as they were.
        Scene.Do("click hw_panel");
        Scene.Do("click Target");
        Assert.Equal(lines, Scene.Content());
        Assert.Equal(new[] { "software 1", "vulnerability 1" }, Scene.Tagged("selected"));
    }
}
