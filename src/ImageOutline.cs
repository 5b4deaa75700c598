using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outline drawn as a copy of the base image's sprite behind it; animations resize the copy.
/// </summary>
public class ImageOutline : MonoBehaviour
{
    public Image _copiedImage;
    public Image _baseImage;

    private void Awake()
    {
        _copiedImage.sprite = _baseImage.sprite;
    }
}
