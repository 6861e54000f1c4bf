/*
 * Shows a pile of mail whose height tracks how many items are in the "DocumentsInventory"
 * inventory. Setup runs when the game is loaded: in OnStart if the service pulse has already
 * finished, or through OnGameLoaded. Setup subscribes to inventory changes and renders once
 * straight away. OnReset fills the underpaper images from the object's children.
 */
using PRIBEVAN;
using Lantaro.MyChild;
using Lantaro.MyChild.Model;
using UnityEngine;
using UnityEngine.UI;

public class MailGraphicsController : ManagedBehaviour
{
    [SerializeField]
    private Image _topLevelItem;
    [SerializeField]
    private Image[] _underpapers;
    public const int MinUnderpapersCount = 2;
    protected override void OnReset()
    {
        // GetComponentsInChildren also returns an Image on this object itself, and on
        // _topLevelItem if it is a child.
        _underpapers = GetComponentsInChildren<Image>();
    }
    protected override void OnStart()
    {
        base.OnStart();
        if (Singleton<ServiceManager>.Instance.FinishedPulse)
        {
            OnGameLoadedInternal();
        }
    }
    private void OnGameLoadedInternal()
    {
        GameInventory gameInventory = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory");
        // With fewer than two underpapers it logs an error and never subscribes, because the tiers
        // below write indexes 0 and 1.
        if (_underpapers.IsNullOrEmpty() || _underpapers.Length < MinUnderpapersCount)
        {
            Log.Error("Mail", "Require more than 2 mail items to dynamically increase the amount of shown mail", this);
        }
        else
        {
            gameInventory.Register(OnInventoryChanged);
            OnInventoryChanged();
        }
    }
    protected override void OnGameLoaded()
    {
        base.OnGameLoaded();
        OnGameLoadedInternal();
    }
    private void OnInventoryChanged()
    {
        int count = GameRules<MyChildRules>.Get<GameInventory>("DocumentsInventory").Items.Count;
        // The top sheet shows whenever at least one item exists.
        _topLevelItem.enabled = count != 0;
        // The tiers work like this: 7 or more items show every underpaper, 5–6 show the first two,
        // 3–4 show the first one, and 0–2 show none. For example, 5 letters shows underpapers 0
        // and 1.
        if (count > 6)
        {
            Image[] underpapers = _underpapers;
            for (int i = 0; i < underpapers.Length; i++)
            {
                underpapers[i].enabled = true;
            }
        }
        else if (count > 4)
        {
            _underpapers[0].enabled = true;
            _underpapers[1].enabled = true;
            for (int j = 2; j < _underpapers.Length; j++)
            {
                _underpapers[j].enabled = false;
            }
        }
        else if (count > 2)
        {
            _underpapers[0].enabled = true;
            for (int k = 1; k < _underpapers.Length; k++)
            {
                _underpapers[k].enabled = false;
            }
        }
        else
        {
            Image[] underpapers = _underpapers;
            for (int i = 0; i < underpapers.Length; i++)
            {
                underpapers[i].enabled = false;
            }
        }
    }
}
