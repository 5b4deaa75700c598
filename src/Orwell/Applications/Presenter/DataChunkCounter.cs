/*
 * Shows a count as text on a counter object, which Awake hides until Show(true) is called.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;


namespace Orwell.Applications.Presenter {
    public class DataChunkCounter : MonoBehaviour {
        public TextMeshProUGUI _text;
        public GameObject _counterObject;

        private void Awake() {
            Show(false);
        }

        public void SetCount(int count) {
            _text.text = "" + count;
        }

        public void Show(bool b) {
            _counterObject.SetActive(b);
        }
    }
}
