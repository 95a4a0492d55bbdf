/// <summary>
/// Plain per-shot record of hit, timing and pistol details.
/// </summary>
public class bulletShotData
{
	public bool isShotHitbox;
	public float flickTimeOfBullet;
	public bool isOffhand;
	public UnityEngine.Vector3 shotPosition;
	public float shotPower;
	public int shotHBType;

	public bool isPunchingPistol;

}
