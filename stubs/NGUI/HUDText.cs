// Stand-in for NGUI's HUD Text add-on: HUDText (the scripts only hold a field of this type).
using UnityEngine;

public class HUDText : MonoBehaviour
{
}
