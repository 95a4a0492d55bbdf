public class NetworkServiceInfo
{
    public string ServiceName;
    public string ServiceIP;
    public int ServicePort;
    public int ServiceActive;

    public NetworkServiceInfo()
    {
    }
}
