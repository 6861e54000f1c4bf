// Stands in for the Live2D sample's LAppDefine settings.
public static class LAppDefine
{
    public const bool DEBUG_DRAW_HIT_AREA = false;
}
