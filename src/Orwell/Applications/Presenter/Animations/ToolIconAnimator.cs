/*
 * Update drives both animations from unscaled time, so they keep running while Time.timeScale is
 * zero. The public methods only set the state that Update reads. When a pulse and a blaze overlap,
 * the larger scale wins.
 */
using UnityEngine;

namespace Orwell.Applications.Presenter.Animations
{
    /// <summary>
    /// Scales a tab button or icon: a pulse that lasts until stopped tells of news, a single
    /// blaze draws the eye once.
    /// </summary>
    public class ToolIconAnimator : MonoBehaviour
    {
        public float _pulseScale = 1.15f;
        public float _pulsesPerSecond = 1f;
        public float _blazeScale = 1.4f;
        public float _blazeDuration = 0.6f;

        private bool _notifying;
        private float _pulseTime;
        private float _blazeTimeLeft;

        public void PlayNotificationAnimation()
        {
            _notifying = true;
        }

        public void StopNotificationAnimation()
        {
            _notifying = false;
            _pulseTime = 0;
            // While a blaze still runs, Update finishes it and ends on scale one by itself.
            if (_blazeTimeLeft <= 0)
            {
                transform.localScale = Vector3.one;
            }
        }

        public void PlayBlazeAnimation()
        {
            _blazeTimeLeft = _blazeDuration;
        }

        private void Update()
        {
            // Idle frames leave localScale untouched.
            if (!_notifying && _blazeTimeLeft <= 0)
            {
                return;
            }

            float scale = 1f;
            if (_notifying)
            {
                _pulseTime += Time.unscaledDeltaTime;
                // With one pulse per second, at 0.25 s the input is 0.5, giving 1.075. It peaks at
                // 1.15 at 0.5 s and is back at one at 1 s.
                scale = Mathf.Lerp(1f, _pulseScale, Mathf.PingPong(_pulseTime * _pulsesPerSecond * 2f, 1f));
            }
            if (_blazeTimeLeft > 0)
            {
                // Up and down again over the blaze duration.
                _blazeTimeLeft -= Time.unscaledDeltaTime;
                // With a duration of 0.6 s, 0.3 s left gives PingPong(1) = 1, the peak of 1.4. The
                // last frame clamps to 0 and lands on exactly one.
                float blaze = Mathf.Lerp(1f, _blazeScale, Mathf.PingPong(2f * Mathf.Clamp01(_blazeTimeLeft / _blazeDuration), 1f));
                scale = Mathf.Max(scale, blaze);
            }
            transform.localScale = new Vector3(scale, scale, scale);
        }
    }
}
