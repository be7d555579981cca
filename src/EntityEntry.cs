/*
 * A serializable inspector entry: a prefab with begin and end values (end defaults to 100) and a
 * depth flag.
 */
using System;
using UnityEngine;

[Serializable]
public class EntityEntry {
    public float begin;
    public float end = 100f;
    public bool depth;
    public GameObject prefab;
}
