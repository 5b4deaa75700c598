/*
 * Replaces a tracked span of a text field with new text and stores the new length, so the next
 * change replaces exactly that span.
 */
using System.Collections.Generic;
using SmartLocalization;
using TMPro;
using UnityEngine;

namespace Orwell.Documents
{
	public class ChangeableText : MonoBehaviour
	{
		public string Id;

		public TextMeshProUGUI TextField;

		public int StartIndex;

		public int Length;


		public void ChangeTextContent (string text)
		{
			string result = TextField.text.Remove (StartIndex, Length).Insert (StartIndex, text);

			Length = text.Length;

			TextField.text = result;
		}
	}
}
