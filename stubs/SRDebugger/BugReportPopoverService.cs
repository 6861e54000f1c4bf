// Stands in for SRDebugger's bug report popover (the note shown while a report is sent); no report is sent here, so it never shows.
namespace SRDebugger.Services.Implementation
{
    public sealed class BugReportPopoverService
    {
        public bool IsShowingPopover => false;
    }
}
