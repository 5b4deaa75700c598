using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Orwell.Applications;

public class DateTool : MonoBehaviour {

	// Constants ------------------------------------------------>
	private static string[] _dayDates = new string[5];
	// Inspector Variables ------------------------------------------------>
	public TextMeshProUGUI _dateLabel;


	// Private ------------------------------------------>
	private int _dateIndex;
	// Getter & Setter ------------------------------------------------>
	public int DateIndex { get { return _dateIndex; } }


	// Methods ------------------------------------------------>
	void Start () {
		// Fixed start date; the table holds five consecutive days in "MMM dd" form, formatted in
		// the current culture.
		DateTime d = new DateTime (2017, 4, 13);

		_dayDates [0] = d.AddDays (0).ToString ("MMM dd");
		_dayDates [1] = d.AddDays (1).ToString ("MMM dd");
		_dayDates [2] = d.AddDays (2).ToString ("MMM dd");
		_dayDates [3] = d.AddDays (3).ToString ("MMM dd");
		_dayDates [4] = d.AddDays (4).ToString ("MMM dd");
	}	

	public void IncreaseDayIndex()
	{
		// The label text is the source of truth for the current date; parsing depends on it
		// holding a date the current culture can read, as written below (`MMMM dd, yyyy`).
		DateTime d = DateTime.Parse (_dateLabel.text);
		d = d.AddDays (1);
		// DateIndex only counts advances; it is not checked against the five-entry table.
		_dateIndex++;
		_dateLabel.text = d.ToString("MMMM dd, yyyy");
		ApplicationManager.IngameMenu.SetDate (d);
	}
		
	public string GetDate(string format)
	{		
		return DateTime.Parse (_dateLabel.text).ToString (format);
	}


	/// <summary>
	/// Returns the current Date in form: apr 13.
	/// </summary>
	public string GetDateMMMdd()
	{
		return GetDate ("MMM dd");
	}

	public string GetDateMMMdd(int dayIndex)
	{
		// Negative indices fall back to day 0 with an error log; indices above 4 throw
		// IndexOutOfRangeException.
		if (dayIndex < 0) {
			Debug.LogError ("GetDateMMMdd: dayIndex is lower than zero.");
			return _dayDates [0];
		}
			
		return _dayDates [dayIndex];
	}
}
