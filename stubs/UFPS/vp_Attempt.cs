// Stand-in for UFPS's vp_Attempt: an event-handler request that reports whether it succeeded.
public class vp_Attempt
{
    // Bound by the event handler; unbound attempts fail.
    public System.Func<object[], bool> Handler;

    public bool Try(params object[] args)
    {
        return Handler != null && Handler(args);
    }
}
