/*
 * Four body parts, numbered zero to three in declaration order.
 */
namespace Partner;

public enum BodyPart
{
	Face,
	Body,
	OnBedStudy,
	Head
}
