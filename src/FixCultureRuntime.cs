/*
 * Before any scene loads, switches the main thread to the invariant culture for formatting and
 * parsing.
 */
using System.Threading;
using UnityEngine;

public static class FixCultureRuntime
{
  [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
  private static void FixCulture()
  {
      Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
  }
}
