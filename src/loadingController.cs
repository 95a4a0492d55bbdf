/*
 * Static load-progress flags shared across scripts; StartActual sets playerLoadDone.
 */
using UnityEngine;

public class loadingController : MonoBehaviour
{
	public static bool playerLoadDone;

	public static bool sceneryLoadDone;

	public static bool bountyLoadDone = false;

	public static bool prefsLoadDone;
}
