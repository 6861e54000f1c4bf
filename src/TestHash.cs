/*
 * Logs once at start whether the Animator hashes of "Base.Move" and of "Move" each equal a fixed
 * integer.
 */
using UnityEngine;
using System;

public class TestHash : MonoBehaviour {

    // Use this for initialization
    void Start () {
        int comparison = 1718862356;
        // StringToHash returns the same int for the same string, so a true result means that name
        // hashes to the fixed value.
        int ourValue = Animator.StringToHash("Base.Move");
        int ourValue2 = Animator.StringToHash("Move");
        Debug.Log("------------------------------------------------------->  Comparison is " + comparison + ", our value is +" + ourValue + ", similarity is " + (comparison == ourValue));
        Debug.Log("------------------------------------------------------->  Comparison is " + comparison + ", our value is +" + ourValue2 + ", similarity is " + (comparison == ourValue2));
    }

    // Update is called once per frame
    void Update () {
		
	}
}
