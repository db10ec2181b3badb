/*
 * Stops all music on its first frame and starts the menu track after one second. After three
 * seconds it requests the preload and destroys itself.
 */
using UnityEngine;

public class MusicLoaderScript : MonoBehaviour {
	private float timepast;
	private bool playingMenuTrack;
	private bool loadingTheWildWest;
	private bool musicStopped;

	void Update () {
		if(!musicStopped){
			Singleton<GameRoot>.Instance.SND.StopAllMusic();
			musicStopped=true;
		}
		timepast+=Time.deltaTime;
		if(timepast>1f && !playingMenuTrack){
			Singleton<GameRoot>.Instance.SND.PlayMenuTrack();
			playingMenuTrack=true;
		}
		if(timepast>3f && !loadingTheWildWest){
			Singleton<GameRoot>.Instance.SND.PreLoadTheWildWest();
			loadingTheWildWest=true;
			Destroy(this.gameObject);
		}
	}
}
