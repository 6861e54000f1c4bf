/*
 * Represents one cart slot. ReturnItem clicks its return button, and ShowButton and HideButton
 * toggle the slot's action button object, which serves as its highlight.
 */
using PRIBEVAN;
using UnityEngine;
using UnityEngine.UI;

public class ShopToBuyItem : MonoBehaviour
{
    [SerializeField]
    private GameObject _actionButton;
    [SerializeField]
    private Button _shopToBuyButton;

    public void ReturnItem()
    {
        _shopToBuyButton.onClick.Invoke();
    }

    public void ShowButton()
    {
        _actionButton.SetActive(true);
    }

    public void HideButton()
    {
        _actionButton.SetActive(false);
    }
}
