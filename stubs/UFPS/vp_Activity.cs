// Stand-in for UFPS's vp_Activity: an event-handler state that can be started and stopped.
public class vp_Activity
{
    public bool Active;
    public System.Action OnStart;

    public bool TryStart()
    {
        if (Active)
            return false;
        Start();
        return true;
    }

    public bool TryStop()
    {
        if (!Active)
            return false;
        Stop();
        return true;
    }

    public void Start()
    {
        Active = true;
        if (OnStart != null)
            OnStart();
    }

    public void Stop()
    {
        Active = false;
    }
}
