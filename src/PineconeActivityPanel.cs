/*
 * Runs the pinecone activity with DOTween. ShakeTree drops a pinecone from the tree along two
 * waypoints, and CollectPinecone flies it to two more points before it goes into the player
 * inventory. After collection the panel records the season as a string and disables itself. On
 * game load it stays enabled only if no pinecone was collected in the current season and the game
 * day is 318 or less. OnStart must run before ShakeTree, since it caches the button and start
 * position.
 */
using DG.Tweening;
using PRIBEVAN;

using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class PineconeActivityPanel : AbstractPanel {
    [SerializeField] private GameObject _pineconeObject = default;
    [SerializeField] private GameObject _treeObject = default;
    [SerializeField] private Transform backgroundTransform = default;
    /// <summary>
    /// Four waypoints are used in order. Indices 0 and 1 are the fall path in ShakeTree, and 2 and
    /// 3 are the collect path in CollectPinecone.
    /// </summary>
    [SerializeField] private List<Transform> _tweenTransforms = default;
    private UnityEngine.UI.Button _pineconeButton = default;
    private Vector3 _pineconeStartPosition = default;

    public void ShakeTree() {
        _treeObject.SetActive(false);
        // Every shake resets the pinecone to the cached start position with a 90° tilt, so it can
        // be replayed. The button stays disabled until the fall finishes.
        _pineconeObject.transform.SetParent(backgroundTransform);
        _pineconeObject.transform.localScale = Vector3.one;
        _pineconeButton.interactable = false;
        _pineconeObject.transform.position = _pineconeStartPosition;
        _pineconeObject.transform.rotation = Quaternion.Euler(0, 0, 90);

        // Join runs the 140° rotation at the same time as the second move, not after it.
        DOTween.Sequence()
            .Append(_pineconeObject.transform.DOMove(_tweenTransforms[0].position, 1f))
            .SetEase(Ease.OutBounce)
            .Append(_pineconeObject.transform.DOMove(_tweenTransforms[1].position, 1f)
                    .SetEase(Ease.OutSine))
            .Join(_pineconeObject.transform.DOLocalRotate(new Vector3(0, 0, 140), 1f))
            .OnComplete(() => {
                _pineconeButton.interactable = true;
                // Returns the pinecone to this panel's transform once it has landed.
                _pineconeObject.transform.parent = transform;
            });
    }

    public void CollectPinecone() {
        Tweener moveToPlayer = _pineconeObject.transform.DOMove(_tweenTransforms[2].transform.position, 1f);
        Tweener scaleUpPinecone = _pineconeObject.transform.DOScale(Vector3.one * 2, 1f);
        Tweener scaleDownPinecone = _pineconeObject.transform.DOScale(Vector3.zero, 1f);
        Tweener moveToInventory = _pineconeObject.transform.DOMove(_tweenTransforms[3].transform.position, 1f);

        // Two steps: move to waypoint 2 while growing to twice its size, then shrink to zero while
        // moving to waypoint 3.
        DOTween.Sequence()
            .Append(moveToPlayer)
            .Join(scaleUpPinecone)
            .Append(scaleDownPinecone)
            .Join(moveToInventory)
            .OnComplete(AddPineconeToInventory);
    }

    private void AddPineconeToInventory() {
        // The prompt runs before the inventory and season properties are updated.
        RunPineConePrompt();

        GameRules<MyChildRules>.Get<GameInventory>("PlayerInventory").AddItem("PineconeCraftingItem", 1);
        // The season is stored as its enum name string, and CheckPineconeProperty compares against
        // that string.
        string seasonName = GlobalProperties.Get("Season", Season.Summer).ToString();
        GlobalProperties.Set("LastPineconeCollectedSeason", seasonName);
        Disable();
    }

    private void RunPineConePrompt() {
        // Runs no prompt unless the child's away state is Available; otherwise one prompt is
        // picked per season.
        if (GlobalProperties.Get("ChildAwayState", AwayState.Available) != AwayState.Available)
            return;

        switch (GlobalProperties.Get("Season", Season.Summer)) {
            case Season.Autumn:
                GameManager.Instance.TryRunPrompt("FindingPineConeAutumn");
                break;

            case Season.Winter:
                GameManager.Instance.TryRunPrompt("FindingPineConeWinter");
                break;

            case Season.Spring:
                GameManager.Instance.TryRunPrompt("FindingPineConeSpring");
                break;

            case Season.Summer:
                GameManager.Instance.TryRunPrompt("FindingPineConeSummer");
                break;
        }
    }

    protected override void OnStart() {
        base.OnStart();

        _pineconeButton = _pineconeObject.GetComponent<UnityEngine.UI.Button>();
        // Cached here because ShakeTree moves the pinecone and needs its original position to
        // reset it.
        _pineconeStartPosition = _pineconeObject.transform.position;
    }

    protected override void OnGameLoaded() {
        base.OnGameLoaded();

        CheckPineconeProperty();
    }

    private void CheckPineconeProperty() {
        string currentSeasonName = GlobalProperties.Get("Season", Season.Summer).ToString();
        string lastSeasonName = GlobalProperties.Get("LastPineconeCollectedSeason", "  ");

        // Disabled when this season's pinecone has already been collected, or when the game day is
        // past 318.
        if (currentSeasonName.Equals(lastSeasonName) || GameTimeService.Instance.Day > 318) {
            Disable();
            return;
        }

        Enable();
    }
}
