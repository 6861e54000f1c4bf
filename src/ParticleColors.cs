/*
 * ScriptableObject colour sources that map a time value to a colour from a Gradient.
 * AbstractParticleColors lets callers hold either asset type: ChildDependentParticleColors picks
 * the Klaus or Karin gradient by asking Live2DManager on each call, and SingleParticleColors uses
 * one gradient. ParticleColors has the same child check but no base class or asset menu entry.
 */
using UnityEngine;

public abstract class AbstractParticleColors : ScriptableObject
{
    public abstract Color Evaluate(float inputTime);
}

public class ParticleColors : ScriptableObject
{
    public Gradient KlausColorGradient;
    public Gradient KarinColorGradient;
    public Color Evaluate(float inputTime)
    {
        // The child check runs on every call, so the colour follows the current child without
        // reloading the asset.
        if (Live2DManager.Instance.ChildIsKlaus()) return KlausColorGradient.Evaluate(inputTime);
        return KarinColorGradient.Evaluate(inputTime);
    }
}

[CreateAssetMenu(fileName = "ChildDependentParticleColor", menuName = "ScriptableObject/ChildDependentParticleColor")]
public class ChildDependentParticleColors : AbstractParticleColors
{
    public Gradient KlausColorGradient;
    public Gradient KarinColorGradient;
    public override Color Evaluate(float inputTime)
    {
        if (Live2DManager.Instance.ChildIsKlaus()) return KlausColorGradient.Evaluate(inputTime);
        return KarinColorGradient.Evaluate(inputTime);
    }
}

[CreateAssetMenu(fileName = "SingleParticleColor", menuName = "ScriptableObject/SingleParticleColor")]
public class SingleParticleColors : AbstractParticleColors
{
    public Gradient ColorGradient;
    public override Color Evaluate(float inputTime)
    {
        return ColorGradient.Evaluate(inputTime);
    }
}
