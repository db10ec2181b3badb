using UnityEngine;

/// <summary>
/// A shootable object that takes NbHits hits: each Hit takes one, and the last one breaks it and
/// the object goes.
/// </summary>
public class Breakable : MonoBehaviour {
	public int NbHits = 3;
	public int pointsPerHit;
	public int pointsWhenBroken;
	public bool useComboMult;

	private int life;

	void Awake () {
		life = NbHits;
	}

	public int Life() {
		return life;
	}

	public void Hit() {
		if (life <= 0)
			return;
		life--;
		if (life == 0)
			Destroy(gameObject);
	}
}
