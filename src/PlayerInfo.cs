using UnityEngine;
using UnityEngine.UI;
using System.Text;
using SimpleJSON;

/// <summary>
/// The player's account on "GUIObject": name, Facebook data and the subscription popup that
/// creates the account.
/// </summary>
public class PlayerInfo : MonoBehaviour {

	public static string serviceId = string.Empty;
	public static string fbData = string.Empty;
	public static string userDrasarexName = string.Empty;
	// Nom Play Games, proposé dans le popup d'inscription
	public static string userDrasarexTempName = string.Empty;

	public static int isSubscribeWithFbData {
		get { return PlayerPrefs.GetInt("isSubscribeWithFbData", 0); }
		set { PlayerPrefs.SetInt("isSubscribeWithFbData", value); }
	}

	// True while the player has no account.
	public bool needSubscribe {
		get { return SmartConfigConnections.isSubscribe != 1; }
	}

	public Text mmNameLabel;

	//Popup d'inscription
	public GameObject subscribePopup;
	public InputField subscribeNameInput;
	public InputField subscribeMailInput;

	void Start() {
		subscribePopup.SetActive(false);

		if(!needSubscribe) {
			userDrasarexName = SmartConfigConnections.instance.namePlayer;
			mmNameLabel.text = userDrasarexName;
		}
	}

	/// <summary>
	/// PHP serialize of a flat JSON object, every key and value as a string:
	/// {"0":"1","1":"2"} gives a:2:{s:1:"0";s:1:"1";s:1:"1";s:1:"2";}.
	/// </summary>
	public static string SerializeFBData(string json) {
		JSONNode node = JSON.Parse(json);
		StringBuilder serialized = new StringBuilder("a:" + node.Count + ":{");

		foreach(string key in node.Keys) {
			serialized.Append(SerializeString(key));
			serialized.Append(SerializeString(node[key].Value));
		}

		serialized.Append("}");
		return serialized.ToString();
	}

	// PHP counts the bytes of the string.
	static string SerializeString(string s) {
		return "s:" + Encoding.UTF8.GetByteCount(s) + ":\"" + s + "\";";
	}

	// Opened instead of the score screen at the end of a game, while the player has no account.
	public void SubscribePopupToUserDrasarex() {
		subscribeNameInput.text = userDrasarexTempName;
		subscribePopup.SetActive(true);
	}

	public void SubscribeConfirmOnClick() {
		if(string.IsNullOrEmpty(subscribeNameInput.text))
			return;

		userDrasarexName = subscribeNameInput.text;
		subscribePopup.SetActive(false);

		// The server's answer saves the account and pushes the high score.
		EditableValues.smartConfig.CreateUserDrasarex(userDrasarexName, subscribeMailInput.text);

		GameLoader.guiController.EndScreenPrintScore();
	}

	public void SubscribeCloseOnClick() {
		subscribePopup.SetActive(false);

		GameLoader.guiController.EndScreenPrintScore();
	}
}
