/*
 * Per-pose settings: an idle motion name and a pose resource name.
 */
namespace Lantaro.MyChild
{
    public struct PoseSettings
    {
        public string IdleMotion;
        public string PoseResource;
    }
}
