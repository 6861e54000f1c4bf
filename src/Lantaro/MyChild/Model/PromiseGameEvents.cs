/*
 * Tracks promises by recomputing "PromiseRatio" as kept promises over promise invocations.
 * BrokenPromise and KeptPromise carry no logic; they are looked up by type in GameEventService so
 * their InvocationCount values can be read.
 */
using PRIBEVAN;
using PRIBEVAN.Events;

namespace Lantaro.MyChild.Model
{
	public class Promise : ObserveableGameEvent<IPromiseEvent>, IPromiseEvent
	{
		protected override bool InvokeInternal()
		{
			Log.ErrorIf("Promises", GameEventService.Get<IPromiseEvent>(typeof(BrokenPromise)) == null, "No entry for " + typeof(BrokenPromise).Name);
			Log.ErrorIf("Promises", GameEventService.Get<IPromiseEvent>(typeof(KeptPromise)) == null, "No entry for " + typeof(KeptPromise).Name);
			int brokenPromises = GameEventService.Get<IPromiseEvent>(typeof(BrokenPromise)).InvocationCount;
			int keptPromises = GameEventService.Get<IPromiseEvent>(typeof(KeptPromise)).InvocationCount;
			// The plus one counts the current invocation. Example: 3 kept and an InvocationCount
			// of 4 give 3 / 5 = 0.6.
			int totalCount = this.InvocationCount + 1;
			if(totalCount > 0)
			{
				float kRatio = (float)keptPromises / totalCount;
				GameProperties.Instance["PromiseRatio"].Set<float>(kRatio);
			}
			return true;
		}
	}

	public class BrokenPromise : ObserveableGameEvent<IPromiseEvent>, IPromiseEvent
	{ }

	public class KeptPromise : ObserveableGameEvent<IPromiseEvent>, IPromiseEvent
	{ }
}
