/*
 * Drives the influencer upload panel, which stacks a background, an insert-data widget, a
 * data-info widget and an uploading widget, each faded by its own FadeInOutAnimator. The usual
 * path is FadeInBackgroundResetGraph, then TransitionInsertDataWidgetToDataInfoWidget and back,
 * then the ShowUploadingWidget coroutine, which fades the background out. The _backgroundVisible
 * flag and the uploading widget's active state decide which calls take effect. Coroutine handles
 * are kept so StopCoroutines can cancel pending fades and text typing. Start must run before the
 * other calls, because it caches every animator.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using UnityEngine.UI.Extensions;
using UnityEngine.UI.Extensions.Tweens;
using System.Collections;

namespace Orwell.Applications.Presenter
{
    public class InfluencerPresenter : MonoBehaviour
    {
        public Button _uploadButton;
        public GameObject _backgroundWidget;
        public FadeImageSetAnimation _mainNodeAnimation;
        public GameObject _insertDataWidget;
        /// <summary>
        /// This is not set in the Inspector; Start fetches it from the main node object.
        /// </summary>
        [HideInInspector]
        public InfluencerReadyAnimation ReadyAnimation;
        public InfluencerReadyAnimation DataInfoReadyAnimation;
        public GameObject _dataInfoWidget;
        public TextMeshProUGUI _updateInfoLabel;
        public Button _closeXButton;
        public Image _dropAreaIcon;
        public GameObject _uploadingWidget;
        public Image _uploadingCircleInner;
        public Image _uploadingCircleOuter;
        public Image _uploadingCompleted;
        public TextMeshProUGUI _uploadingDataLabel;

        /// <summary>
        /// Captured in Start so the icon can go back from white to its designed color.
        /// </summary>
        private Color _dropAreaIconDefaultColor;

        private FadeInOutAnimator _insertDataWidgetFadeAnimator, _dataInfoWidgetFadeAnimator, _uploadingWidgetFadeAnimator, _backgroundWidgetFadeAnimator;

        private LoadingScreenAnimation _uploadingDataCircleAnimation;

        /// <summary>
        /// Handles of the latest fades and text routine. StopCoroutines cancels only these, so
        /// fades started without storing a handle keep running.
        /// </summary>
        private Coroutine _insertDataWidgetRoutine, _dataInfoWidgetRoutine, _textDisplayRoutine;

        /// <summary>
        /// True from FadeInBackgroundResetGraph until HideBackgroundWidget runs or
        /// ShowUploadingWidget's background fade ends.
        /// </summary>
        private bool _backgroundVisible;

        private void Start()
        {
            this._dropAreaIconDefaultColor = this._dropAreaIcon.color;
            this._insertDataWidgetFadeAnimator = this._insertDataWidget.GetComponent<FadeInOutAnimator>();
            this._dataInfoWidgetFadeAnimator = this._dataInfoWidget.GetComponent<FadeInOutAnimator>();
            this._backgroundWidgetFadeAnimator = this._backgroundWidget.GetComponent<FadeInOutAnimator>();
            this._uploadingWidgetFadeAnimator = this._uploadingWidget.GetComponent<FadeInOutAnimator>();
            this._uploadingDataCircleAnimation = this._uploadingCircleInner.GetComponent<LoadingScreenAnimation>();
            this.ReadyAnimation = this._mainNodeAnimation.GetComponent<InfluencerReadyAnimation>();
            // Both widgets start fully transparent, so the panel stays invisible until
            // FadeInBackgroundResetGraph fades it in.
            this._backgroundWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(0.0f);
            this._insertDataWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(0.0f);
        }

        public void SetOnUploadingButtonClick(UnityAction callback)
        {
            // AddListener appends, so calling this twice runs the callback twice per click.
            this._uploadButton.onClick.AddListener(callback);
        }
        
        public void SetOnCloseXButtonClick(UnityAction callback)
        {
            this._closeXButton.onClick.AddListener(callback);
        }

        public void ColorDropAreaIconWhite(bool state)
        {
            if (state)
            {
                this._dropAreaIcon.color = Color.white;
            }
            else
            {
                _dropAreaIcon.color = this._dropAreaIconDefaultColor;
            }
        }

        public void HighlightInfluencerNode()
        {
            if (!ApplicationManager.Influencer.IsUploadingData)
            {
                this.ReadyAnimation.LaunchSizeAnimation(true, true);
            }
        }

        public void ResetDropAreaIconColor()
        {
            this._dropAreaIcon.color = this._dropAreaIconDefaultColor;
        }

        private void StopCoroutines()
        {
            if (this._dataInfoWidgetRoutine != null)
            {
                StopCoroutine(_dataInfoWidgetRoutine);
                // This also stops any coroutines started on the animator itself, besides the fade
                // routine that this component started.
                this._dataInfoWidgetFadeAnimator.StopAllCoroutines();
            }

            if (this._insertDataWidgetRoutine != null)
            {
                StopCoroutine(_insertDataWidgetRoutine);
                this._insertDataWidgetFadeAnimator.StopAllCoroutines();
            }

            if (this._textDisplayRoutine != null)
            {
                StopCoroutine(_textDisplayRoutine);
            }
        }

        public void HideBackgroundWidget()
        {
            if (this._backgroundVisible && !this._uploadingWidget.activeSelf)
            {
                this._dataInfoWidget.SetActive(false);
                this._uploadingWidget.SetActive(false);
                // The background and insert widgets are left active at alpha zero, so the next
                // FadeInBackgroundResetGraph can fade them straight in.
                this._backgroundWidget.SetActive(true);
                this._backgroundWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(0.0f);
                this._insertDataWidget.SetActive(true);
                this._insertDataWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(0.0f);
                this._backgroundVisible = false;
            }
        }

        public void OpenInsertDataWidget()
        {
            if (this._backgroundVisible && !this._uploadingWidget.activeSelf)
            {
                // The insert widget appears at once at full alpha, while the data-info widget is
                // hidden by alpha only and stays active.
                this._dataInfoWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(0.0f);
                this._insertDataWidget.SetActive(true);
                this._insertDataWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(1.0f);
            }
        }

        public void FadeInBackgroundResetGraph()
        {
            if (!this._backgroundVisible)
            {
                InfluencerGraphPresenter.Instance.ResetAnimated();
                this._backgroundWidget.SetActive(true);
                this._insertDataWidget.SetActive(true);
                // These two fades are not stored, so the StopCoroutines call below cancels only
                // earlier transition and typing routines, not these.
                StartCoroutine(this._backgroundWidgetFadeAnimator.FadeAllAtOnce(true, 1.0f, 0.0f));
                StartCoroutine(this._insertDataWidgetFadeAnimator.FadeAllAtOnce(true, 1.0f, 0.0f));
                this._backgroundVisible = true;
            }
            StopCoroutines();
        }

        public void TransitionInsertDataWidgetToDataInfoWidget(string infoText)
        {
            // The insert widget deactivates only after its fade-out ends, while the buttons are
            // enabled at once, before the fades finish.
            this._insertDataWidgetRoutine = StartCoroutine(this._insertDataWidgetFadeAnimator.FadeAllAtOnce(false, 1.0f, 0.25f, () => { this._insertDataWidget.SetActive(false); }));
            this._dataInfoWidget.SetActive(true);
            this.DataInfoReadyAnimation.LaunchSizeAnimation(true, true);
            // At 0.05 seconds per character, a 40-character text takes about 2 seconds to type
            // out.
            this._textDisplayRoutine = StartCoroutine(TextDisplayAnimation(infoText, 0.05f));
            this._dataInfoWidgetRoutine = StartCoroutine(this._dataInfoWidgetFadeAnimator.FadeAllAtOnce(true, 1.0f, 0.25f));
            this._uploadButton.interactable = true;
            this._closeXButton.interactable = true;
        }

        private IEnumerator TextDisplayAnimation(string text, float timeBetweenChars)
        {
            this._updateInfoLabel.SetText(string.Empty);
            string displayedText = string.Empty;
            // Each step adds one character and shows the longer prefix; empty text leaves the
            // label cleared, with no wait.
            for (int i = 0; i < text.Length; i++)
            {
                displayedText += text[i];
                this._updateInfoLabel.SetText(displayedText);
                yield return new WaitForSeconds(timeBetweenChars);
            }
        }

        public void TransitionDataInfoWidgetToInsertDataWidget()
        {
            this._closeXButton.interactable = false;
            // Stopping first ends the previous transition's fades and typing before the reverse
            // fades start.
            StopCoroutines();
            this._insertDataWidget.SetActive(true);
            this._insertDataWidgetRoutine = StartCoroutine(this._insertDataWidgetFadeAnimator.FadeAllAtOnce(true, 1.0f, 0.0f));
            // Alpha is set back to 1 before deactivating, so ShowDataInfoWidget, which only
            // toggles activity, shows the widget fully opaque.
            this._dataInfoWidgetRoutine = StartCoroutine(this._dataInfoWidgetFadeAnimator.FadeAllAtOnce(false, 1.0f, 0.0f, () => { this._dataInfoWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(1.0f); this._dataInfoWidget.SetActive(false); }));
            this._uploadButton.interactable = false;
        }

        public void ShowInsertDataWidget()
        {
            this._uploadButton.interactable = false;
            this._insertDataWidget.SetActive(true);
            this._dataInfoWidget.SetActive(false);
            this._uploadingWidget.SetActive(false);
        }

        public void ShowDataInfoWidget(string infoText, Sprite portrait)
        {
            this._uploadButton.interactable = true;
            this._insertDataWidget.SetActive(false);
            this._dataInfoWidget.SetActive(true);
            this._uploadingWidget.SetActive(false);
            _updateInfoLabel.SetText(infoText);
        }

        /// <summary>
        /// This must be run as a coroutine. It takes 3.5 seconds plus the circle's completion
        /// animation before the final fades start.
        /// </summary>
        public IEnumerator ShowUploadingWidget()
        {
            Debug.LogError("ShowUploadingWidget");
            this._uploadButton.interactable = false;
            this._insertDataWidget.SetActive(false);
            this._dataInfoWidget.SetActive(false);
            this._uploadingWidget.SetActive(true);
            this._mainNodeAnimation.TransitionToNextImage(true);
            this._uploadingDataLabel.SetText("Data uploading");
            yield return new WaitForSeconds(2.0f);
            this._uploadingDataLabel.SetText("Data uploaded");
            yield return StartCoroutine(this._uploadingDataCircleAnimation.StopAndDoCompletionAnimation());
            yield return new WaitForSeconds(1.5f);
            // The background fade clears _backgroundVisible when it ends, so
            // FadeInBackgroundResetGraph will run again. The uploading widget gets alpha 1 back
            // before it deactivates, ready for its next showing.
            StartCoroutine(this._backgroundWidgetFadeAnimator.FadeAllAtOnce(false, 1.0f, 0.0f, () => { this._backgroundVisible = false; }));
            StartCoroutine(this._uploadingWidgetFadeAnimator.FadeAllAtOnce(false, 1.0f, 0.0f, () => { this._uploadingWidgetFadeAnimator.SetCustomAlphaOfAllElementsImmediately(1.0f); this._uploadingWidget.SetActive(false); }));
        }

        /// <summary>
        /// Advances the node image twice, 3 seconds apart, then waits one fade time before pulsing
        /// the node.
        /// </summary>
        public IEnumerator ShowMainNodeCompletionState()
        {
            this._mainNodeAnimation.TransitionToNextImage(false);
            yield return new WaitForSeconds(3.0f);
            this._mainNodeAnimation.TransitionToNextImage(false);
            yield return new WaitForSeconds(this._mainNodeAnimation.FadeingAnimationTime);
            this.ReadyAnimation.LaunchSizeAnimation(true, true);
        }

        public void DisplayMessage(string msg, float time)
        {
            // This shares its handle with the typing animation, so StopCoroutines also cancels a
            // pending message restore.
            this._textDisplayRoutine = StartCoroutine(DisplayMessageRoutine(msg, time));
        }

        private IEnumerator DisplayMessageRoutine(string msg, float time)
        {
            // The label's text at call time is restored after the delay. If two messages overlap,
            // each restores the text it replaced, in the order they finish.
            string previousMsg = this._uploadingDataLabel.text;
            this._uploadingDataLabel.SetText(msg);
            yield return new WaitForSeconds(time);
            this._uploadingDataLabel.text = previousMsg;
            this._textDisplayRoutine = null;
        }

        /// <summary>
        /// Shows both circles for 1 second, then swaps them for the completed image and spins the
        /// inner circle.
        /// </summary>
        IEnumerator ShowUploadingCircleAnimation()
        {
            _uploadingCircleInner.enabled = true;
            _uploadingCircleOuter.enabled = true;
            _uploadingCompleted.enabled = false;

            yield return new WaitForSeconds(1.0f);

            _uploadingCircleInner.enabled = false;
            _uploadingCircleOuter.enabled = false;
            _uploadingCompleted.enabled = true;

            yield return AnimateLoadingCircle();
        }

        IEnumerator AnimateLoadingCircle()
        {
            float duration = 3f;

            TweenRunner<FloatTween> _tweenRunner = new TweenRunner<FloatTween>();
            _tweenRunner.Init(this);
            // The tween runs from 0 to -1 over 3 seconds, unaffected by Time.timeScale, and feeds
            // each value to AnimateIcon.
            var info = new FloatTween { duration = duration, startFloat = 0, targetFloat = -1 };
            info.AddOnChangedCallback(AnimateIcon);
            info.ignoreTimeScale = true;
            _tweenRunner.StartTween(info);

            yield return new WaitForSeconds(duration);
        }

        void AnimateIcon(float value)
        {
            // Rotate adds to the current angle, so each tween step turns further. At value -0.5 a
            // step turns -7.5 degrees about z, and the total spin depends on how many steps run.
            _uploadingCircleInner.transform.Rotate(new Vector3(0, 0, value * 15));
        }
    }
}
