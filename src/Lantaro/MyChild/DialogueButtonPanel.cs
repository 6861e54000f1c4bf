/*
 * Subclass of AbstractPanel that adds no members of its own.
 */
using PRIBEVAN;
using UnityEngine;

namespace Lantaro.MyChild
{
	public class DialogueButtonPanel : AbstractPanel
	{
		
	}
}
