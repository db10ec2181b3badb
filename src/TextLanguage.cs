/*
 * Keeps the current language code and the TextLN table that serves localized strings by integer
 * key. Any code other than US, FR or CN falls back to US. The table is rebuilt only when the code
 * changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TextLanguage : MonoBehaviour
{
	
	private String CurrentLn;
	TextLN tln;
	
	void clearTln()
	{
		tln = null;
	}
	
	void loadTln()
	{
		if (CurrentLn == "US") tln = new TextLN_US();
		else if (CurrentLn == "FR") tln = new TextLN_FR();
		else if (CurrentLn == "CN") tln = new TextLN_CN();
		else tln = new TextLN_US();
	}
	
	public void setCurrentLn(String ln)
	{
		// An unknown code still differs from the current one, so it clears and reloads the US
		// table.
		if (ln != CurrentLn)
		{
			clearTln();
			if (ln == "US") CurrentLn = "US";
			else if (ln == "FR") CurrentLn = "FR";
			else if (ln == "CN") CurrentLn = "CN";
			else CurrentLn = "US";
			loadTln();
		}
	}
	
	public string getTextFor(int key)
	{
		// Returns an empty string if no table has been loaded.
		if (tln != null) return tln.getText(key);
		return string.Empty;
	}
	
	void Awake()
	{
		CurrentLn = "US";
		loadTln();
	}
	
}
