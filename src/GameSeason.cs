/*
 * Data rule that names a season by its start and end day and the macros tied to it; it is either
 * loaded from JSON or built in code through Create.
 */
using System.Collections.Generic;
using PRIBEVAN;
using PRIBEVAN.Storage;
using Model;
using Newtonsoft.Json;

[DataModel]
public class GameSeason : AbstractRule
{
    [JsonProperty] public int StartDay { get; set; }

    [JsonProperty] public int EndDay { get; set; }

    [JsonProperty] public List<string> Macros { get; set; }

    public static GameSeason Create(string name, int startDay, int endDay, List<string> macros)
    {
        return new GameSeason
        {
            Name = name,
            StartDay = startDay,
            EndDay = endDay,
            Macros = macros
        };
    }

    protected override void OnInitialise()
    {
        base.OnInitialise();

        if (string.IsNullOrEmpty(StartDay.ToString()))
            StartDay = 0;

        if (string.IsNullOrEmpty(EndDay.ToString()))
            EndDay = 0;

        // Missing macro data becomes an empty list, so callers can iterate without checking for
        // null.
        if (Macros == null)
            Macros = new List<string>();
    }
}
