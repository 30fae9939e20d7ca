/*
 * Plays one-shot effect sounds: each public method hands its own clip to Play, which checks the
 * saved settings and plays through the AudioSource on the same object.
 */
using UnityEngine;

public class SoundSwitch : MonoBehaviour
{
	public AudioClip btnClip;
	
	public AudioClip dropClip;
	
	public AudioClip skillExpClip;
	
	public AudioClip startGameClip;
	
	public AudioClip laserClip;
	
	public AudioClip logoClip;
	
	public AudioClip flyClip;
	
	public AudioClip cartoonClip;
	
	public void PlaySoundBtn(){ Play(btnClip); }
	
	public void PlaySoundDrop(){ Play(dropClip); }
	
	public void PlaySoundSkillExp(){ Play(skillExpClip); }
	
	public void PlaySoundStartGame(){ Play(startGameClip); }
	
	public void PlaySoundLaser(){ Play(laserClip); }
	
	public void PlaySoundLogo(){ Play(logoClip); }
	
	public void PlaySoundFly(){ Play(flyClip); }
	
	public void PlaySoundCartoon(){ Play(cartoonClip); }
	
	//只有在设置中打开音效时才播放，音量取保存的音效音量
	void Play(AudioClip clip){
		// A missing "openmusic" key counts as on, and a missing "effectvolume" as full volume 1.
		if(PlayerPrefs.GetInt("openmusic",1) == 1){
			GetComponent<AudioSource>().PlayOneShot(clip, PlayerPrefs.GetFloat("effectvolume",1));
		}
	}
}
