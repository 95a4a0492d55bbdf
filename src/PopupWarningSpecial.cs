/*
 * Removes the clicked popup 0.3 seconds after NGUI's OnClick message.
 */
using UnityEngine;

public class PopupWarningSpecial : MonoBehaviour
{

    void OnClick()
    {
        Destroy(this.gameObject,0.3f);
    }
}
