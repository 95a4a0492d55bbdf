// Stand-in for the Lens Dirtiness image effect: a camera component switched on and off; nothing is rendered here.
using UnityEngine;

public class LensDirtiness : MonoBehaviour
{
}
