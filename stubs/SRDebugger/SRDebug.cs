// Stands in for SRDebugger's SRDebug entry point.
using SRDebugger.Services;

public static class SRDebug
{
    public static DebugService Instance { get; } = new DebugService();
}
