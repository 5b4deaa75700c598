/*
 * Keeps the time label of one chat bubble current. It starts at "just now", moves through minute
 * labels on a timer, and stops for good once a calendar date is written. SetTimeStamp picks the
 * starting mode. The timer is a chain of coroutines, where each step waits and then schedules the
 * next one. _hasCurrentDateSet is a one-way latch: after SetTimeStampsToCurrentDate or
 * SetToDayIndex writes a date, all later calls and pending timer steps leave the label alone. The
 * static SetAllTimeStampsToCurrentDate applies that latch to every bubble in chats of the current
 * day.
 */
using UnityEngine;
using System.Collections;
using Orwell.Documents;


namespace Orwell.Applications
{
    public class ChatBubbleTimeStamp : MonoBehaviour
    {
        public TMPro.TextMeshProUGUI _text;
        /// <summary>
        /// Index into both label and delay arrays; it is advanced only by the timer coroutine.
        /// </summary>
        int _currentTimeStep;

        private static readonly string _initialText = "    just now";
        private static readonly string[] _timeStampText = {"1 min ago", "2 min ago", "3 min ago", "4 min ago", "5 min ago", "earlier"};
        /// <summary>
        /// Parallel to _timeStampText, both of length 6. Waits are per step, not cumulative: labels
        /// appear at 20, 80, 140, 200, 260 and 320 seconds after "just now".
        /// </summary>
        private static readonly int[] _timeStampSecondsDelay = { 20, 60, 60, 60, 60, 60 };

        private bool _hasCurrentDateSet;
        /// <summary>
        /// -1 means no day is assigned; any other value makes SetTimeStamp show that day's date
        /// instead of a relative age.
        /// </summary>
        public int DayIndex = -1;
        

        public void SetTimeStamp(bool useGenericTimeStamp)
        {
            //we don't want to overwrite the date we get from the day switch
            if (_hasCurrentDateSet)
            {
                return;
            }

            if (useGenericTimeStamp)
            {
                // Generic mode jumps straight to the last label ("earlier") and starts no timer.
                _text.text = _timeStampText[_timeStampText.Length - 1];
            }
            else if (DayIndex != -1)
            {
                SetToDayIndex(DayIndex);
            } else
            {
                _text.text = _initialText;
                // The coroutine runs on the Listener rather than on this component, so its
                // lifetime follows that object, not this bubble's.
                ApplicationManager.Listener.StartCoroutine(SleepAndSetTimeStamp());
            }
        }

        private IEnumerator SleepAndSetTimeStamp()
        {
            //we don't want to overwrite the date we get from the day switch
            if (_hasCurrentDateSet)
            {
                yield break;
            }

            // Example: at step 0 this waits 20 s, then shows "1 min ago" and advances to step 1.
            yield return new WaitForSeconds(_timeStampSecondsDelay[_currentTimeStep]);

            // Checked again because a date may have been written during the wait.
            if (_hasCurrentDateSet)
            {
                yield break;
            }

            _text.text = _timeStampText[_currentTimeStep];
            _currentTimeStep++;
            // After the sixth label the index equals the array length and the chain ends.
            if (_currentTimeStep < _timeStampSecondsDelay.Length)
            {
                ApplicationManager.Listener.StartCoroutine(SleepAndSetTimeStamp());
            }
        }

        public void SetTimeStampsToCurrentDate()
        {
            //we don't want to overwrite the date we get from the day switch
            if (_hasCurrentDateSet == false)
            {
                _text.text = ApplicationManager.DateTool.GetDateMMMdd();
                _hasCurrentDateSet = true;
            }
        }

        public static void SetAllTimeStampsToCurrentDate()
        {
            // Chats are matched by their own _dayIndex against the date tool's current index;
            // bubbles in chats of other days are untouched.
            int _currentDateIndex = ApplicationManager.DateTool.DateIndex;

            Chat[] chats = Cosmos.GetInstance().GetChats();
            for (int i = 0; i < chats.Length; i++)
            {
                if (chats[i]._dayIndex == _currentDateIndex)
                {
                    // Passing true also collects bubbles on inactive children.
                    ChatBubbleTimeStamp[] chatBubbleTimeStamp = chats[i].GetComponentsInChildren<ChatBubbleTimeStamp>(true);
                    for (int j = 0; j < chatBubbleTimeStamp.Length; j++)
                    {
                        chatBubbleTimeStamp[j].SetTimeStampsToCurrentDate();
                    }
                }
            }
        }

        void SetToDayIndex(int dayIndex)
        {
            //we don't want to overwrite the date we get from the day switch
            if (_hasCurrentDateSet == false)
            {
                // The date tool receives one less than the stored day index.
                _text.text = ApplicationManager.DateTool.GetDateMMMdd(dayIndex - 1);
                _hasCurrentDateSet = true;
            }
        }
    }
}
