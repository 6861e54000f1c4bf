// Stands in for SRDebugger's option attributes: sort order, number range and step, and a utility button beside a property.
using System;

namespace SRDebugger
{
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
    public class SortAttribute : Attribute
    {
        public SortAttribute(int priority) => SortPriority = priority;

        public int SortPriority { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class NumberRangeAttribute : Attribute
    {
        public NumberRangeAttribute(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; }
        public double Max { get; }
    }

    /// <summary>The step of the panel's number buttons.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IncrementAttribute : Attribute
    {
        public IncrementAttribute(double increment) { }
    }

    /// <summary>Puts a button beside a property that runs the named method of the same container.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UtilityAttribute : Attribute
    {
        public UtilityAttribute(string methodName) => MethodName = methodName;

        public string MethodName { get; }
    }
}
