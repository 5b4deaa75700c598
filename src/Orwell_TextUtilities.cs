using TMPro;
using UnityEngine;

public static class Orwell_TextUtilities
{
	/// <summary>
	/// Returns the ID of the intersection link. Returns -1 if there isnt any.
	/// </summary>
	public static int FindIntersectingLink(TMP_Text text, Vector3 position, Camera camera)
	{
		// Maps the screen position onto the text's plane, then tests it against one rectangle per
		// line segment of each link, using world-space corners.
		Transform textTransform = text.transform;
		TMP_TextUtilities.ScreenPointToWorldPointInRectangle(textTransform, position, camera, out position);

		// Check if mouse intersects any of the characters. If so, assign it the cursor
		for (int i = 0; i < text.textInfo.linkCount; i++)
		{
			TMP_LinkInfo linkInfo = text.textInfo.linkInfo[i];

			bool isInIteration = false;
			Vector3 firstPoint = Vector3.zero;
			Vector3 secondPoint = Vector3.zero;
			Vector3 thirdPoint = Vector3.zero;
			Vector3 fourthPoint = Vector3.zero;
			for (int j = 0; j < linkInfo.linkTextLength; j++)
			{
				int charIndex = linkInfo.linkTextfirstCharacterIndex + j;
				
				TMP_CharacterInfo currentCharInfo = text.textInfo.characterInfo[charIndex];
				int lineNumber = currentCharInfo.lineNumber;

				// move on to next link if page doesnt match the current displayed one
				if (text.overflowMode == TextOverflowModes.Page &&
					currentCharInfo.pageNumber + 1 != text.pageToDisplay)
				{
					continue;
				}

				// The first visible character of a segment fixes its left edge, from descender to
				// ascender.
				if (!isInIteration)
				{
					isInIteration = true;
					firstPoint = textTransform.TransformPoint(new Vector3(currentCharInfo.bottomLeft.x, currentCharInfo.descender, 0));
					secondPoint = textTransform.TransformPoint(new Vector3(currentCharInfo.bottomLeft.x, currentCharInfo.ascender, 0));

					// special case where its only 1 letter, need to do everything here due to the nature of the loop
					if (linkInfo.linkTextLength == 1)
					{
						isInIteration = false;
						thirdPoint = textTransform.TransformPoint(new Vector3(currentCharInfo.topRight.x, currentCharInfo.descender, 0));
						fourthPoint = textTransform.TransformPoint(new Vector3(currentCharInfo.topRight.x, currentCharInfo.ascender, 0));

						if (TMP_TextUtilities.PointIntersectRectangle(position, firstPoint, secondPoint, fourthPoint, thirdPoint))
						{
							return i;
						}
					}
				}

				// are we at the end of the link
				if (isInIteration && j == (linkInfo.linkTextLength - 1))
				{
					isInIteration = false;
					thirdPoint = textTransform.TransformPoint(new Vector3(currentCharInfo.topRight.x, currentCharInfo.descender, 0));
					fourthPoint = textTransform.TransformPoint(new Vector3(currentCharInfo.topRight.x, currentCharInfo.ascender, 0));
					if (TMP_TextUtilities.PointIntersectRectangle(position, firstPoint, secondPoint, fourthPoint, thirdPoint))
					{
						return i;
					}
				}
				// are we at the end of the line
				else if (isInIteration &&
					lineNumber != text.textInfo.characterInfo[charIndex + 1].lineNumber)
				{
					isInIteration = false;
					TMP_CharacterInfo prevCharInfo = text.textInfo.characterInfo[j > 0 ? charIndex - 1 : charIndex];
					thirdPoint = textTransform.TransformPoint(new Vector3(prevCharInfo.topRight.x, currentCharInfo.descender, 0));
					fourthPoint = textTransform.TransformPoint(new Vector3(prevCharInfo.topRight.x, currentCharInfo.ascender, 0));

					if (TMP_TextUtilities.PointIntersectRectangle(position, firstPoint, secondPoint, fourthPoint, thirdPoint))
					{
						return i;
					}
				}
			}
		}
		return -1;
	}
}
