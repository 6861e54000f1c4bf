/*
 * Names three button slots, up, left and right, for selecting an activity.
 */
using PRIBEVAN;
using PRIBEVAN.Dev;
using UnityEngine;
using UnityEngine.Serialization;

public enum ActivityButtonSelection
{
    UpButton,
    LeftButton,
    RightButton
}
