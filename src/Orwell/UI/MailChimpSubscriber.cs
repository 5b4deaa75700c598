using System;
using System.Collections;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

namespace Orwell.UI
{
    /// <summary>
    /// Newsletter sign-up during profile creation. The connection check and the sign-up both go to
    /// _newsletterAddress; while it is empty the check fails, so the e-mail step shows that there is
    /// no connection and nothing is sent.
    /// </summary>
    public class MailChimpSubscriber : MonoBehaviour
    {
        private static readonly HttpClient HTTP_CLIENT = new HttpClient();
        private static readonly Regex EMAIL_PATTERN = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public static MailChimpSubscriber Instance { get; private set; }

        public string _newsletterAddress = string.Empty;

        public bool LastInternetConnectionTestResult { get; private set; }

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// The connection counts as existing when the address answers at all.
        /// </summary>
        public IEnumerator CheckInternetConnectionExists()
        {
            LastInternetConnectionTestResult = false;
            if (string.IsNullOrEmpty(_newsletterAddress))
            {
                yield break;
            }

            Task<HttpResponseMessage> request = HTTP_CLIENT.GetAsync(_newsletterAddress);
            while (!request.IsCompleted)
            {
                yield return null;
            }

            LastInternetConnectionTestResult = request.Status == TaskStatus.RanToCompletion;
        }

        /// <summary>
        /// Splits a name at white space into the first word (first name) and the rest (last name).
        /// Without createJson it returns the name with its words joined by single spaces, e.g.
        /// " Anna  Maria Smith " gives "Anna Maria Smith"; with createJson it returns the newsletter
        /// fields {"FNAME":"Anna","LNAME":"Maria Smith"}. A name without words gives null.
        /// </summary>
        public static string SplitNameAndCreateJson(string name, bool createJson)
        {
            string[] words = name.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return null;
            }

            if (!createJson)
            {
                return string.Join(" ", words);
            }

            return "{\"FNAME\":" + ToJsonString(words[0]) + ",\"LNAME\":" + ToJsonString(string.Join(" ", words, 1, words.Length - 1)) + "}";
        }

        public static bool IsValidEmail(string email)
        {
            return EMAIL_PATTERN.IsMatch(email);
        }

        /// <summary>
        /// Sends the sign-up unless no address is set or the e-mail is empty or invalid.
        /// </summary>
        public void SubscibeToMailList(string name, string email)
        {
            if (string.IsNullOrEmpty(_newsletterAddress) || !IsValidEmail(email))
            {
                return;
            }

            string json = "{\"email_address\":" + ToJsonString(email) + ",\"status\":\"subscribed\",\"merge_fields\":"
                + SplitNameAndCreateJson(name, true) + "}";
            StartCoroutine(SendSubscription(json));
        }

        private IEnumerator SendSubscription(string json)
        {
            Task<HttpResponseMessage> request = HTTP_CLIENT.PostAsync(_newsletterAddress, new StringContent(json, Encoding.UTF8, "application/json"));
            while (!request.IsCompleted)
            {
                yield return null;
            }

            if (request.Status == TaskStatus.RanToCompletion && request.Result.IsSuccessStatusCode)
            {
                Debug.Log("Newsletter sign-up sent.");
            }
            else
            {
                Debug.LogWarning("Newsletter sign-up failed: " + (request.Exception != null ? request.Exception.GetBaseException().Message : request.Result.StatusCode.ToString()));
            }
        }

        private static string ToJsonString(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
    }
}
