/*
 * Stored screen description listing its scene name, OnLoadEvents, the screens it navigates to, and
 * a character name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Model;
using PRIBEVAN.Storage;
using DG.Tweening;

namespace Lantaro.MyChild.Model
{
    public interface IScreen : IStorage
    {
        string SceneName { get; }

        List<string> OnLoadEvents { get; }

        List<string> NavigatesToScreens { get; }

        string Character { get; }
    }
}
