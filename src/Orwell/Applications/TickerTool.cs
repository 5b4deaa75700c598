/*
 * Shows news ticker reports in a strip shared with a weather display: a report slides the weather
 * out, fills in text, colours and an icon, fades them in, flashes the ticker and later hides it,
 * after which the weather slides back. The public entry skips all of this in fast-forward mode or
 * while a save game is being applied, waits for the TimeTool clock animation to finish, and stores
 * the ticker's visible state through SaveGameManager. The _animating flag serialises the slide-out
 * and slide-in coroutines so their tweens never overlap, and _tickerShowId lets a newer report
 * cancel an older report's automatic hide.
 */
using System.Collections;
using Orwell.Saving;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions.Tweens;

namespace Orwell.Applications
{
    public class TickerTool : MonoBehaviour
    {   
        [SerializeField] public TextMeshProUGUI _text;
        [SerializeField] public Image _image;
        [SerializeField] public DocumentImageButtonLink _docButton;
        [SerializeField] public Button _tickerButton;
        [SerializeField] public GameObject _weather;
        [SerializeField] public Color _fontColorNormal;
        [SerializeField] public Color _fontColorIsHot;
        [SerializeField] public Color _backgroundColorNormal;
        [SerializeField] public Color _backgroundColorIsHot;
        [SerializeField] public GameObject _tickerIconNormal;
        [SerializeField] public GameObject _tickerIconHot;
        [SerializeField] public ChunkFlashAnimation _animation;

        public float _tickerDisplayDuration = 5f;
        public float _tickerDelay = 0.6f;

        private TweenRunner<FloatTween> _tweenRunner;
        private float _weatherPos;
        public bool _animating = false;
        private bool _tickerActive;
        private int _tickerShowId;
        public float _moveDistanceWaether = 600;

        private void Awake()
        {
           // Clicking the ticker hides it at once, without waiting for the display duration.
           _tickerButton.onClick.AddListener(HideTicker);

            _tweenRunner = new TweenRunner<FloatTween>();
            _tweenRunner.Init(this); 

            // The weather's resting x is the origin that MoveWeather offsets from.
            _weatherPos = _weather.transform.localPosition.x;

            // Zero-duration crossfades make the icons transparent immediately, so the later
            // fade-ins start from invisible.
            _tickerIconHot.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
            _tickerIconNormal.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
            
            ShowTickerComponents(false);
            _tickerIconHot.SetActive(false);
            _tickerIconNormal.SetActive(false);
        }
        
        private void ShowTickerComponents(bool b)
        {
            _text.enabled = b;
            _docButton.enabled = b;
            _tickerButton.interactable = b;
        }

        public void DisplayNewTickerReport(string text, string documentId, bool isHot)
        {
            var fastForwardMode = FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode;
            var updatingGameFromSaveGame =  SaveGameManager.Instance.UpdatingGameFromSaveGame;
            if(!fastForwardMode && !updatingGameFromSaveGame)
            {
                StartCoroutine(DisplayNewTickerReportDelayed(text, documentId, isHot));
            }
        }

        private IEnumerator DisplayNewTickerReportDelayed(string text, string documentId, bool isHot)
        {
            
            if (!SaveGameManager.Instance.UpdatingGameFromSaveGame && !FlowFSMController.GetInstance().GetCurrentFlowOptions()._fastForwardMode)
            {
                // The delay is skipped when the game state is being restored or fast-forwarded.
                yield return new WaitForSeconds(0.5f);
            }

            var timeTool = TimeTool.Instance;
            // Reports wait while the clock is animating, so the ticker appears only after a time
            // step has ended.
            while (timeTool.IsAnimating)
            {
                yield return null;
            }
            DisplayNewTickerReportInstant(text, documentId, isHot);
        }
        
        private void DisplayNewTickerReportInstant(string text, string documentId, bool isHot)
        {
            _tickerActive = true;

            var saveGameManager = Orwell.Saving.SaveGameManager.Instance;
            if (!saveGameManager.UpdatingGameFromSaveGame)
            {
                // During save restoration the saved ticker state is left untouched.
                saveGameManager.SaveTickerState(true);
            }
            
            StartCoroutine(HideWeatherAndShowTicker(text, documentId, isHot));
        }

