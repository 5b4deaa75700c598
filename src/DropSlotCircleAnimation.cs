/*
 * Shows an image and turns it in fixed 60-degree steps a given number of times, waiting between
 * steps, then resets the rotation and hides the image.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DropSlotCircleAnimation : MonoBehaviour
{
    /// <summary>
    /// Six steps make one full turn.
    /// </summary>
    private static readonly float ROTATION_DEGREE_PER_UPDATE = -60f;

    public Image _image;

    public IEnumerator ShowRotationAnimationRoutine(int numberOfUpdates, float timeBetweenUpdates)
    {
        _image.enabled = true;
        for (int i = 0; i < numberOfUpdates; i++)
        {
            transform.Rotate(0f, 0f, ROTATION_DEGREE_PER_UPDATE);
            yield return new WaitForSeconds(timeBetweenUpdates);
        }
        // With zero updates, the image is shown and then hidden again within the same call.
        ResetAnimation();
    }

    public void ResetAnimation()
    {
        transform.rotation = Quaternion.identity;
        _image.enabled = false;
    }
}
