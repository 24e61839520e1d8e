using UnityEngine;
using Xunit;

public class PracticeTests : SceneTest
{
    [Fact]
    public void EventsReachTheSubscriberUntilItUnsubscribes()
    {
        GameObject go = Make("Events");
        EventsScript publisher = Add<EventsScript>(go);
        Add<EventSubscriber>(go).eventPublisher = publisher;
        go.SetActive(true);
        Engine.Frame();
        Engine.Press(KeyCode.L);
        Engine.Frame();
        Assert.True(Logged("L pressed file moved"));
        Assert.True(Logged("NumeFisier - C:\\TemporarDestinatie - C:\\TemporarSursa"));
        Engine.Press(KeyCode.K);
        Engine.Frame();
        Engine.Log.Clear();
        Engine.Press(KeyCode.L);
        Engine.Frame();
        Assert.True(Logged("L pressed file moved"));
        Assert.False(Logged("Event arguments"));
    }
}
