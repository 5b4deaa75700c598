/*
 * When this component starts, it waits one second, deactivates the target object, waits another
 * second, then reactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnableTarget : MonoBehaviour
{
    public GameObject _target;

    // Use this for initialization
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1.0f);
        _target.SetActive(false);
        yield return new WaitForSeconds(1.0f);
        _target.SetActive(true);

    }
}
