namespace PRIBEVAN
{
    /// <summary>
    /// Shows a progress from 0 to 1, set directly, from a float property, or from another
    /// controller.
    /// </summary>
    public interface IProgressController
    {
        float GetProgress();

        void SetProgress(float value);

        void SetProgress(GameProperty floatProperty);

        void SetProgress(IProgressController progression);
    }
}
