/*
 * Holds the ordered TextContent pieces that make one paragraph and answers questions about them.
 * Text and RawText join every piece with no separator. A piece counts as draggable when it is a
 * TextContentDraggable, or when it is a TextContentVariable whose inner draggable is set.
 * CanBeDragged and GetChunkIds use the same test, so the ids returned match what makes the
 * paragraph draggable.
 */
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
public class TextParagraph : IInteractiveElement {
	[SerializeField]
	public List<TextContent> _textContents;

	public TextParagraph () {
	}

	public string Text {
		get {
			// A paragraph whose list was never created reads as empty instead of throwing.
			if (_textContents == null) {
				return string.Empty;
			}
			string text = string.Empty;
			for(int i = 0; i < _textContents.Count; ++i) {
				text += _textContents [i].GetText ();
			}
			return text;
		}
	}

	public string RawText {
		get {
			if(_textContents == null) {
				return string.Empty;
			}
			string text = string.Empty;
			foreach(TextContent textContent in _textContents) {
				text += textContent.GetRawText();
			}
			return text;
		}
	}

	/// <summary>
	/// Creates the list on first use, so a paragraph from the empty constructor can be filled
	/// without setup.
	/// </summary>
	public void AddTextContent(TextContent c) {
		if (_textContents == null) {
			_textContents = new List<TextContent>();
		}
		_textContents.Add (c);
	}

	public void AddTextContents(List<TextContent> contents) {
		if (_textContents == null) {
			_textContents = new List<TextContent>();
		}
		_textContents.AddRange (contents);
	}

	/// <summary>
	/// Stops at the first match. The loop has no null check, so the list must already exist.
	/// </summary>
	public bool CanBeDragged() {
		foreach(TextContent textContent in _textContents) {
			bool isVariable = textContent is TextContentVariable;
			// A variable piece whose inner draggable is null is treated like plain text.
			if(textContent is TextContentDraggable || (isVariable && (textContent as TextContentVariable)._innerTextContentDraggable != null)) {
				return true;
			}
		}
		return false;
	}

	public bool CanBeClicked() {
		foreach(TextContent textContent in _textContents) {
			if(textContent is TextContentClickable) {
				return true;
			}
		}
		return false;
	}

	public bool CanBeInteractedWith() {
		return CanBeDragged () || CanBeClicked ();
	}

	/// <summary>
	/// Collects one DataChunkId per draggable piece in paragraph order and keeps duplicates. For
	/// example, pieces [draggable 'a', plain, variable wrapping 'b'] give ['a', 'b'].
	/// </summary>
	public List<string> GetChunkIds() {
		List<string> ids = new List<string>();
		foreach(TextContent textContent in _textContents) {
			bool isVariable = textContent is TextContentVariable;
			if(textContent is TextContentDraggable || (isVariable && (textContent as TextContentVariable)._innerTextContentDraggable != null)) {
				if(isVariable) {
					ids.Add((textContent as TextContentVariable)._innerTextContentDraggable.DataChunkId);
				} else {
					ids.Add ((textContent as TextContentDraggable).DataChunkId);
				}
			}
		}
		return ids;
	}

	/// <summary>
	/// For example, ids ['a', 'b'] give "a, b", and no ids give an empty string.
	/// </summary>
	public string GetChunkIdsConcatenated() {
		string text = string.Empty;
		int count = 0;
		foreach(string s in GetChunkIds()) {
			if(count > 0) {
				text += ", ";
			}
			text += s;
			++count;
		}
		return text;
	}

	/// <summary>
	/// Joins the _documentLinkId of each clickable piece with ", ", the same way as
	/// GetChunkIdsConcatenated.
	/// </summary>
	public string GetLinkIds() {
		string text = string.Empty;
		int count = 0;
		foreach(TextContent c in _textContents) {
			if(c is TextContentClickable) {
				if(count > 0) {
					text += ", ";
				}
				text += (c as TextContentClickable)._documentLinkId;
				count++;
			}
		}
		return text;
	}
}
