/*
 * Kinds of body input: a click and three drag stages.
 */
namespace Partner;

public enum BodyInputType
{
	Click,
	StartDrag,
	Drag,
	EndDrag
}
