/*
 * Controller template for flight pedals exposing left, right and slide axes.
 */
namespace Rewired;

public interface IFlightPedalsTemplate : IControllerTemplate
{
	IControllerTemplateAxis leftPedal { get; }

	IControllerTemplateAxis rightPedal { get; }

	IControllerTemplateAxis slide { get; }
}
