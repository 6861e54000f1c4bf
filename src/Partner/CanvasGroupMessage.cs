/*
 * Two canvas-group messages: OnHide is zero and OnShow is one.
 */
namespace Partner;

public enum CanvasGroupMessage
{
	OnHide,
	OnShow
}
