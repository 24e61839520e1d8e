// Stand-in for UFPS's vp_Value<T>: an event-handler value read and written through Get and Set.
public class vp_Value<T>
{
    public System.Func<T> Get;
    public System.Action<T> Set;

    T m_Value;

    // Holds its own value until something binds Get and Set elsewhere.
    public vp_Value()
    {
        Get = delegate() { return m_Value; };
        Set = delegate(T value) { m_Value = value; };
    }
}
