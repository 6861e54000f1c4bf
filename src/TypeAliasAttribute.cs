using System;

/// <summary>
/// Gives a type a short alias, its own name, by which game property values of that type are
/// written to and read from the data.
/// </summary>
[AttributeUsage(AttributeTargets.Enum | AttributeTargets.Class | AttributeTargets.Struct)]
public class TypeAliasAttribute : Attribute
{
}
