/// <summary>
/// Lists five animals with implicit values in declared order, from Fox at 0 to Ducks at 4.
/// </summary>
public enum Animal
{
    Fox,

    Deer,

    Heron,

    Squirrel,

    Ducks,
}
