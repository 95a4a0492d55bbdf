public class NetworkServiceInfo
{
    public string ServiceName;
    public string ServiceIP;
    public int ServicePort;
    public int ServiceActive;

    public NetworkServiceInfo()
    {
    }

    /// <summary>A game is its address and port, so its closing message equals the info listed for it.</summary>
    public override bool Equals(object obj)
    {
        NetworkServiceInfo other = obj as NetworkServiceInfo;
        return other != null && other.ServiceIP == ServiceIP && other.ServicePort == ServicePort;
    }

    public override int GetHashCode()
    {
        return (ServiceIP + "@" + ServicePort).GetHashCode();
    }
}
