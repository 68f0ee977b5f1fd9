/*
 * Wraps the required AudioSource. SetAudioSource must run first to fetch it and pick a clip for
 * the effect type; only SeGrip loads one, at pitch 3. PlayClip plays it only while the SE option
 * is on.
 */
using UnityEngine;

[RequireComponent (typeof(AudioSource))]
public class SoundEffect : MonoBehaviour {
	public SeType seType;
	private AudioSource audioSource;
	private AudioClip clip;
	
	public void SetAudioSource( SeType _type ) {
		audioSource = GetComponent<AudioSource>();
		seType = _type;
		switch(seType){
		case SeType.SeGrip:
			clip = (AudioClip)Resources.Load( "CollisionWall", typeof(AudioClip));
			audioSource.pitch = 3f;
			break;
		}
		audioSource.clip = clip;
	}
	
	public void PlayClip () {
		if(MonoSingleton<OptionSetting>.instance.switchSE){
			audioSource.Play();
		}
	}	
}
