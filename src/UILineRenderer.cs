/*
 * Each frame stretches and rotates a rope image to span startPoint to endPoint. The image is
 * centered at their midpoint, is Thickness tall, and is as long as their distance divided by this
 * object's world x-scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILineRenderer : MonoBehaviour
{
    public float Thickness = 7f;
    public RectTransform ropeImage;
    public Transform startPoint;
    public Transform endPoint;
    float _refResolution = 209573;

    float _scaleFactor = 1f;

    void Start() {
        _scaleFactor = _refResolution / (Screen.width * Screen.height);
    }

    void Update() {
        if (startPoint)
        {
            UpdateLine(startPoint.position, endPoint.position);
        }
    }

    void UpdateLine (Vector3 pointA, Vector3 pointB)
    {
        //Calculate Position
        var position = (pointA + pointB) / 2;
        //Calculate Rotation
        var angle = Mathf.Atan2((pointB.x - pointA.x), (pointA.y - pointB.y));
        if (angle < 0)
        {
            angle += Mathf.PI * 2f;
        }
        angle *= Mathf.Rad2Deg;
        // For B directly right of A, Atan2(1, 0) gives 90°, and adding 90 makes 180°, so the
        // image's horizontal axis lies along the segment.
        angle += 90;
        ropeImage.transform.position = position;
        ropeImage.sizeDelta = new Vector2(Vector2.Distance(pointA, pointB) / transform.lossyScale.x, Thickness);
        ropeImage.transform.rotation = Quaternion.Euler(0f, 0f, angle);

    }
}
