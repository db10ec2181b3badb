/*
 * Handles shooting and scoring. Each frame, a touch begin or click that is not over UI fires a ray
 * from the crosshair, and the tag or component of what it hits picks the points, the hit pop-up
 * and any change to the combo multiplier. Hits on targets and skeleton parts raise Combo_Mult,
 * while misses and crossed targets reset it to 1. The score lives on the shared GameRoot
 * singleton, and a combo label built in Start is refreshed every frame by UpdateTxtCombo, which
 * fades it out once the multiplier stops changing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TapScreen : MonoBehaviour {
    public GameObject Viseur;
    public Camera MainCamera;
    public Text uiPoints;

    private Text txtCombo;
    /// <summary>
    /// The current multiplier starts at 1, and the label shows one less, so x0 means no combo.
    /// </summary>
    private int Combo_Mult;
    /// <summary>
    /// Holds the last ccol seen; a different value counts as a change and restarts the fade timer.
    /// </summary>
    private int prevTxtComboVal;
    /// <summary>
    /// Holds the tier index of the last colour, so Text3DEffect is refreshed only when the tier
    /// changes.
    /// </summary>
    private int prevTxtComboCol;
    /// <summary>
    /// Seconds left before the label fades; its value clamped to 0..1 is used as the alpha.
    /// </summary>
    private float updateCombo = 3.0f;

    void Start () {
        Combo_Mult = 1;
        GameObject txtComboGo = Instantiate(Resources.Load("txtCombo")) as GameObject;
        txtComboGo.transform.SetParent(GameObject.Find("Canvas").transform);
        txtComboGo.transform.localScale = Vector3.one;
        txtComboGo.transform.position = Vector3.zero;
        txtComboGo.transform.localPosition = Vector3.zero;
        txtComboGo.GetComponent<RectTransform>().position = Vector3.zero;
        // Earlier position writes are overridden by this local offset of (121, 64) inside the
        // Canvas.
        txtComboGo.GetComponent<RectTransform>().localPosition = new Vector3(121f,64f,0.0f);
        txtCombo = txtComboGo.GetComponent<Text>();
        // With Combo_Mult 1 and prevTxtComboVal 0, the first frames see no change, so the label
        // stays empty until the multiplier first moves.
        txtCombo.text = string.Empty;
    }

	void UpdateTxtCombo () {
		updateCombo-=Time.deltaTime;

		// Example: Combo_Mult 4 gives ccol 3, the text x3 in the ccol 1–5 colour, and five seconds
		// before fading.
		int ccol=Combo_Mult-1;
        if (ccol != prevTxtComboVal)
        {
            updateCombo = 5;
			int col = 0;
            txtCombo.text="x"+ccol;
            // Back at zero, the label turns white and fades after one second instead of five.
            if (ccol <= 0)
            {
                txtCombo.color = Color.white;
				col=1;
                updateCombo = 1;
            }
            else if (ccol <= 5)
            {
                txtCombo.color = new Color(0.984f, 1.0f, 0);
				col=2;
            }
            else if (ccol <= 10)
            {
                txtCombo.color = new Color(0.945f, 0.729f, 0);   //orange
				col=3;
            }
            else if (ccol <= 20)
            {
                txtCombo.color = new Color(0.831f, 0.043f, 0.043f); //red
				col=4;
            }
            else if (ccol <= 30)
            {
                txtCombo.color = new Color(0.682f, 0.09f, 1);
				col=5;
            }
            else if (ccol <= 40)
            {
                txtCombo.color = new Color(0.772f, 0.33f, 0.635f);
				col=6;
            }
            else if (ccol <= 50)
            {
                txtCombo.color = new Color(0.419f, 0.76f, 1.0f);
				col=7;
            }
			// Values above 50 match no tier, so they keep the previous colour and leave col at 0.
			if(col!=prevTxtComboCol)
			{
				txtCombo.GetComponent<Text3DEffect>().ResetObjectColor();
			}
			prevTxtComboCol=col;
        }
        else
        {
            // Alpha is updateCombo clamped to 0..1, so the label stays opaque until its last
            // second and then fades linearly.
            txtCombo.color = new Color(txtCombo.color.r, txtCombo.color.g, txtCombo.color.b, Mathf.Min(1f, Mathf.Max(0f, updateCombo)));
        }
        prevTxtComboVal = ccol;
    }

    public void ResetComboMult()
    {
        // The label picks up the reset on the next UpdateTxtCombo and shows x0.
        Combo_Mult = 1;
    }
	/// <summary>
	/// The pop-up shows 500 with nbSec as its multiplier, and the score gains the 500 * nbSec shown.
	/// </summary>
	public void FinishTimedLevelWithSecsLeft(int nbSec)
	{
		GameObject nGo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
		// Uses a fixed scale and a spot 8 units ahead of the camera, unlike hit pop-ups, which
		// scale with distance.
		float nscale = 0.064f;
		nGo.transform.localScale = new Vector3(nscale,nscale,nscale);
        nGo.GetComponent<faceTheCamera>().cam = MainCamera;
        nGo.GetComponentInChildren<MultColor>().setText(500, nbSec);
		nGo.GetComponentInChildren<MultColor>().setTextStatic();
        nGo.transform.position = MainCamera.transform.position + MainCamera.transform.forward * 8f;
		
        Singleton<GameRoot>.Instance.score += 500*nbSec;
        uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
	}

    void Update () {
        bool touched = false;
        bool fire = false;
        // Any touch at all suppresses mouse and Fire1 input for the frame; only a touch in its
        // Began phase and not over UI fires, and the first such touch is enough.
        foreach (Touch touch in Input.touches)
        {
            touched = true;
            int fingerID = touch.fingerId;
            if (!EventSystem.current.IsPointerOverGameObject(fingerID) && touch.phase==TouchPhase.Began)
            {
                fire = true;
                break;
            }
        }
        if (!touched)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetButtonDown ("Fire1"))
            {
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    fire = true;
                }
            }
        }
        // While the game is paused no shot is taken, but the combo label below still updates.
        if (!Singleton<GameRoot>.Instance.gamePaused && fire)
        {
            // FireStance is set to 0.5 on every shot, hit or miss.
            Singleton<GameRoot>.Instance.FireStance = 0.5f;
			Singleton<GameRoot>.Instance.SND.PlayFireOneShotSound();

            RaycastHit hit;
            // The ray starts at the crosshair, follows its forward direction and reaches 1000
            // units.
            bool hitCaught = Physics.Raycast(Viseur.transform.position, Viseur.transform.forward, out hit, 1000);
            if (hitCaught)
            {
                Debug.Log("Hit " + hit.transform.gameObject.name + " [" + hit.transform.gameObject.tag + "]");
                // Base points by tag are Target 10, TargetGold 50 and GoldNugget 1000; other tags
                // keep 10 here but use their own scoring below.
                int scorepointstohit = 10;
                if (hit.transform.gameObject.tag == "Target")
                { }
                else if (hit.transform.gameObject.tag == "TargetGold")
                {
                    scorepointstohit = 50;
                }
                else if (hit.transform.gameObject.tag == "GoldNugget")
                {
                    scorepointstohit = 1000;
                }

                if (hit.transform.gameObject.tag == "Target" || hit.transform.gameObject.tag == "TargetGold")
                {
                    int head_value = 1;
                    // A head shot is a hit within a quarter of the distance from the mesh bounds'
                    // min corner to the pivot. Example: a TargetGold head shot with Combo_Mult 4
                    // adds 50*3*4 = 600, the pop-up shows 150 x4, and Combo_Mult then becomes 5.
                    if (Vector3.Distance(hit.point, hit.transform.position) < Vector3.Distance(hit.transform.gameObject.GetComponent<MeshCollider>().bounds.min, hit.transform.gameObject.transform.position) / 4)
                    {
                        head_value = 3;
                    }
                    scorepointstohit *= head_value;

                    Singleton<GameRoot>.Instance.score += scorepointstohit * Combo_Mult;
                    // TargetHit runs before Destroy, so the owning group counts the hit; without a
                    // TargetScript parent, the grandparent RangeBlock is put down instead.
                    if (hit.transform.gameObject.transform.parent != null)
                    {
                        TargetScript ts = hit.transform.gameObject.transform.parent.GetComponent<TargetScript>();
                        if (ts != null)
                        {
                            ts.TargetHit(hit.transform.gameObject);
                        }
                        else if (hit.transform.gameObject.transform.parent != null && hit.transform.gameObject.transform.parent.transform.parent != null)
                        {
                            RangeBlock rb = hit.transform.gameObject.transform.parent.transform.parent.GetComponent<RangeBlock>();
                            if (rb != null)
                            {
                                rb.PutDown();
                            }
                        }
                    }

                    // Optional components on this same object are told that a target went down.
                    FreeMoveScript fms = this.gameObject.GetComponent<FreeMoveScript>();
                    if (fms != null)
                    {
                        fms.NbTargetsDown++;
                    }
                    GyroTutorial gt = this.gameObject.GetComponent<GyroTutorial>();
                    if (gt != null)
                    {
                        gt.TargetDown();
                    }

                    GameObject nGo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
                    // Pop-up scale grows with distance beyond 5 units: a hit at 35 gives ndist 30
                    // and scale 0.09, and any hit within 6 units uses the floor of about 0.0803.
                    float ndist = hit.distance - 5.0f;
                    if (ndist < 1.0f)
                    {
                        ndist = 1.0f;
                    }
                    float nscale = 0.08f + ndist / 3000f;
                    nGo.transform.localScale = new Vector3(nscale, nscale, nscale);
                    nGo.GetComponent<faceTheCamera>().cam = MainCamera;
                    nGo.GetComponentInChildren<MultColor>().setText(scorepointstohit, Combo_Mult);
                    // The pop-up is placed 2 units from the target's pivot, back toward the
                    // camera.
                    nGo.transform.position = hit.transform.position + MainCamera.transform.forward * -2f;
                    
                    Destroy(hit.transform.gameObject);

                    if (uiPoints != null)
                        uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
                    // The multiplier rises after scoring, so this hit used the old value.
                    Combo_Mult++;
					Singleton<GameRoot>.Instance.SND.PlayWoodImpactSound(hit.distance);
                }
				else if (hit.transform.gameObject.tag == "TargetCrossed")
				{
					// Hitting a crossed target scores nothing and resets the combo; its group or
					// RangeBlock is still notified before the object is destroyed.
					TargetScript ts = hit.transform.gameObject.transform.parent.GetComponent<TargetScript>();
					if (ts != null)
					{
						ts.TargetHit(hit.transform.gameObject);
					}
					else
					{
						RangeBlock rb = hit.transform.gameObject.transform.parent.transform.parent.GetComponent<RangeBlock>();
						if (rb != null)
						{
							rb.PutDown();
						}
					}

					Destroy(hit.transform.gameObject);
					Combo_Mult=1;
					
				}
                else if (hit.transform.gameObject.tag == "GoldNugget")
                {
                    // Gold nuggets add a flat 1000 with no multiplier and leave Combo_Mult
                    // unchanged.
                    Singleton<GameRoot>.Instance.score += scorepointstohit;
                    GameObject nGo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
                    float ndist = hit.distance - 5.0f;
                    if (ndist < 1.0f)
                    {
                        ndist = 1.0f;
                    }
                    float nscale = 0.08f + ndist / 3000f;
                    nGo.transform.localScale = new Vector3(nscale, nscale, nscale);
                    nGo.GetComponent<faceTheCamera>().cam = MainCamera;
                    nGo.GetComponentInChildren<MultColor>().setTextNoMult(scorepointstohit);
                    nGo.transform.position = hit.transform.position + MainCamera.transform.forward * -2f;
                    

                    Destroy(hit.transform.gameObject);

                    uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
					Singleton<GameRoot>.Instance.SND.PlayKaShingSound(hit.distance);
                }
                else if (hit.transform.gameObject.tag == "SKLHead")
                {
                    // Skeleton heads score 100 times the current multiplier and then raise it.
                    Singleton<GameRoot>.Instance.score += 100 * Combo_Mult;
                    GameObject nGo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
                    float ndist = hit.distance - 5.0f;
                    if (ndist < 1.0f)
                    {
                        ndist = 1.0f;
                    }
                    float nscale = 0.08f + ndist / 3000f;
                    nGo.transform.localScale = new Vector3(nscale, nscale, nscale);
                    nGo.GetComponent<faceTheCamera>().cam = MainCamera;
                    nGo.GetComponentInChildren<MultColor>().setText(100, Combo_Mult);
                    nGo.transform.position = hit.transform.position + MainCamera.transform.forward * -2f;

                    Destroy(hit.transform.gameObject);

                    uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
                    Combo_Mult++;
                }
                else if (hit.transform.gameObject.GetComponent<Breakable>() != null)
                {
                    Breakable breakable = hit.transform.gameObject.GetComponent<Breakable>();
                    int scorepointstohit2 = 0;
                    // Life is read before Hit(), so a breakable with 1 life left pays
                    // pointsWhenBroken and one with more pays pointsPerHit; 0 or less pays
                    // nothing.
                    if (breakable.Life() > 1)
                    {
                        scorepointstohit2 = breakable.pointsPerHit;
                    }
                    else if (breakable.Life() == 1)
                    {
                        scorepointstohit2 = breakable.pointsWhenBroken;
                    }

                    GameObject nGo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
                    float ndist = hit.distance - 5.0f;
                    if (ndist < 1.0f)
                    {
                        ndist = 1.0f;
                    }
                    float nscale = 0.08f + ndist / 3000f;
                    nGo.transform.localScale = new Vector3(nscale, nscale, nscale);
                    nGo.GetComponent<faceTheCamera>().cam = MainCamera;
                    if (breakable.useComboMult)
                    {
                        nGo.GetComponentInChildren<MultColor>().setText(scorepointstohit2, Combo_Mult);
                    }
                    else
                    {
                        nGo.GetComponentInChildren<MultColor>().setTextNoMult(scorepointstohit2);
                    }
                    // Breakable pop-ups sit at the hit point rather than at the object's pivot.
                    nGo.transform.position = hit.point + MainCamera.transform.forward * -2f;
                    
                    // The pop-up shows the base points and the multiplier, while the score gains
                    // the multiplied total; breakables never change Combo_Mult.
                    if (breakable.useComboMult)
                    {
                        scorepointstohit2 *= Combo_Mult;
                    }
                    breakable.Hit();
                    Singleton<GameRoot>.Instance.score += scorepointstohit2;
                    uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
                }
                else if (hit.transform.gameObject.GetComponent<sklBreakable>() != null)
                {
                    sklBreakable part = hit.transform.gameObject.GetComponent<sklBreakable>();
                    int scorepointstohit2 = part.pointsPerHit;

                    GameObject nGo = Instantiate(Resources.Load("hitInfo3d")) as GameObject;
                    float ndist = hit.distance - 5.0f;
                    if (ndist < 1.0f)
                    {
                        ndist = 1.0f;
                    }
                    float nscale = 0.08f + ndist / 3000f;
                    nGo.transform.localScale = new Vector3(nscale, nscale, nscale);
                    nGo.GetComponent<faceTheCamera>().cam = MainCamera;
                    if (part.useComboMult)
                    {
                        nGo.GetComponentInChildren<MultColor>().setText(scorepointstohit2, Combo_Mult);
                    }
                    else
                    {
                        nGo.GetComponentInChildren<MultColor>().setTextNoMult(scorepointstohit2);
                    }
                    nGo.transform.position = hit.point + MainCamera.transform.forward * -2f;

                    if (part.useComboMult)
                    {
                        scorepointstohit2 *= Combo_Mult;
                    }
                    // The increase comes after the multiplication, so it only affects later hits.
                    if (part.increaseComboMult)
                        Combo_Mult++;

                    part.Hit();
                    Singleton<GameRoot>.Instance.score += scorepointstohit2;
                    uiPoints.text = Singleton<GameRoot>.Instance.score.ToString();
                }
                else
                {
                    // Any other object counts as a miss: the ricochet plays at the hit distance
                    // and the combo resets.
                    Singleton<GameRoot>.Instance.SND.PlayBulletRicochetSound(hit.distance);
                    Combo_Mult = 1;
                }
            }
			else{
				// When nothing is hit within 1000 units, the ricochet plays as if 100 units away.
				Singleton<GameRoot>.Instance.SND.PlayBulletRicochetSound(100);
				Combo_Mult=1;
			}
        }
		// Runs every frame, paused or not, so the fade timer keeps running.
		UpdateTxtCombo ();
    }
}
