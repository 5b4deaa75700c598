using UnityEngine;
using UnityEngine.UI;

namespace Orwell.Documents
{
    /// <summary>
    /// An image whose sprite _assetName comes from a picture bundle.
    /// </summary>
    [RequireComponent(typeof(Image))]
    public class ImageAsset : MonoBehaviour
    {
        public string _assetName;

        public void Show(Sprite sprite)
        {
            Image image = GetComponent<Image>();
            image.sprite = sprite;
            image.enabled = true;
        }

        public void Hide()
        {
            Image image = GetComponent<Image>();
            image.sprite = null;
            image.enabled = false;
        }
    }
}
