using PRIBEVAN;
using PRIBEVAN.Commands;
using UnityEngine;

namespace Lantaro.MyChild.Model
{
	/// <inheritdoc cref="AbstractCommand"/>
	public class EnableNavigationCommand : AbstractCommand
	{
		public EnableNavigationCommand(object target) : base(null)
		{
		}

		protected override bool CanRun()
		{
			// Running is allowed only when a NavigationPanel exists, which lets RunInternal use
			// Find without a null check.
			return Game.Find<NavigationPanel>() != null;
		}

		protected override void RunInternal()
		{
			Game.Find<NavigationPanel>().EnableAllButtons();
		}
	}
}
