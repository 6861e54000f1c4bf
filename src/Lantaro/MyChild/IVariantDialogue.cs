/*
 * Stored dialogue variant that exposes three string sequences, LocContexts, Text and UnspokenText,
 * which callers can only iterate.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Model;
using PRIBEVAN.Events;
using DG.Tweening;

namespace Lantaro.MyChild
{
    public interface IVariantDialogue : IStorage
    {
        IEnumerable<string> LocContexts { get; }
        IEnumerable<string> Text { get; }
        IEnumerable<string> UnspokenText { get; }
    }
}
