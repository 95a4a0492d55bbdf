// Stand-in for the OneTouchConnect Android bridge: its AndroidReady event, raised by the Android side; there is no Android side here, so it never fires.
public static class OneTouchConnectEventHandler
{
	public delegate void AndroidEvent();
	public static event AndroidEvent AndroidReady;
}
