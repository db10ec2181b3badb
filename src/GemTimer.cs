/*
 * Keeps a regenerating gem balance and the countdown to the next gem, anchored to time fetched
 * from a web endpoint rather than the device clock. Recalculation needs two inputs, the current
 * server time from getServerTime and the saved last-gem time, countdown and count from
 * setGvarsLastLeftandNBGem; whichever arrives second runs loadGvarsData, which credits gems for
 * the gap and sets Gready. Afterwards updateGCurTime ticks the countdown, LeavingApp saves it,
 * CameBackInApp restores it and refetches time, and every spend or add stores the count under
 * GNbGem.
 */
using System;
using System.Net;
using System.IO;
using System.Text;
using UnityEngine;

public class GemTimer : MonoBehaviour {
	public int nbGem;
	/// <summary>
	/// True after loadGvarsData has run; until then the time getters return empty strings or local
	/// time.
	/// </summary>
	public bool Gready;
	public bool Ginitialized;
	private int GlastYear;
	private int GlastMonth;
	private int GlastDay;
	private int GlastHour;
	private int GlastMin;
	private int GlastSec;
	private int GcurYear;
	private int GcurMonth;
	private int GcurDay;
	private int GcurHour;
	private int GcurMin;
	private int GcurSec;
	public int GleftMin;
	public int GleftSec;
	/// <summary>
	/// These two flags record which of the two inputs has arrived since the last reset.
	/// </summary>
	private bool lastDataUpdated;
	private bool curDataUpdated;
	/// <summary>
	/// Unscaled time when the server response was read; the seconds since then are added to the
	/// stored server time to get the current server time.
	/// </summary>
	private float serverTimeFetchedAt;
	#region initializing
	void Awake() {
		serverTimeFetchedAt = 0.0f;
		Gready = false;
		Ginitialized = false;
		lastDataUpdated = false;
		curDataUpdated = false;
		initGvars ();
		// Only the current time is known here, so loadGvarsData waits for
		// setGvarsLastLeftandNBGem.
		getServerTime ();
	}
    public void refreshServerTime()
    {
        getServerTime();
    }
	#endregion

	#region Save and Load
	public void LeavingApp() {
		// State is saved only once ready; otherwise the empty GIdleLastGem makes the next
		// CameBackInApp skip its restore.
		if (Gready) {
			PlayerPrefs.SetString ("GIdleLastGem", getNowTimeBasedOnServer ());
			PlayerPrefs.SetString ("GIdleLeft", getLeftTimeString ());
            PlayerPrefs.SetInt("GIdleNBGem", nbGem);
		}
		else
			PlayerPrefs.SetString ("GIdleLastGem", string.Empty);
	}
	public void CameBackInApp() {
		string tmp1 = PlayerPrefs.GetString ("GIdleLastGem");
		string tmp2 = PlayerPrefs.GetString ("GIdleLeft");
        // The count is the one LeavingApp saved under "GIdleNBGem".
        int tmp3 = PlayerPrefs.GetInt("GIdleNBGem");
		// Restoring needs both inputs from a previous load and non-empty saved strings. Clearing
		// Gready lets initGvars reset, the saved values become one input and the refetched server
		// time the other, which triggers loadGvarsData.
		if (lastDataUpdated && curDataUpdated && tmp1 != null && tmp1 != string.Empty && tmp2 != null && tmp2 != string.Empty) {
			Gready = false;
			Ginitialized = false;
			lastDataUpdated = false;
			curDataUpdated = false;
			initGvars ();
            setGvarsLastLeftandNBGem(tmp1, tmp2, tmp3);
			getServerTime ();
		}
	}
#endregion

