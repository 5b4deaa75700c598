/*
 * Cycles a TextMeshPro label through an empty string, then one, two and three dots. The text
 * advances one step every _timeBetweenDots seconds and then loops back to empty.
 */
using UnityEngine;
using TMPro;

public class TextDotAnimation : MonoBehaviour 
{
    public float _timeBetweenDots = .8f;

    private TextMeshProUGUI _label;
    private int _currentDotCount;
    private float _timePassed = 0;

	void Start () 
    {
        _label = GetComponent<TextMeshProUGUI>();
	}

    void Update() 
    {
        // _timePassed starts at 0, so the first dot appears after about _timeBetweenDots of game
        // time. It is reset to the current time rather than advanced, so a long frame adds one dot
        // and does not catch up.
        if (Time.time > _timePassed + _timeBetweenDots)
        {
            _timePassed = Time.time;
            _currentDotCount++;
            // A count of 4 wraps to 0, so the sequence is empty, ".", "..", "...", then empty
            // again.
            if (_currentDotCount == 4)
            {
                _currentDotCount = 0;
            }

            if (_currentDotCount == 0)
            {
                _label.text = string.Empty;
            }
            else if (_currentDotCount == 1)
            {
                _label.text = ".";
            }
            else if (_currentDotCount == 2)
            {
                _label.text = "..";
            }
            else if (_currentDotCount == 3)
            {
                _label.text = "...";
            }
        }
	}
}
