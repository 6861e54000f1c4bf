/*
 * Shows a pickup item in the scene and collects it. UpdatePickUp stores the PickUpItem and puts
 * its sprite on the first Image found on this object or its children. FinalizePickup hands the
 * item to the configured inventory through PickedUp, then destroys the parent object. _pickUpSound
 * starts empty and is not assigned in this class, so PlayCraftSound plays nothing as shown.
 */
using PRIBEVAN;
using Lantaro.MyChild.Model;
using Audio;
using Lantaro.MyChild;
using UnityEngine;
using UnityEngine.UI;

public class ActivityPickUp : ManagedBehaviour
{
    private PickUpItem _pickUpItem;

    [Inventory(AllowNull = false)]
    [SerializeField]
    private string _inventoryName;

    private string _pickUpSound = "";

    public void PlayCraftSound()
    {
        if (!string.IsNullOrEmpty(_pickUpSound))
        {
            AudioManager.Controller.PlayAudioEvent(_pickUpSound);
        }
    }

    public void UpdatePickUp(GameItem gameItem)
    {
        _pickUpItem = gameItem as PickUpItem;
        if (_pickUpItem == null)
        {
            Log.Error("ActivityPickUp", "PickUp item " + gameItem + " is not set up");
            return;
        }
        // GetComponentInChildren checks this GameObject first, then its active children.
        Image componentInChildren = GetComponentInChildren<Image>();
        if (componentInChildren != null)
        {
            componentInChildren.sprite = Resources.Load<Sprite>(_pickUpItem.GetResource());
        }
    }

    public void FinalizePickup()
    {
        _pickUpItem.PickedUp(_inventoryName);
        RemovePickUp();
    }

    public void RemovePickUp()
    {
        // Destroying the parent removes this object together with its siblings.
        Destroy(base.transform.parent.gameObject);
    }
}
