/*
 * Keeps one persistent holder of the default music and effects mixer groups, exposed through
 * static getters that return null until an instance has run Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;

public class AudioMixerGroups : MonoBehaviour {
  public AudioMixerGroup musicDefaultGroup;
  public AudioMixerGroup effectsDefaultGroup;

  private static AudioMixerGroups _uniqueInstance = null;
  public static AudioMixerGroup MixerGroup_Music {
    get {
      if(null != _uniqueInstance) {
        return _uniqueInstance.musicDefaultGroup;
      }
      return null;
    }
  }

  public static AudioMixerGroup MixerGroup_Effects {
    get {
      if(null != _uniqueInstance) {
        return _uniqueInstance.effectsDefaultGroup;
      }
      return null;
    }
  }

	// Use this for initialization
	void Awake () {
    // The first instance to wake survives scene loads and is registered as the shared one, then
    // throws if either group is unassigned; any later copy destroys its own GameObject.
    if(null == _uniqueInstance) {
      _uniqueInstance = this;
      DontDestroyOnLoad(gameObject);
      if(null == effectsDefaultGroup) {
        throw new UnityException("setar o [soundEffectsGroup] em [AudioMixerGroups]");
      }
      if(null == musicDefaultGroup) {
        throw new UnityException("setar o [musicGroup] em [AudioMixerGroups]");
      }
    } else {
      Destroy(gameObject);
    }
	}
}