	#region GIdle Internal vars
	void initGvars() {
		// Guarded by Gready so a ready state is never reset; nbGem starts from GNbGem, which reads
		// 0 when unset.
		if (!Gready) {
			Gready = false;
			GlastYear = 2016;
			GlastMonth = 01;
			GlastDay = 6;
			GlastHour = 12;
			GlastMin = 0;
			GlastSec = 0;
			GcurYear = 2016;
			GcurMonth = 01;
			GcurDay = 6;
			GcurHour = 12;
			GcurMin = 0;
			GcurSec = 0;
			GleftMin = GC.GEMS_GEN_MIN;
			GleftSec = GC.GEMS_GEN_SEC;
			nbGem = PlayerPrefs.GetInt ("GNbGem");
            Ginitialized = true;
		}
	}
	public void updateLast(string nowT) {
		// Ignored until the saved-state input has arrived. Expects Y:M:D:h:m:s as built by
		// getNowTimeBasedOnServer; fewer parts leave later fields unchanged, extra parts are
		// ignored, and a non-numeric part makes Int32.Parse throw.
		if (lastDataUpdated) {
			int i = 0;
			string[] NOWtoSET = nowT.Split (':');
			foreach (string pos in NOWtoSET) {
				if (i == 0) {
					GlastYear = Int32.Parse (pos);
				} else if (i == 1) {
					GlastMonth = Int32.Parse (pos);
				} else if (i == 2) {
					GlastDay = Int32.Parse (pos);
				} else if (i == 3) {
					GlastHour = Int32.Parse (pos);
				} else if (i == 4) {
					GlastMin = Int32.Parse (pos);
				} else if (i == 5) {
					GlastSec = Int32.Parse (pos);
				}
				i++;
			}
		}
	}
    public void setGvarsLastLeftandNBGem(string Last, string Left, int gems)
    {
        int i = 0;
        string[] LASTtoSET = Last.Split(':');
        foreach (string pos in LASTtoSET)
        {
            if (i == 0)
            {
                GlastYear = Int32.Parse(pos);
            }
            else if (i == 1)
            {
                GlastMonth = Int32.Parse(pos);
            }
            else if (i == 2)
            {
                GlastDay = Int32.Parse(pos);
            }
            else if (i == 3)
            {
                GlastHour = Int32.Parse(pos);
            }
            else if (i == 4)
            {
                GlastMin = Int32.Parse(pos);
            }
            else if (i == 5)
            {
                GlastSec = Int32.Parse(pos);
            }
            i++;
        }
        i = 0;
        // Left is mm:ss from getLeftTimeString, so 07:05 gives 7 minutes and 5 seconds.
        string[] LEFTtoSET = Left.Split(':');
        foreach (string pos in LEFTtoSET)
        {
            if (i == 0)
            {
                GleftMin = Int32.Parse(pos);
            }
            else if (i == 1)
            {
                GleftSec = Int32.Parse(pos);
            }
            i++;
        }
        nbGem = gems;
        lastDataUpdated = true;
        if (curDataUpdated)
            loadGvarsData();
    }
	private void setGvarsCur(string Cur) {
		int i = 0;
		string[] CURtoSET = Cur.Split (':');
		foreach (string pos in CURtoSET) {
			if (i == 0) {
				GcurYear = Int32.Parse(pos);
			} else if (i == 1) {
				GcurMonth = Int32.Parse (pos);
			} else if (i == 2) {
				GcurDay = Int32.Parse (pos);
			} else if (i == 3) {
				GcurHour = Int32.Parse (pos);
			} else if (i == 4) {
				GcurMin = Int32.Parse (pos);
			} else if (i == 5) {
				GcurSec = Int32.Parse (pos);
			}
			i++;
		}
		curDataUpdated = true;
		if (lastDataUpdated)
			loadGvarsData ();
	}
	private void loadGvarsData() {
		DateTime Last = new DateTime (GlastYear, GlastMonth, GlastDay, GlastHour, GlastMin, GlastSec);
		DateTime Cur = new DateTime (GcurYear, GcurMonth, GcurDay, GcurHour, GcurMin, GcurSec);
		TimeSpan ts2 = Cur - Last;
		double diffSec = ts2.TotalSeconds;
		// One gem per 600 seconds while more than 600 remain, up to the cap: a 1900-second gap
		// from 3 gems gives 6 and leaves 100 seconds.
		while (nbGem < GC.GEMS_LIMIT && diffSec > 600) {
			nbGem++;
			diffSec -= 600;
		}

		if (nbGem >= GC.GEMS_LIMIT) {
			// At the cap the countdown is zeroed; the next tick in updateGCurTime wraps it to a
			// full interval without adding a gem.
			GleftMin = 0; GleftSec = 0;
		} else {
			// The remainder splits into whole minutes and seconds: 100 seconds gives 1 minute and
			// 40 seconds.
			int diffMin = (int)(diffSec / 60);
			diffSec -= diffMin * 60;
			int diffSecInt = (Int32)diffSec;
			while (diffMin > GC.GEMS_GEN_MIN && nbGem < GC.GEMS_LIMIT) {
				nbGem++;
				diffMin -= GC.GEMS_GEN_MIN;
			}
			if (nbGem >= GC.GEMS_LIMIT) {
				GleftMin = GC.GEMS_GEN_MIN; GleftSec = GC.GEMS_GEN_SEC;
			} else {
				// The rest of the gap comes off the countdown, borrowing a minute for each
				// negative 60 seconds; if minutes still drop below zero, one more gem is credited
				// and a full interval added back.
				GleftMin -= diffMin;
				GleftSec -= diffSecInt;

				while (GleftSec < 0) {
					GleftMin--;
					GleftSec += 60;
				}

				if (GleftMin < 0) {
					nbGem++;
					GleftMin += GC.GEMS_GEN_MIN;
				}
			}
		}
		// Gready must be true before getNowTimeBasedOnServer runs below, or it would return an
		// empty string for updateLast to parse.
		Gready = true;
		Ginitialized = true;
		PlayerPrefs.SetInt ("GNbGem", nbGem);
		updateLast (getNowTimeBasedOnServer ());
	}
    #endregion

