/*
 * Move_Info records whether a transform moved since the previous check and holds the drag
 * coroutine currently running for it. Move_Utility.OnDrag moves a handle with the pointer, clamped
 * to the photo's bbox. It also keeps the paired neighbor on the line set by the angle, until the
 * pointer is released. It then clears objectIsMoving and calls back with null so the owner can
 * start a new drag.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Move_Info
{
    [ReadOnly] public IEnumerator dragCoroutine;
    [ReadOnly] public bool asMove;

    private Vector3 lastPos;

    public bool AsMoved(Transform trans)
    {
        // Each call compares with the position from the previous call; the first comparison is
        // against Vector3.zero.
        Vector3 pos = trans.position;
        if (lastPos == pos)
        {
            asMove = false;
            return false;
        }

        lastPos = pos;
        asMove = true;

        return true;
    }
}

//=========================================================================

public static class Move_Utility
{
    public static Vector3 GetScreenToWorldPointOrtho()
    {
        Camera camera = Camera.main;
        Vector3 mousePos = Input.mousePosition;
        // The z distance is set so that the point lands on the z = 0 plane.
        return camera.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, -camera.transform.position.z));
    }

    //=========================================================================

    public static IEnumerator OnDrag(Transform trans, Transform neighborsTrans, bool isHorizontal, float angle, Action<IEnumerator> callBack)
    {
        CanvasRT_Manager.instance.objectIsMoving = true;

        Vector3 startPos = Vector3.zero;
        CanvasRT_Manager.instance.GetObjectPos(trans.position, -Vector3.forward, out startPos);
        // The offset between the grab point and the handle is kept, so the handle does not jump to
        // the pointer.
        Vector3 offsetStartPos = trans.position - startPos;

        while (CanvasRT_Manager.instance.isPointerDown)
        {
            Vector3 newPos;
            if (CanvasRT_Manager.instance.GetObjectPos(trans.position, -Vector3.forward, out newPos))
            {
                // Each axis is clamped between bbox[0] and bbox[1], keeping the handle inside the
                // photo.
                newPos.x = Mathf.Clamp(newPos.x + offsetStartPos.x, Photo.instance.bbox[0].x, Photo.instance.bbox[1].x);
                newPos.y = Mathf.Clamp(newPos.y + offsetStartPos.y, Photo.instance.bbox[0].y, Photo.instance.bbox[1].y);
                trans.position = newPos;

                //  Stretch behind target
                Vector3 neighborsPos = neighborsTrans.position;
                // This uses the same tangent rule as InitPosition, so a zero angle keeps the
                // neighbor level with the handle.
                float offset = Mathf.Tan(angle * Mathf.Deg2Rad) * Vector2.Distance(newPos, neighborsPos);
                neighborsTrans.position = isHorizontal ?
                    new Vector3(neighborsPos.x, newPos.y + offset, newPos.z) :
                    new Vector3(newPos.x + offset, neighborsPos.y, newPos.z);
            }

            // The loop runs once per physics step until the pointer is released.
            yield return new WaitForFixedUpdate();
        }

        CanvasRT_Manager.instance.objectIsMoving = false;

        // Passing null clears the owner's stored dragCoroutine, which unblocks the next
        // OnPointerDrag.
        callBack(null);
    }
}
