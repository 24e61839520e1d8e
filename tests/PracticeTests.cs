/*
 * Scene tests for the practice scripts. Each test builds inactive objects, sets their fields,
 * activates them and then advances the static Engine by frames, key presses or simulated seconds.
 * Results are checked through Engine.Log, particle positions, transforms and component state. The
 * log builds up across frames within a test, so a test clears it before asserting that a message
 * does not come back.
 */
using System.Collections.Generic;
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
        // K is the key expected to unsubscribe. The log is cleared after that frame, so the final
        // Assert.False only sees output from the second L press: the move message still appears,
        // but no event arguments.
        Engine.Press(KeyCode.K);
        Engine.Frame();
        Engine.Log.Clear();
        Engine.Press(KeyCode.L);
        Engine.Frame();
        Assert.True(Logged("L pressed file moved"));
        Assert.False(Logged("Event arguments"));
    }

    /// <summary>
    /// The array is sized from particleCount before GetParticles fills it, so the result holds
    /// exactly the live particles.
    /// </summary>
    static ParticleSystem.Particle[] Particles(GameObject go)
    {
        ParticleSystem.Particle[] p = new ParticleSystem.Particle[go.particleSystem.particleCount];
        go.particleSystem.GetParticles(p);
        return p;
    }

    [Fact]
    public void Grapher1PlotsTheFunctionAlongX()
    {
        GameObject go = Make("Graph");
        Add<ParticleSystem>(go);
        Grapher1 g = Add<Grapher1>(go);
        g.function = Grapher1.FunctionOption.Parabola;
        g.iResolution = 11;
        go.SetActive(true);
        Engine.Frame();
        ParticleSystem.Particle[] p = Particles(go);
        Assert.Equal(11, p.Length);
        // With 11 points, index i sits at x = i/10. The parabola's value shows in z: 1 at both
        // ends (points 0 and 10) and 0 at point 5 in the middle.
        Assert.Equal(new Vector3(0f, 0f, 1f), p[0].position);
        Assert.Equal(new Vector3(0.5f, 0f, 0f), p[5].position);
        Assert.Equal(new Vector3(1f, 0f, 1f), p[10].position);
        // 101 is outside the accepted range, so the script logs a message and falls back to its
        // minimum of 10 points.
        g.iResolution = 101;
        Engine.Frame();
        Assert.True(Logged("Resolution out of bounds, resetting to minimum."));
        Assert.Equal(10, Particles(go).Length);
    }

    [Fact]
    public void Grapher2PlotsAGrid()
    {
        GameObject go = Make("Graph");
        Add<ParticleSystem>(go);
        Grapher2 g = Add<Grapher2>(go);
        g.iResolution = 9;
        go.SetActive(true);
        Engine.Frame();
        ParticleSystem.Particle[] p = Particles(go);
        Assert.True(Logged("Resolution out of bounds, resetting to minimum."));
        // Resolution 9 is below the minimum, so the grid uses 10 per side, giving 100 points with
        // a step of 1/9. Point 12 sits at (1/9, 2/9) and the last point, 99, at (1,1,1).
        Assert.Equal(100, p.Length);
        Assert.Equal(new Vector2(1f / 9, 2f / 9), (Vector2)p[12].position);
        Assert.Equal(new Vector3(1f, 1f, 1f), p[99].position);
        Assert.True(p[12].size > 0 && p[12].color.a > 0);
    }

    [Fact]
    public void TargetJumpsEveryHalfSecondAndTheFollowerSteers()
    {
        GameObject t = Make("Target");
        Target target = Add<Target>(t);
        t.SetActive(true);
        GameObject go = Make("Follower", new Vector3(20f, 0f, 0f));
        Follower f = Add<Follower>(go);
        f.target = target;
        f.maxVelocity = f.maxSpeed = 0.1f;
        f.maxSteeringForce = 0.05f;
        f.mass = 1f;
        f.slowingRadius = 4f;
        go.SetActive(true);
        List<Vector3> moves = new List<Vector3>();
        target.MoveTarget += (s, e) => moves.Add(e.V3Position);
        Engine.Frame();
        // One move is reported within the first 0.4 s and a second by 0.6 s, and the second
        // matches where the target now stands.
        Engine.Run(0.4f);
        Assert.Single(moves);
        Engine.Run(0.2f);
        Assert.Equal(2, moves.Count);
        Assert.Equal(t.transform.position, moves[1]);
        Assert.All(moves, m => Assert.True(Mathf.Abs(m.x) <= 4f && Mathf.Abs(m.y) <= 5f && m.z == 0f));
        Assert.NotEqual(moves[0], moves[1]);
        Assert.True(Logged("target moved"));
        // Deactivating the target stops its jumps. Over 8 s the follower must reach Arrive and end
        // within 2 units (squared distance 4) of the last reported position.
        t.SetActive(false);
        Engine.Run(8f);
        Assert.Equal(Follower.CellState.Arrive, f.state);
        Assert.True((go.transform.position - moves[1]).sqrMagnitude <= 4f);
        f.state = Follower.CellState.Flee;
        Engine.Run(1f);
        Assert.Equal(Follower.CellState.Flee, f.state);
        Assert.True(Vector3.Distance(go.transform.position, moves[1]) > 3f);
    }

    [Fact]
    public void FlyCamFliesTheWaypointsInTurnAndWraps()
    {
        GameObject path = Make("Path");
        Add<WaypointCam>(path);
        Transform a = Make("A", new Vector3(0f, 0f, 30f), path.transform).transform;
        Transform b = Make("B", new Vector3(30f, 0f, 30f), path.transform).transform;
        a.gameObject.SetActive(true);
        b.gameObject.SetActive(true);
        path.SetActive(true);
        // The static waypoints list holds the path's own transform first, then its children A and
        // B, in that order.
        Assert.Equal(new[] { path.transform, a, b }, WaypointCam.waypoints);
        GameObject cam = Make("Cam", new Vector3(0f, 0f, -10f));
        FlyCam fly = Add<FlyCam>(cam);
        fly.rotateSpeed = 20f;
        fly.magnitudeMax = 3f;
        cam.SetActive(true);
        List<int> passed = new List<int>();
        // Over 800 frames, a waypoint index is recorded whenever the camera comes within 3 units
        // of it, skipping a repeat of the last entry. The sequence 0,1,2,0,1 shows the camera
        // visits the waypoints in turn and wraps back to the first.
        for (int i = 0; i < 800; i++)
        {
            Engine.Frame();
            for (int w = 0; w < 3; w++)
                if (Vector3.Distance(cam.transform.position, WaypointCam.waypoints[w].position) < 3f && (passed.Count == 0 || passed[passed.Count - 1] != w)) passed.Add(w);
        }
        Assert.Equal(new[] { 0, 1, 2, 0, 1 }, passed.GetRange(0, 5));
    }

    [Fact]
    public void TriggerTestLogsTriggerAndCollision()
    {
        GameObject go = Make("Trigger");
        Add<TriggerTest>(go);
        go.SetActive(true);
        // Both handlers are called directly through SendMessage, and the log must hold exactly
        // these two lines in this order.
        go.SendMessage("OnTriggerEnter2D", ColliderOf(Make("Other")));
        go.SendMessage("OnCollisionEnter2D", new Collision2D());
        Assert.Equal(new[] { "ENTER", "COLISION" }, Engine.Log);
    }
}
