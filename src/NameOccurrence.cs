/*
 * Records one resolved name's current span in a text field, with its person id and document type.
 */
using TMPro;

public class NameOccurrence
{
	public enum DocumentType
	{
		Chat,
		Mail,
		Telephone,
		Neither
	}

	public TextMeshProUGUI _textField;
	public string _currentNameText;
	public string _personId;
	public int _startIndex;
	public int _length;
	public NameOccurrence.DocumentType _docType;
}
