/*
 * Pairs a name with an audio clip, editable in the Inspector.
 */
using UnityEngine;

namespace LanneRen
{
    [System.Serializable]
    public class Sfx
    {
        public string name;
        public AudioClip clip;
    }
}