	#region Update for counting down
    /// <summary>
    /// Static accumulator of fractional seconds shared by every GemTimer, so partial frame times
    /// carry into later calls.
    /// </summary>
    private static float secTdif = 0;
	public void updateGCurTime(float tpass) {
        secTdif += tpass;
        // Each whole accumulated second ticks once: three calls of 0.4 s give one tick on the
        // third and leave 0.2.
        while (secTdif >= 1.0f)
        {
            GleftSec--;
            secTdif -= 1.0f;
        }

		if (GleftSec < 0) {
			GleftSec += 60;
			GleftMin--;
		}
		// When the countdown runs out, a gem is added and saved only below the cap, and the
		// countdown restarts either way.
		if (GleftMin < 0) {
			if (nbGem < GC.GEMS_LIMIT) {
				nbGem++;
				PlayerPrefs.SetInt ("GNbGem", nbGem);
			}
			GleftMin = GC.GEMS_GEN_MIN;
			GleftSec = GC.GEMS_GEN_SEC;
		}
	}
    #endregion

	#region Time grabber
	private void getServerTime() {
		// The request is synchronous, so Awake and CameBackInApp wait for it; only an OK response
		// reaches setGvarsCur.
		var request = (HttpWebRequest)WebRequest.Create("http://game-site.example/time.php");

		request.Method = "GET";

		using (var webResponse = request.GetResponse())
		{
			using (var webStream = webResponse.GetResponseStream())
			{
				using (var reader = new StreamReader(webStream))
				{
					var httpStatusCode = ((HttpWebResponse)webResponse).StatusCode;
					var response = reader.ReadToEnd();
                    serverTimeFetchedAt = Time.unscaledTime;
					if (httpStatusCode == HttpStatusCode.OK) {
						setGvarsCur (response);
					}
                }
			}
		}
	}
	#endregion

