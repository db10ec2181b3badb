using UnityEngine;

/// <summary>
/// The player's health in a free-move level, on the level object GEnv. When it runs out the level
/// ends once, as the other level scripts end one: the end panel is spawned and the interface
/// hidden.
/// </summary>
public class FreeMoveScript : MonoBehaviour {
	public float Health = 100f;
	public int NbTargetsDown;

	private bool loadingMenu;

	void Awake () {
		NbTargetsDown = 0;
		loadingMenu = false;
	}

	public void decreaseHealth(float amount) {
		if (loadingMenu)
			return;
		Health -= amount;
		if (Health <= 0) {
			Health = 0;
			loadingMenu = true;
			Instantiate(Resources.Load("PanelLvlEnd", typeof(GameObject)));
			GameObject.Find("Canvas").GetComponent<InGameMenu>().HideInterface();
		}
	}
}
