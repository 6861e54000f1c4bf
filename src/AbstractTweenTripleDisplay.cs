/*
 * An empty abstract subclass of AbstractTween that adds no members.
 */
using UnityEngine;

public abstract class AbstractTweenTripleDisplay : AbstractTween {

}
