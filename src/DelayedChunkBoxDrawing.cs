/*
 * Defers writing marked-up text into a TextMeshPro field, and building its link and chunk box
 * graphics, until late in a frame after DrawBoxesAfterNextUpdate was called. The call only arms a
 * flag, and LateUpdate does the work once.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class DelayedChunkBoxDrawing : MonoBehaviour {

	public TextMeshProUGUI _textfield;
	private bool _drawAfterNextUpdate;
	private string _textWithMarkup;

	public void DrawBoxesAfterNextUpdate(string textWithMarkup)
	{
		_drawAfterNextUpdate = true;
		_textWithMarkup = textWithMarkup;
	}

	private void LateUpdate()
	{
		if (_drawAfterNextUpdate)
		{
			// After drawing, only this component is destroyed, not the text's GameObject, so the
			// draw runs a single time.
			DrawLinksAndChunkBoxes();
			// one time only event, destroy self
			Destroy(this);
		}
	}

	private void DrawLinksAndChunkBoxes()
	{
		// Draw links and chunk background boxes
		_textfield.text = _textWithMarkup;
		List<TextContent> textContents = FileImportTools.ParseXmlTextContents(_textfield.text);

		TextParagraph paragraph = new TextParagraph();
		paragraph.AddTextContents(textContents);

		List<IInteractiveElement> elements = new List<IInteractiveElement>()
		{
			paragraph
		};

		FileImportTools.PopulateTextAndImages(elements, _textfield.gameObject, false, true, string.Empty, true);
	}

}
