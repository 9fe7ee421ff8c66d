/*
 * Logs in to Facebook with the public_profile permission, first initialising the SDK when needed;
 * on success it stores the user id in the player data and saves it.
 */
using UnityEngine;
using System.Collections.Generic;

public class FBManager : MonoBehaviour {
	public MainBoard mainBoard;
	
	public void openFBLogin() {
		if (!FB.IsInitialized) {
			FB.Init(loginFB);
		} else {
			loginFB();
		}
	}
	
	void loginFB() {
		FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, onLoggedIn);
	}
	
	void onLoggedIn(ILoginResult p_result) {
		if (p_result.Error != null || !FB.IsLoggedIn) {
			return;
		}
		mainBoard.playerData.fbUserId = p_result.AccessToken.UserId;
		mainBoard.savePlayerData();
	}
}
