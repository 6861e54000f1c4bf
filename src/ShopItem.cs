/*
 * Represents one shop entry. Its availability is read from its price tag object, its label text is
 * exposed, and AddToCart clicks the entry's add-to-cart button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShopItem : MonoBehaviour
{
    public TextMeshProUGUI textMesh { get { return _textMesh; } }
    [SerializeField]
    private GameObject _priceTag;
    [SerializeField]
    private GameObject _actionButtonPosition;
    [SerializeField]
    private Button _addToCart;
    [SerializeField]
    private TextMeshProUGUI _textMesh;

    public bool CheckAvailability()
    {
        // activeSelf ignores parent objects, so an item counts as available whenever the tag's own
        // active flag is on.
        return _priceTag.activeSelf;
    }

    public void ShowButton()
    {
    }

    public void HideButton()
    {
        // Hides the object at the action button position, which removes this entry's highlight.
        _actionButtonPosition.SetActive(false);
    }

    public void AddToCart()
    {
        _addToCart.onClick.Invoke();
    }
}
