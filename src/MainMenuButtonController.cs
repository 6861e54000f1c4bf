/*
 * Wraps one menu button with a glow object, letting navigation controllers toggle the highlight
 * and click it without pointer input.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuButtonController : MonoBehaviour
{
    [SerializeField] private GameObject _glowEffect;
    [SerializeField] private Button _menuButton;

    public void SetEffect(bool active)
    {
        _glowEffect.SetActive(active);
    }

    public void ClickButton()
    {
        _menuButton.onClick.Invoke();
    }
}
