// Stand-in for UFPS's vp_Message<T>: an event-handler message sent to whoever listens.
public class vp_Message<T>
{
    public System.Action<T> Handler;

    public void Send(T value)
    {
        if (Handler != null)
            Handler(value);
    }
}
