/*
 * Erases every saved PlayerPrefs key once, when the component starts.
 */
using System;
using UnityEngine;

[Serializable]
public class DeletePlayerPrefs : MonoBehaviour
{
    public virtual void Start() => PlayerPrefs.DeleteAll();
}
