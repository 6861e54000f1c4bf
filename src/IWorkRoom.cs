/// <summary>
/// Declares two parameterless shift calls, LeftShift and RightShift, that an implementing class
/// must provide.
/// </summary>
public interface IWorkRoom
{
    void LeftShift();

    void RightShift();
}
