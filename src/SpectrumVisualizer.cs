/*
 * Drives a row of bar images from the spectrum of the podcast voice-over audio source. Start
 * collects the child Images as bars and takes the template BarImage's height as the minimum bar
 * height. Each Update while the source plays samples 256 frequency bins, maps bin i to bar i,
 * scales it by one of two multipliers, clamps it and eases the bar toward that height. When
 * playback stops, the bars drop to the minimum once.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpectrumVisualizer : MonoBehaviour 
{
	public Image BarImage;

	private AudioSource _source;

	public int BarsAmount;
	public float SpaceBetweenBars;
	public float FirstPartMultiplier;
	//When the Spectrum analyzer gets to this bar index, it applies the multiplier with which it will resize bars.
	public int SwitchMultiplierOnIndex;
	public float SecondPartMultiplier;
	public float MaximumBarSize;
	public float Smoothness;

	/// <summary>
	/// Unity needs a power-of-two length here, and the bar count must stay at or below 256 since
	/// bar i reads bin i.
	/// </summary>
	private float[] _spectrumValues = new float[256];

	private float mMinimumBarSize;

	private Image[] mBars;

	private bool _stopped = true;

	public AudioSource Source
    {
        get {
            return _source;
        }
    }

	void Start()
	{
		mBars = GetComponentsInChildren<Image>();
		if (mBars == null || mBars.Length != BarsAmount)
		{
			Debug.LogError("No bars found or detected bar amount not equal to parameter: BarsAmount. Do SpectrumVisualizer -> Component context menu -> Update bars");
		}
		_source = CallVoiceOverController.Instance._podcastVOAudioSource;
		mMinimumBarSize = BarImage.rectTransform.sizeDelta.y;
	}

	public void StopAnimation()
	{

	}

	void SetupBars()
	{
		mBars = new Image[BarsAmount];

		Vector3 spawnPos = transform.position;
		for (int i = 0; i < BarsAmount; i++)
		{
			Image image = Instantiate(BarImage.gameObject, transform).GetComponent<Image>();
			image.gameObject.SetActive(true);

			//Setting Up Properties:
			image.transform.position = spawnPos;
			image.name = "bar" + (i + 1);
			spawnPos += new Vector3(SpaceBetweenBars, 0);
		}

		mMinimumBarSize = BarImage.rectTransform.sizeDelta.y;
	}

	void Update()
	{
		if (_source.isPlaying)
		{
			_stopped = false;
			_source.GetSpectrumData(_spectrumValues, 0, FFTWindow.Hamming);

			float multiplier = FirstPartMultiplier;

			for (int i = 0; i < mBars.Length; i++)
			{
				Image image = mBars[i];
				Vector2 originalSizeDelta = image.rectTransform.sizeDelta;
				Vector2 nextSizeDelta = originalSizeDelta;

				if (i == SwitchMultiplierOnIndex)
				{
					multiplier = SecondPartMultiplier;
				}

				// Example: a bin value of 0.02 with multiplier 500 gives 10, which is then clamped
				// between the minimum and MaximumBarSize; with Smoothness 10 at 60 fps the bar
				// covers about a sixth of the gap per frame.
				nextSizeDelta.y = Mathf.Clamp(_spectrumValues[i] * multiplier, mMinimumBarSize, MaximumBarSize);

				image.rectTransform.sizeDelta = Vector2.Lerp(originalSizeDelta, nextSizeDelta, Time.deltaTime * Smoothness);
			}
		}
		else if (!_stopped)
		{
			// _stopped makes this reset run once per stop rather than every frame.
			for (int i = 0; i < mBars.Length; i++)
			{
				Image image = mBars[i];
				Vector2 originalSizeDelta = image.rectTransform.sizeDelta;
				Vector2 nextSizeDelta = originalSizeDelta;
				nextSizeDelta.y = mMinimumBarSize;
				image.rectTransform.sizeDelta = nextSizeDelta;
				_stopped = true;
			}
		}
	}
}
