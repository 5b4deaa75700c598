using Orwell.Documents;
using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Applications.Presenter
{
    /// <summary>
    /// Shows one mail at a time: the mail document is moved under _mailParent and made the
    /// scrolled content.
    /// </summary>
    public class MailPresenter : SimpleWindowPresenter
    {
        public RectTransform _mailParent;

        private Mail _currentMail;

        public void ShowMail(Mail mail)
        {
            if (_currentMail != null && _currentMail != mail)
            {
                _currentMail.gameObject.SetActive(false);
            }
            _currentMail = mail;

            mail.transform.SetParent(_mailParent, false);
            mail.transform.localPosition = Vector3.zero;
            mail.transform.localScale = Vector3.one;
            mail.gameObject.SetActive(true);

            ScrollRect scrollRect = _mailParent.GetComponentInParent<ScrollRect>();
            if (scrollRect != null)
            {
                scrollRect.content = mail.transform as RectTransform;
            }
        }
    }
}
