using UnityEngine;

/// <summary>
/// The options screen: the switch named "Sound" turns the sound on or off, "Shadow" the shadow.
/// The choice takes effect at once and is saved for the next start.
/// </summary>
[System.Serializable]
public class Options : MonoBehaviour
{
	public TouchScript touchScr;

	public virtual void Activate(string option)
	{
		SetOption(option, true);
	}

	public virtual void Deactivate(string option)
	{
		SetOption(option, false);
	}

	public virtual void SetOption(string option, bool on)
	{
		if (option == "Sound")
		{
			touchScr.useSound = on;
			AudioListener.pause = !on;
			PlayerPrefs.SetInt("useSound", on ? 1 : 0);
		}
		else if (option == "Shadow")
		{
			touchScr.useShadow = on;
			touchScr.shadowCaster.SetActive(on);
			PlayerPrefs.SetInt("useShadow", on ? 1 : 0);
		}
	}
}
