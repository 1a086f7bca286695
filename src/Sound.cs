using UnityEngine;

/// <summary>
/// Plays the clips under Resources/sound: the looping background while Music is 1, effects while
/// Voice is 1.
/// </summary>
public class Sound : MonoSingleton<Sound> {

	private AudioSource bgSource;
	private AudioSource effectSource;

	public void PlayBG(string name){
		if(GameData.Instance.Music != 1){
			return;
		}
		if(bgSource == null){
			bgSource = gameObject.AddComponent<AudioSource>();
		}
		bgSource.clip = Resources.Load ("sound/" + name, typeof(AudioClip)) as AudioClip;
		bgSource.loop = true;
		bgSource.Play();
	}

	public void stopBg(){
		if(bgSource != null){
			bgSource.Stop();
		}
	}

	public void PlayEffect(string name){
		if(GameData.Instance.Voice != 1){
			return;
		}
		if(effectSource == null){
			effectSource = gameObject.AddComponent<AudioSource>();
		}
		effectSource.PlayOneShot(Resources.Load ("sound/" + name, typeof(AudioClip)) as AudioClip);
	}
}