	#region public Functions
    public void AddGemWithLimitAndSave(int val)
    {
        nbGem += val;
        // Caps at GC.GEMS_LIMIT, while AddGemNoLimitAndSave lets the balance go above it.
        if (nbGem > GC.GEMS_LIMIT)
            nbGem = GC.GEMS_LIMIT;
        PlayerPrefs.SetInt("GNbGem", nbGem);
        updateLast(getNowTimeBasedOnServer());
        GameRoot.Instance.USR.SaveUserJSon(false);
    }
    public void AddGemNoLimitAndSave(int val)
    {
        nbGem += val;
        PlayerPrefs.SetInt("GNbGem", nbGem);
        updateLast(getNowTimeBasedOnServer());
        GameRoot.Instance.USR.SaveUserJSon(false);
    }
    public void useOneGem() {
		// Spending from a full balance restarts the countdown at a full interval, since at the cap
		// it only cycles without producing gems.
		if (nbGem == GC.GEMS_LIMIT) {
			GleftMin = GC.GEMS_GEN_MIN;
			GleftSec = GC.GEMS_GEN_SEC;
		}
		nbGem--;
		updateLast (getNowTimeBasedOnServer());
		PlayerPrefs.SetInt ("GNbGem", nbGem);
        GameRoot.Instance.USR.SaveUserJSon(false);
    }
	public string getLeftTimeString() { return string.Empty + GleftMin.ToString ("00") + ":" + GleftSec.ToString ("00"); }
	public string getLastGemDateString() { return string.Empty + GlastYear + ":" + GlastMonth + ":" + GlastDay + ":" + GlastHour + ":" + GlastMin + ":" + GlastSec; }
	/// <summary>
	/// Stored server time plus unscaled seconds since the fetch, so changes to the device clock do
	/// not shift it.
	/// </summary>
	public string getNowTimeBasedOnServer(){
		if (Gready) {
			DateTime tmp = new DateTime (GcurYear, GcurMonth, GcurDay, GcurHour, GcurMin, GcurSec);
            double tdif = Time.unscaledTime - serverTimeFetchedAt;
            tmp = tmp.AddSeconds(tdif);
			return string.Empty + tmp.Year + ":" + tmp.Month + ":" + tmp.Day + ":" + tmp.Hour + ":" + tmp.Minute + ":" + tmp.Second;
		}
		return string.Empty;
	}
	/// <summary>
	/// Same extrapolated server time, as ten zero-padded digits MMDDhhmmss, or empty before ready.
	/// </summary>
	public string getMDMS(){
		if (Gready) {
			DateTime tmp = new DateTime (GcurYear, GcurMonth, GcurDay, GcurHour, GcurMin, GcurSec);
            double tdif = Time.unscaledTime - serverTimeFetchedAt;
            tmp = tmp.AddSeconds(tdif);
            return string.Empty + tmp.Month.ToString("00") + tmp.Day.ToString("00") + tmp.Hour.ToString("00") + tmp.Minute.ToString("00") + tmp.Second.ToString("00");
		}
		return string.Empty;
	}
	public string getYMDHMS(){
		if (Gready) {
			DateTime tmp = new DateTime (GcurYear, GcurMonth, GcurDay, GcurHour, GcurMin, GcurSec);
            double tdif = Time.unscaledTime - serverTimeFetchedAt;
            tmp = tmp.AddSeconds(tdif);
            // Substring(2) keeps the last two digits of a four-digit year, giving a twelve-digit
            // YYMMDDhhmmss string.
            string Y2 = tmp.Year.ToString().Substring(2);
			return Y2 + tmp.Month.ToString("00") + tmp.Day.ToString("00") + tmp.Hour.ToString("00") + tmp.Minute.ToString("00") + tmp.Second.ToString("00");
		}
		// Before the state is ready, the device's local clock is used instead of server time.
		DateTime now = DateTime.Now;
		string Y22 = now.Year.ToString().Substring(2);
		return Y22 + now.Month.ToString("00") + now.Day.ToString("00") + now.Hour.ToString("00") + now.Minute.ToString("00") + now.Second.ToString("00");
	}
    #endregion

}
