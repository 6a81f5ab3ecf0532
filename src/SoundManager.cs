/*
 * Plays named sound effects and indexed voice clips through Unity audio. Awake stores the instance
 * in a static field, and Start builds a name-to-clip lookup that Play reads. All voice methods
 * share the single FCAudio source, so starting one voice replaces any voice already playing.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	public static SoundManager _instance;
	public AudioClip[] audioClipArray;
	public AudioSource audioSource;
	public bool isQuiet;

	Dictionary<string, AudioClip> audioDict = new Dictionary<string, AudioClip> ();

	public AudioClip[] FuChuAudio;
	public AudioSource FCAudio;

	void Awake(){
		_instance = this;
	}

	void Start () {
		foreach(AudioClip clip in audioClipArray){
			// Add throws if two clips share a name, which stops the rest of the lookup from being
			// built.
			audioDict.Add(clip.name , clip);
		}
	}

	public void Play(string audioName , Vector3 pos,string D = "3D"){
		if (isQuiet) {
			return;
		}
		AudioClip clip;
		// Names not in the lookup are ignored without any sound.
		if (audioDict.TryGetValue (audioName, out clip)){
			// "2D" uses the shared audioSource; any other value plays the clip at pos.
			if (D == "2D") {
				audioSource.PlayOneShot(clip);
				audioSource.spatialBlend = 0;
			}else
			{
				AudioSource.PlayClipAtPoint(clip, pos);
			}
		}
	}

	/// <summary>
	/// 播放副出次的语音
	/// </summary>
	public void playAudio(int i){		
		// i must be within FuChuAudio's bounds, or indexing throws.
		FCAudio.clip = FuChuAudio[i];
		FCAudio.loop = false;
		FCAudio.Play();

	}

	/// <summary>
	/// 停止播放副出次的所有语音
	/// </summary>
	public void StopplayAll(){
		
		// Every pass stops the same FCAudio, which is left holding the last clip.
		for(int i = 0; i < FuChuAudio.Length;i++){
			FCAudio.clip = FuChuAudio[i];
			FCAudio.Stop();
		}
	}

	/// <summary>
	/// 停止播放副出次的当前语音
	/// </summary>
	public void StopplayOne(){
		FCAudio.Stop ();

	}

	/// <summary>
	/// 播放副出次的循环语音
	/// </summary>
	public void playLoop(int i){		
		FCAudio.clip = FuChuAudio[i];
		FCAudio.loop = true;
		FCAudio.Play ();
	}
}