        IEnumerator HideWeatherAndShowTicker(string text, string documentId, bool isHot)
        {
            // Each showing takes a new id; a report shown during this one's display makes the
            // check at the end fail, so only the latest report hides itself automatically.
            var showId = ++_tickerShowId;
            yield return new WaitForSeconds(_tickerDelay);

            while (_animating)
            {
                yield return null;
            }
            
            _text.text = text;
            _docButton._documentLinkId = documentId;
            // The text is made transparent before the weather moves out, then faded in once the
            // slide ends.
            _text.CrossFadeAlpha(0, 0.0f, true);
            _text.color = isHot ? _fontColorIsHot : _fontColorNormal;
            _image.color = isHot ? _backgroundColorIsHot : _backgroundColorNormal;
            _image.raycastTarget = true;
            
            _animating = true;
            // The tween goes from 0 to -1 over _tickerDelay seconds, so with the defaults the
            // weather moves 600 units left in 0.6 seconds, ignoring time scale.
            var info = new FloatTween {duration = _tickerDelay, startFloat = 0, targetFloat = -1f};
            info.AddOnChangedCallback(MoveWeather);
            info.ignoreTimeScale = true;
            _tweenRunner.StartTween(info);

            yield return new WaitForSeconds(_tickerDelay);

            _tickerIconNormal.SetActive(!isHot);
            _tickerIconHot.SetActive(isHot);
            
            _text.CrossFadeAlpha(1, _tickerDelay, true);
            
            _tickerIconHot.GetComponent<Image>().CrossFadeAlpha(1, _tickerDelay, true);
            _tickerIconNormal.GetComponent<Image>().CrossFadeAlpha(1, _tickerDelay, true);

            AudioPlayer.PlaySoundForEvent(AudioEvent.SystemNewTicker,  false, 1);

            if (_animation != null)
            {
                _animation.PerformAnimation = true;
            }
            
            ShowTickerComponents(true);

            yield return new WaitForSeconds(_tickerDelay);
            // With the defaults the lock is held for about 1.2 seconds after the start delay, and
            // the auto-hide comes 5 seconds later, roughly 6.8 seconds after the coroutine begins.
            _animating = false;

            yield return new WaitForSeconds(_tickerDisplayDuration);
            if (showId == _tickerShowId)
            {
                HideTicker();
            }
        }

        void MoveWeather(float value)
        {
            // A value of -1 puts the weather _moveDistanceWaether units left of its resting x and
            // 0 puts it back at rest; y is kept and z becomes 0.
            _weather.transform.localPosition = new Vector3(_weatherPos + value* _moveDistanceWaether, _weather.transform.localPosition.y);
        }

        public void HideTicker()
        {
            if (_animation != null)
            {
                // The flash is stopped even when no ticker is active.
                _animation.PerformAnimation = false;
            }
            

            // The active flag makes repeated hides, such as a click followed by the timeout, run
            // the rest only once.
            if (!_tickerActive)
            {
                return;
            }
            _tickerActive = false;
            
            _tickerIconHot.GetComponent<Image>().CrossFadeAlpha(0, 0.0f, true);
            _tickerIconNormal.GetComponent<Image>().CrossFadeAlpha(0, 0.0f, true);
            
            ShowTickerComponents(false);
            _tickerIconHot.SetActive(false);
            _tickerIconNormal.SetActive(false);
            
            SaveGameManager saveGameManager = SaveGameManager.Instance;
            if (saveGameManager != null && !saveGameManager.UpdatingGameFromSaveGame)
            {
                saveGameManager.SaveTickerState(false);
            }
            
            StartCoroutine(ShowWeather());
        }

        IEnumerator ShowWeather()
        {
            // The one-second pause lets the hidden ticker settle before the weather returns; the
            // lock then keeps this slide from clashing with a show in progress.
            yield return new WaitForSeconds(1.0f);
            
            while (_animating)
            {
                yield return null;
            }
            _animating = true;

            _image.color = _backgroundColorNormal;
            _image.raycastTarget = false;
            // The reverse tween from -1 to 0 over one second brings the weather back to its
            // resting x.
            var info = new FloatTween {duration = 1, startFloat = -1f, targetFloat = 0};
            info.AddOnChangedCallback(MoveWeather);
            info.ignoreTimeScale = true;
            _tweenRunner.StartTween(info);

            yield return new WaitForSeconds(1.0f);
            _animating = false;
        }
    }
}
