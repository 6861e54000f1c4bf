/*
 * Each frame, once the animation is flagged finished and the particle system has no live
 * particles, this component removes itself.
 */
using UnityEngine;

public class BookDestroyer : MonoBehaviour
{
    public bool finishedAnim;
    
    public ParticleSystem particleSystem;


    void Start()
    {
        
    }


    void Update()
    {
        if (finishedAnim && particleSystem.particleCount==0)
        {
            // Destroys only this component; the GameObject and its particles remain.
            Destroy(this);
        }
    }

    public void FinishedAnim()
    {
        finishedAnim = true;
    }
    
}
