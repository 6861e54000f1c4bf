/*
 * Game event holding an integer DayIncrementer, which any holder of the event can read and
 * replace.
 */
using PRIBEVAN;
using PRIBEVAN.Events;
using PRIBEVAN.GameTime;
using UnityEngine;
using UnityEngine.EventSystems;
using Partner;
using Lantaro.MyChild.Model;
using PRIBEVAN.Dialogues;
using Model;
using PRIBEVAN.Storage;
using Newtonsoft.Json;

namespace Lantaro.MyChild.Model
{
    public interface IDayEvent : IGameEvent
    {
        int DayIncrementer { get; set; }
    }
}
