/*
 * Each frame, stretches and rotates a rope image so it spans from startPoint to endPoint. The
 * image is centred on their midpoint, its length is their distance in local units and its height
 * is lineWidth.
 */
using UnityEngine;
using UnityEngine.UI;

public class FishingLine : MonoBehaviour
{
    public RectTransform ropeImage;

    public Transform startPoint;
    public Transform endPoint;

    private float _refResolution = 209573f;
    public float lineWidth = 2.5f;
    private float _scaleFactor = 1;

    void Start()
    {
        _scaleFactor = _refResolution / (Screen.width * Screen.height);
    }


    void Update()
    {
        if (startPoint && endPoint)
        {
            UpdateLine(startPoint.position, endPoint.position);
        }
    }

    private void UpdateLine(Vector3 pointA, Vector3 pointB)
    {
        Vector3 middlePoint = (pointA + pointB) / 2;

        // Atan2(dx, −dy) is wrapped into 0–2π, converted to degrees and offset by 90. With B
        // directly right of A, atan2(1, 0) gives 90°, which becomes 180°.
        float angle = Mathf.Atan2(pointB.x - pointA.x, pointA.y - pointB.y);
        if (angle < 0)
        {
            angle += Mathf.PI * 2;
        }

        angle *= Mathf.Rad2Deg;
        angle += 90;

        ropeImage.transform.position = middlePoint;
        ropeImage.sizeDelta =
            new Vector2(Vector2.Distance(pointA, pointB) / transform.lossyScale.x, lineWidth);
        ropeImage.transform.rotation = Quaternion.Euler(0, 0, angle);
    }
}
