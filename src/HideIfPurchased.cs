/*
 * Declares a managed behaviour that adds no members of its own.
 */
using PRIBEVAN;

public class HideIfPurchased : ManagedBehaviour
{
}
