using UnityEngine;

/// <summary>
/// One person's category containers in the profile, in the order of the category buttons.
/// </summary>
public class ProfileCategories : MonoBehaviour
{
	public GameObject _appearanceGO;
	public GameObject _backgroundGO;
	public GameObject _attitudeGO;
	public GameObject _activitiesGO;
	public GameObject _aliasesGO;
	public GameObject _communicationGO;
	public GameObject _contactsGO;
}
