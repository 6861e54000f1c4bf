// Stand-in for UnityEngine.Assertions.Assert: a failed check throws AssertionException.
using System;

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage) { }
    }

    /// <summary>
    /// These checks always run here; Unity marks its Assert methods Conditional on
    /// UNITY_ASSERTIONS, so builds without that symbol drop the calls.
    /// </summary>
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) throw new AssertionException("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) throw new AssertionException("Value was True", message); }
        public static void IsNull<T>(T value, string message = null) where T : class { if (!IsNullValue(value)) throw new AssertionException("Value was not Null", message); }
        public static void IsNotNull<T>(T value, string message = null) where T : class { if (IsNullValue(value)) throw new AssertionException("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!Equals(expected, actual)) throw new AssertionException($"Values are not equal.\nExpected: {expected} == {actual}", message);
        }
        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (Equals(expected, actual)) throw new AssertionException($"Values are equal.\nExpected: {expected} != {actual}", message);
        }
        static bool IsNullValue(object value) => value is Object o ? o == null : value == null;
    }
}
