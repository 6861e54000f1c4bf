/*
 * Read-only view of a mail item's title and body. Paired flags record whether it may be archived
 * or answered and whether that has already happened. Each property is a JSON property.
 */
using PRIBEVAN;
using PRIBEVAN.GameTime;
using PRIBEVAN.Storage;
using Partner;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Newtonsoft.Json;
using Lantaro.MyChild.Inventory;
using Rewired;
using DG.Tweening;
using DG;
using Rewired.Integration.UnityUI;

namespace Lantaro.MyChild.Model
{
    public interface IMailArchive
    {
        [JsonProperty]
        bool CanBeArchived { get; }

        [JsonProperty]
        bool IsArchived { get; }

        [JsonProperty]
        bool CanRespondTo { get; }

        [JsonProperty]
        bool HaveRespond { get; }

        [JsonProperty]
        string Title { get; }

        [JsonProperty]
        string Body { get; }
    }
}
