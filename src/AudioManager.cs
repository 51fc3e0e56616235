/*
 * Keeps one audio player alive that owns an AudioSource per configured sound and plays or stops
 * them by name. The first instance to wake becomes the shared one, and whether it survives scene
 * loads depends on the current grade and drill.
 */
using System;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;

    public static AudioManager instance;

    void Awake()
    {
        // A later copy destroys itself and returns before adding sources, so only the first
        // instance's sources exist.
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            

            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }

        if(PlayerStats.grade == 5){
            if (DrillStatic.drillName == "D1" || DrillStatic.drillName == "D2" || DrillStatic.drillName == "D3" || DrillStatic.drillName == "D4" || DrillStatic.drillName == "D5") {
            DontDestroyOnLoad(gameObject);
            }
        }else if(PlayerStats.grade == 6){
            if (DrillStatic.drillName == "D1" || DrillStatic.drillName == "D2" || DrillStatic.drillName == "D3" || DrillStatic.drillName == "D4" || DrillStatic.drillName == "D5") {
                DontDestroyOnLoad(gameObject);
            }
        }else{
            // Grades 5 and 6 keep the player for drills D1 to D5, and any other grade only for D1
            // to D4; otherwise it is destroyed with the scene.
            if (DrillStatic.drillName == "D1" || DrillStatic.drillName == "D2" || DrillStatic.drillName == "D3" || DrillStatic.drillName == "D4") {
                DontDestroyOnLoad(gameObject);
            }
        }

        
    }

    public void Play(string name) {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null){
            Debug.LogWarning("Sound: " + name + " not found");
            return;
        }
        s.source.Play();
    }

    public void end() {
        Destroy(gameObject);
    }

    public void Stop(string name) {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null){
            Debug.LogWarning("Sound: " + name + " not found");
            return;
        }
        s.source.Stop();
    }


}
