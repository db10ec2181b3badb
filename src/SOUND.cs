using UnityEngine;

/// <summary>
/// Plays the effects and the music through AudioSources on GameRoot's object. Effects given a
/// distance are quieter further away: full volume up to 10 units, then 10/distance.
/// </summary>
public class SOUND : MonoBehaviour {
	private AudioSource effects;
	private AudioSource music;
	private AudioSource wagon;

	private AudioClip revolverCock;
	private AudioClip fireOneShot;
	private AudioClip woodImpact;
	private AudioClip kaShing;
	private AudioClip bulletRicochet;
	private AudioClip ouch;
	private AudioClip sklEat;
	private AudioClip wagonNoise;
	private AudioClip menuTrack;
	private AudioClip theWildWest;

	void Awake () {
		effects = gameObject.AddComponent<AudioSource>();
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
		wagon = gameObject.AddComponent<AudioSource>();
		revolverCock = Resources.Load<AudioClip>("Sounds/RevolverCock");
		fireOneShot = Resources.Load<AudioClip>("Sounds/FireOneShot");
		woodImpact = Resources.Load<AudioClip>("Sounds/WoodImpact");
		kaShing = Resources.Load<AudioClip>("Sounds/KaShing");
		bulletRicochet = Resources.Load<AudioClip>("Sounds/BulletRicochet");
		ouch = Resources.Load<AudioClip>("Sounds/Ouch");
		sklEat = Resources.Load<AudioClip>("Sounds/SKLEat");
		wagonNoise = Resources.Load<AudioClip>("Sounds/WagonNoise");
		menuTrack = Resources.Load<AudioClip>("Music/MenuTrack");
	}

	private float VolumeAt(float distance) {
		return Mathf.Min(1f, 10f / Mathf.Max(distance, 0.01f));
	}

	public void PlayRevolverCockSound() { effects.PlayOneShot(revolverCock); }
	public void PlayFireOneShotSound() { effects.PlayOneShot(fireOneShot); }
	public void PlayOuchSound() { effects.PlayOneShot(ouch); }
	public void PlayWoodImpactSound(float distance) { effects.PlayOneShot(woodImpact, VolumeAt(distance)); }
	public void PlayKaShingSound(float distance) { effects.PlayOneShot(kaShing, VolumeAt(distance)); }
	public void PlayBulletRicochetSound(float distance) { effects.PlayOneShot(bulletRicochet, VolumeAt(distance)); }

	/// <summary>
	/// Returns how long the sound plays, so the caller can wait before the next one.
	/// </summary>
	public float PlaySKLEatSound() {
		effects.PlayOneShot(sklEat);
		return sklEat.length;
	}

	/// <summary>
	/// The wagon noise loops on its own source; a call while it plays does not restart it.
	/// </summary>
	public void PlayWagonNoise() {
		if (!wagon.isPlaying) {
			wagon.clip = wagonNoise;
			wagon.loop = true;
			wagon.Play();
		}
	}

	public void PlayMenuTrack() {
		music.clip = menuTrack;
		music.Play();
	}

	public void PreLoadTheWildWest() {
		if (theWildWest == null)
			theWildWest = Resources.Load<AudioClip>("Music/TheWildWest");
	}

	public void PlayTheWildWest() {
		PreLoadTheWildWest();
		music.clip = theWildWest;
		music.Play();
	}

	public void StopAllMusic() {
		music.Stop();
		wagon.Stop();
	}

	public void PauseMusic() {
		music.Pause();
		wagon.Pause();
	}

	public void UnPauseMusic() {
		music.UnPause();
		wagon.UnPause();
	}
}
