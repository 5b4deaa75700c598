/*
 * Shows one teaser screen chosen by index, fading in its elements and a main-menu button with
 * coroutines, and leaves for the main menu when a menu button is clicked. Start binds the button
 * clicks and hides the shared background. ShowTeaser records the shown teaser so
 * HideAndEnterMainMenu can hide it again. The shop button opens a fixed web page in the browser.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class TeaserScreenTool : MonoBehaviour {
    [Header("First index is day 2")]
    public FadeInOutAnimator[] _teaserFades;
    public FadeInOutAnimator _mainMenuButtonLeftFade;
    public FadeInOutAnimator _mainMenuButtonCenteredFade;
    public FadeInOutAnimator _openShopButtonFade;
    public FadeInOutAnimatedElement _teaserBackground;
    public float _fadeInDuration;
    public Button _mainMenuButtonLeft;
    public Button _mainMenuButtonCentered;
    public Button _openShopButton;

    private FadeInOutAnimator _currentTeaser;
    public static readonly string ORWELL_STEAM_URL = "http://store.steampowered.com/app/491950/";

    private void Start() {
        SetUpMainMenuButton();
        SetUpOpenShopbutton();
        _teaserBackground.gameObject.SetActive(false);
    }

    private void SetUpMainMenuButton() {
        // RemoveAllListeners clears only listeners added from script, so running setup again does
        // not stack duplicate handlers. Listeners set in the Inspector remain.
        _mainMenuButtonLeft.onClick.RemoveAllListeners();
        _mainMenuButtonLeft.onClick.AddListener(HideAndEnterMainMenu);

        _mainMenuButtonCentered.onClick.RemoveAllListeners();
        _mainMenuButtonCentered.onClick.AddListener(HideAndEnterMainMenu);
    }

    private void HideAndEnterMainMenu() {
        // The background is left active here, and only the buttons and the current teaser are
        // hidden before the main menu takes over.
        _openShopButton.gameObject.SetActive(false);
        _mainMenuButtonLeft.gameObject.SetActive(false);
        _mainMenuButtonCentered.gameObject.SetActive(false);
        if (_currentTeaser != null) {
            _currentTeaser.gameObject.SetActive(false);
        }
        Demiurge.GetInstance().EnterMainMenu();
    }

    private void SetUpOpenShopbutton() {
        _openShopButton.onClick.RemoveAllListeners();
        _openShopButton.onClick.AddListener(OpenShopInBrowser);
    }

    private void OpenShopInBrowser() {
        Application.OpenURL(ORWELL_STEAM_URL);
    }


    public void ShowTeaser(int flowIndex) {
        // Indexes past the array end are ignored and nothing is shown. A negative index would
        // throw on the array access.
        if (flowIndex >= _teaserFades.Length) {
            return;
        }

        _currentTeaser = _teaserFades[flowIndex];
        bool showShopButton = false;
        ShowTeaserRoutine(_currentTeaser, showShopButton);
    }

    private void ShowTeaserRoutine(FadeInOutAnimator teaserFades, bool showShopButton) {
        _teaserBackground.gameObject.SetActive(true);
        teaserFades.gameObject.SetActive(true);
        // Elements 0 and 1 fade in one after another. The rest fade in together once
        // 1.5 s plus the fade duration have passed, and the buttons use that same delay so that
        // they appear with them.
        StartCoroutine(teaserFades.FadeAllOneByOne(true, _fadeInDuration, 0f, specificStartIndex: 0, specificEndIndex: 2));

        StartCoroutine(teaserFades.FadeAllAtOnce(true, _fadeInDuration, 1.5f + _fadeInDuration, specificStartIndex: 2));

        // In the shop layout the left menu button and the shop button appear, and otherwise only
        // the centered menu button does. With _fadeInDuration at 0.5, each of them starts fading
        // in after 2 s.
        if (showShopButton) {
            _mainMenuButtonLeft.gameObject.SetActive(true);
            _openShopButton.gameObject.SetActive(true);
            StartCoroutine(_mainMenuButtonLeftFade.FadeAllAtOnce(true, _fadeInDuration, 1.5f + _fadeInDuration));
            StartCoroutine(_openShopButtonFade.FadeAllAtOnce(true, _fadeInDuration, 1.5f + _fadeInDuration));
        } else {
            _mainMenuButtonCentered.gameObject.SetActive(true);
            StartCoroutine(_mainMenuButtonCenteredFade.FadeAllAtOnce(true, _fadeInDuration, 1.5f + _fadeInDuration));
        }

    }
}
