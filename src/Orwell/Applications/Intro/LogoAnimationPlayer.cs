using UnityEngine;

namespace Orwell.Applications.Intro
{
    /// <summary>
    /// Fades the main menu logo in or out with the FadeInOutAnimator beside it. The aptitude test
    /// hides it while its screens are open.
    /// </summary>
    [RequireComponent(typeof(FadeInOutAnimator))]
    public class LogoAnimationPlayer : MonoBehaviour
    {
        public static LogoAnimationPlayer Instance { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        public void ShowLogo(bool show)
        {
            StartCoroutine(GetComponent<FadeInOutAnimator>().FadeAllAtOnce(show, MainMenuScreenHandler.DEFAULT_TRANSITION_TIME));
        }
    }
}
