using UnityEngine;

public class Rotation : MonoBehaviour 
{
    private Vector3     m_rand;
    private float       m_prevT;
    // Start is called before the first frame update
    void Start()
    {
        m_rand = Random.onUnitSphere;
    }

    // Update is called once per frame
    void Update()
    {
        // A new random unit axis is picked every 10 seconds of game time.
        if (Time.time - m_prevT > 10f)
        {
            m_rand = Random.onUnitSphere;
            m_prevT = Time.time;
        }
        // AngleAxis takes degrees, so this turns about 3.14 degrees per second around the current
        // axis.
        transform.rotation *= Quaternion.AngleAxis(Mathf.PI * Time.deltaTime, m_rand);
    }
}
