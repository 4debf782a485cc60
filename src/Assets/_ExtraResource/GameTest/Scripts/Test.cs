/*
 * Records each left click as a world-space point and, once there are two or more, moves this
 * object to the midpoint of the last two and turns it toward the newest point, while gizmos mark
 * every recorded point.
 */
using System.Collections.Generic;
using UnityEngine;

public class Test : MonoBehaviour
{
    List<Vector2> posList = new List<Vector2>();

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            AddPos(Input.mousePosition);
        }
    }

    void AddPos(Vector3 mPos)
    {
        Vector2  targetPoint = (Vector2)Camera.main.ScreenToWorldPoint(mPos);
        posList.Add(targetPoint);

        if (posList.Count > 1)
        {
            Vector2 _myPosition = posList[posList.Count - 2];
            Vector2 _targetPos = targetPoint;

            var _middlePoint = _myPosition + (targetPoint - _myPosition) * 0.5f;
            transform.gameObject.transform.position = _middlePoint;

            // The rotation is reset first so that InverseTransformPoint measures the target from
            // an unrotated frame, and the angle becomes an absolute turn.
            transform.localRotation = Quaternion.identity;
            var _relativePos = transform.InverseTransformPoint(_targetPos);
            float _angle = Mathf.Atan2(_relativePos.y, _relativePos.x) * Mathf.Rad2Deg;
            // Subtracting 90 aims the local up axis at the target instead of the right axis: a
            // target straight to the right (Atan2 of 0) gives a turn of -90 degrees.
            float _angle2 = Mathf.Atan2(_relativePos.y, _relativePos.x) * Mathf.Rad2Deg - 90;
            
            Debug.Log("angle2:"+ _angle2);
            transform.Rotate(0f, 0f, _angle2);
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;

        for (int i = 0; i < posList.Count; i++)
        {
            Gizmos.DrawSphere(posList[i], 0.1f);
        }
    }
}
