/*
 * Signs the local user into the platform game service through Unity's Social API, then hands
 * control to ServerController to check the account ID. A failed sign-in retries after one second.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameServiceController : MonoBehaviour
{
	public bool isLoginIn;
	public static GameServiceController _instance;
	void Awake()
	{
		_instance = this;
	}

	void Init()
	{
	}

	public void StartConnection()
	{
		LoginToGameService();
	}
	public void ReconnectToGameService()
	{
		if (Social.localUser.authenticated)
		{
			isLoginIn = true;

			ServerController.Instance.ConnectPhase2();
		}
	}

	void TryReconnect()
	{
		LoginToGameService(true);
	}

	/// <summary>
	/// Sign-in is attempted only when ForcedConnect is true. With the default, as StartConnection
	/// uses, an already-authenticated user just has the ID checked and an unauthenticated one gets
	/// nothing.
	/// </summary>
	public void LoginToGameService(bool ForcedConnect = false)
	{
		Init();

		if (!Social.localUser.authenticated && ForcedConnect)
		{
			ScreenLoader.Instance.SetActive(true);

			Social.localUser.Authenticate((bool success) =>
			{
				if (success)
				{
					isLoginIn = true;
					ServerController.Instance.checkGooglePlayID();

					LogController.Log("Google Play Connected", LogController.LogType.Info);
					ScreenLoader.Instance.SetActive(false);
				}
				else
				{
					isLoginIn = false;
					// TryReconnect forces the connection again, so failures repeat every second
					// until sign-in succeeds.
					Invoke("TryReconnect", 1f);
					LogController.Log("LoginToGameService failed. ", LogController.LogType.Error);
					ScreenLoader.Instance.SetActive(false);
				}
			});
		}
		else if (Social.localUser.authenticated)
		{
			ServerController.Instance.checkGooglePlayID();
		}

		// Runs immediately, before the asynchronous sign-in callback reports back.
		Interface.Instance.Chat.SetActive(true);
	}


	public void ShowAchievements()
	{
	}
}
