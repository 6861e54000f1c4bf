/*
 * Named panel type that adds no members to AbstractNamedPanel.
 */
using PRIBEVAN;
using PRIBEVAN.Storage;
using PRIBEVAN.Utils;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class SceneryPanel : AbstractNamedPanel
	{
		
	}
}
