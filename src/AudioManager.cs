/*
 * Gives each named inspector sound its own AudioSource in Awake, loaded with that sound's first
 * clip, and plays sounds by name through a lookup. A single music source switches between the game
 * and menu clips and always loops. Awake has to run before any play call, because the sources are
 * created there.
 */
using UnityEngine;

/// <summary>
/// Plays the inspector's sounds by name, each through its own AudioSource, and the game or menu
/// music.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;

    [SerializeField]
    Sounds[] sounds;
    [SerializeField]
    AudioSource music;
    [SerializeField]
    AudioClip gameMusic;
    [SerializeField]
    AudioClip menuMusic;

    void Awake()
    {
        Instance = this;
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].Source = gameObject.AddComponent<AudioSource>();
            sounds[i].Source.clip = sounds[i].Clips[0];
        }
    }

    Sounds find(string name)
    {
        // An unknown name finds null, so both play methods then throw a NullReferenceException.
        return System.Array.Find(sounds, (s) => { return s.Name == name; });
    }

    public void PlayConstantSound(string name)
    {
        find(name).Source.Play();
    }

    public void PlayRandomSound(string name)
    {
        Sounds sound = find(name);
        // The integer Random.Range excludes its maximum, so with 3 clips the index is 0, 1 or 2,
        // and any clip can be chosen.
        sound.Source.clip = sound.Clips[Random.Range(0, sound.Clips.Length)];
        sound.Source.Play();
    }

    public void PlayMusic(bool inGame)
    {
        music.clip = inGame ? gameMusic : menuMusic;
        music.loop = true;
        music.Play();
    }

    public void StopMusic()
    {
        music.Stop();
    }
}
