/*
 * Keeps a key-to-string table as three parallel serialized lists (keys, values, matched flags)
 * that share one index, plus three counters. Add appends to all three lists and Remove deletes the
 * same index from each, so their lengths stay equal. Every lookup scans the keys from the start
 * and uses the first match. Reset zeroes the counters and clears each matched flag but keeps the
 * entries, and GetObject sets a key's flag back to true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FastGUIOutput : MonoBehaviour {
    /// <summary>
    /// Add does not check for duplicates, so with a repeated key, lookups and Remove only ever
    /// reach its first occurrence.
    /// </summary>
    public List<int> _keys = new List<int>();
    public List<string> _values = new List<string>();
    public List<bool> _hasMatchingObjectInScene = new List<bool>();

    public int objectsCreated;
    public int objectParametersOverriden;
    public int objectsReferencedButDeleted;

    private void CheckListData() {
    }

    public GameObject GetObject(int key) {
        // An unknown key gives index -1, and nothing is set.
        SetHasMatchingObjectInScene(key, true);
        return null;
    }

    void SetHasMatchingObjectInScene(int key, bool b) {
        int index = GetIndex(key);
        if (index == -1) {
            return;
        }
        _hasMatchingObjectInScene[index] = b;
    }

    public void Reset() {
        objectsCreated = 0;
        objectParametersOverriden = 0;
        objectsReferencedButDeleted = 0;
        for (int i = 0; i < _hasMatchingObjectInScene.Count; i++) {
            _hasMatchingObjectInScene[i] = false;
        }
    }

    public void Add(int key, string value) {
        // A null or empty value is logged but still stored.
        if (String.IsNullOrEmpty(value)) {
            Debug.LogError("adding an empty value (unique identifier is empty)!");
        }
        _keys.Add(key);
        _values.Add(value);
        // New entries start with the flag set, so they count as matched until the next Reset.
        _hasMatchingObjectInScene.Add(true);
        CheckListData();
    }

    public void Remove(int key) {
        int index = GetIndex(key);
        if (index == -1) {
            return;
        }
        _values.RemoveAt(index);
        _keys.RemoveAt(index);
        _hasMatchingObjectInScene.RemoveAt(index);
        CheckListData();
    }

    public bool ContainsKey(int key) {
        if (_keys == null) {
            return false;
        }
        foreach (int itemKey in _keys) {
            if (itemKey == key) {
                return true;
            }
        }
        return false;
    }

    public string GetValue(int key) {
        for (int i = 0; i < _keys.Count; i++) {
            if (_keys[i] == key) {
                return _values[i];
            }
        }
        Debug.LogError("Value not found");
        return null;
    }

    private int GetIndex(int key) {
        for (int i = 0; i < _keys.Count; i++) {
            if (_keys[i] == key) {
                return i;
            }
        }
        return -1;
    }
}
