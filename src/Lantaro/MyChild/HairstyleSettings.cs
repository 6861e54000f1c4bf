/*
 * Holds a hairstyle's parameter name array and a physics on/off flag.
 */
namespace Lantaro.MyChild
{
    public struct HairstyleSettings
    {
        public string[] Live2DParameters;
        public bool PhysicsEnabled;
    }
}
