using UnityEngine;

namespace LanneRen
{
    public class AudioManager : MonoBehaviour
    {
        public AudioSource sfxSource;
        public Sfx[] sfx;

        /// <summary>
        /// Plays the sound of that name from the list filled in the scene.
        /// </summary>
        public void PlaySfx(string name)
        {
            Sfx sound = System.Array.Find(sfx, s => s.name == name);
            sfxSource.PlayOneShot(sound.clip);
        }

        static AudioManager instance;
        public static AudioManager Instance
        {
            get
            {
                if (!instance)
                {
                    instance = FindObjectOfType<AudioManager>();
                }

                return instance;
            }
        }
    }
}
