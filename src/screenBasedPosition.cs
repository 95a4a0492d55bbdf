/*
 * Places this object near a chosen corner of the main camera's view and moves it again when the
 * screen width changes. Start caches the camera, the transform and the pistolTrigger on this
 * object, records the width and runs AdjustScale once before it starts checkScreenChange.
 * checkScreenChange polls the width and reruns AdjustScale when it differs. AdjustScale projects
 * the screen corners into world space, derives a point near the selected corner, passes it with a
 * corner index to the pistolTrigger, and moves the transform there. Because of ExecuteInEditMode,
 * this also runs in the editor.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
public class screenBasedPosition : MonoBehaviour
{
    private Transform _myTransform;
    private Camera mainCam;
    /// <summary>
    /// AdjustScale reads this each time it runs, so changing it takes effect only at the next width
    /// change.
    /// </summary>
    public controllerPosition ScreenSpacePosition;

    /// <summary>
    /// World-space screen corners half a unit past the near clip plane: p1 bottom-left, p2
    /// bottom-right, p3 top-right, p4 top-left.
    /// </summary>
    private Vector3 p1;
    private Vector3 p2;
    private Vector3 p3;
    private Vector3 p4;
    /// <summary>
    /// The same four corners in the same order, projected 0.01 past the near clip plane.
    /// </summary>
    private Vector3 t1;
    private Vector3 t2;
    private Vector3 t3;
    private Vector3 t4;

    /// <summary>
    /// Only the width is compared, so a change in height alone does not reposition the object.
    /// </summary>
    public float lastScreenWidth;

    public enum controllerPosition
    {
        topLeft,
        topRight,
        bottomLeft,
        bottomRight
    }

    pistolTrigger triggerController;

    private Vector3 diaQuarterPosBR;
    private Vector3 diaQuarterPosBL;
    private Vector3 diaQuarterPosTR;
    private Vector3 diaQuarterPosTL;
    private Vector3 midDiaQuaPosBR;
    private Vector3 midDiaQuaPosBL;
    private Vector3 midDiaQuaPosTR;
    private Vector3 midDiaQuaPosTL;

    IEnumerator Start()
    {
        mainCam = Camera.main;
        _myTransform = this.transform;
        triggerController = this.GetComponent<pistolTrigger>();

        lastScreenWidth = Screen.width;
        // Polling starts only after the first placement has finished.
        yield return StartCoroutine(AdjustScale());
        StartCoroutine(checkScreenChange());
        yield break;
    }

    IEnumerator checkScreenChange()
    {
        while (true)
        {
            if (lastScreenWidth != Screen.width)
            {
                lastScreenWidth = Screen.width;
                StartCoroutine("AdjustScale");
            }
            // The width is checked about every three seconds plus one frame, so a resize can take
            // that long to move the object.
            yield return new WaitForSeconds(3.0f);
            yield return null;
        }
    }

    IEnumerator AdjustScale()
    {
        float nearClipP = mainCam.nearClipPlane + 0.5f;
        float nearClipT = mainCam.nearClipPlane + 0.01f;

        p1 = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, nearClipP));
        p2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, nearClipP));
        p3 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, nearClipP));
        p4 = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height, nearClipP));

        t1 = Camera.main.ScreenToWorldPoint(new Vector3(0f, 0f, nearClipT));
        t2 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0f, nearClipT));
        t3 = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, nearClipT));
        t4 = Camera.main.ScreenToWorldPoint(new Vector3(0f, Screen.height, nearClipT));
        
        switch (ScreenSpacePosition)
        {
            // Each case derives its point the same way from its own corner. For example, take
            // bottomRight with corners (ignoring depth) p1 (0,0), p2 (4,0), p3 (4,2) and p4 (0,2).
            // A quarter along the diagonal p2 to p4 gives (3,0.5), and a quarter up the edge p2 to
            // p3 gives (4,0.5). Going 35% from the first toward the second gives (3.35,0.5). Ray
            // normalizes its direction, so GetPoint with a fraction of a segment's length lands
            // that fraction along the segment.
            case (controllerPosition.bottomRight):
                {
                    Ray posRay = new Ray(p2, (p4 - p2));
                    float quarterPoint = Vector3.Distance(p2, p4) * 0.25f;
                    diaQuarterPosBR = posRay.GetPoint(quarterPoint);

                    posRay = new Ray(p2, p3 - p2);
                    quarterPoint = Vector3.Distance(p2, p3) * 0.25f;
                    Vector3 vertQuarterPos = posRay.GetPoint(quarterPoint);
                    posRay = new Ray(diaQuarterPosBR, vertQuarterPos - diaQuarterPosBR);
                    midDiaQuaPosBR = posRay.GetPoint(Vector3.Distance(diaQuarterPosBR, vertQuarterPos) * 0.35f);
                }
                // Corner indices passed to pistolTrigger are 4 bottom-right, 3 bottom-left, 2
                // top-left and 1 top-right; the trigger receives the point before the transform
                // moves.
                triggerController.triggerPlanePositionSet(4, midDiaQuaPosBR);
                _myTransform.position = midDiaQuaPosBR;
                break;

            case (controllerPosition.bottomLeft):
                {
                    Ray posRay = new Ray(p1, p3 - p1);
                    float quarterPoint = Vector3.Distance(p1, p3) * 0.25f;
                    diaQuarterPosBL = posRay.GetPoint(quarterPoint);

                    posRay = new Ray(p1, p4 - p1);
                    quarterPoint = Vector3.Distance(p1, p4) * 0.25f;
                    Vector3 vertQuarterPos = posRay.GetPoint(quarterPoint);
                    posRay = new Ray(diaQuarterPosBL, vertQuarterPos - diaQuarterPosBL);
                    midDiaQuaPosBL = posRay.GetPoint(Vector3.Distance(diaQuarterPosBL, vertQuarterPos) * 0.35f);
                }
                triggerController.triggerPlanePositionSet(3, midDiaQuaPosBL);
                _myTransform.position = midDiaQuaPosBL;
                break;

            case (controllerPosition.topLeft):
                {
                    Ray posRay = new Ray(p4, p2 - p4);
                    float quarterPoint = Vector3.Distance(p4, p2) * 0.25f;
                    diaQuarterPosTL = posRay.GetPoint(quarterPoint);

                    posRay = new Ray(p4, p1 - p4);
                    quarterPoint = Vector3.Distance(p4, p1) * 0.25f;
                    Vector3 vertQuarterPos = posRay.GetPoint(quarterPoint);
                    posRay = new Ray(diaQuarterPosTL, vertQuarterPos - diaQuarterPosTL);
                    midDiaQuaPosTL = posRay.GetPoint(Vector3.Distance(diaQuarterPosTL, vertQuarterPos) * 0.35f);
                }
                triggerController.triggerPlanePositionSet(2, midDiaQuaPosTL);
                _myTransform.position = midDiaQuaPosTL;
                break;

            case (controllerPosition.topRight):
                {
                    Ray posRay = new Ray(p3, p1 - p3);
                    float quarterPoint = Vector3.Distance(p3, p1) * 0.25f;
                    diaQuarterPosTR = posRay.GetPoint(quarterPoint);

                    posRay = new Ray(p3, p2 - p3);
                    quarterPoint = Vector3.Distance(p3, p2) * 0.25f;
                    Vector3 vertQuarterPos = posRay.GetPoint(quarterPoint);
                    posRay = new Ray(diaQuarterPosTR, vertQuarterPos - diaQuarterPosTR);
                    midDiaQuaPosTR = posRay.GetPoint(Vector3.Distance(diaQuarterPosTR, vertQuarterPos) * 0.35f);
                }
                triggerController.triggerPlanePositionSet(1, midDiaQuaPosTR);
                _myTransform.position = midDiaQuaPosTR;
                break;
        }
        yield break;
    }
}
