/*
 * Signs the device's player in to GameSparks, registers it if the account is unknown, and then
 * pushes the locally stored profile and fetches version data and leaderboards. Awake starts a
 * chain of callbacks: authentication succeeds, the player is saved, and only after that save
 * succeeds does LeaderManager resync every leaderboard. Login and registration use the device
 * identifier as the user name and derive the password from it with RC4Encrypt. The GameSparks
 * player id from the latest successful login or registration goes into a static field and into
 * PlayerPrefs, where GetMySparksId reads it. Several methods wait for SDK availability or
 * authentication by assigning the SDK's single callback slot, so a later assignment replaces an
 * earlier one.
 */
using UnityEngine;
using System.Collections;
using GameSparks.Api.Responses;
using GameSparks.Api.Requests;
using System;
using System.Collections.Generic;
using GameSparks.Core;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameSparksManager : Singleton<GameSparksManager> {
	/// <summary>
	/// Set once in Awake from DeviceUniqueIdentifier.Id; it is the account name for login and
	/// registration and also feeds the password derivation.
	/// </summary>
	string userName;

	/// <summary>
	/// Built lazily on the first SavePlayer(name, xu, avatarId) call and reused by later calls; it
	/// only logs the outcome.
	/// </summary>
	private static Action<LogEventResponse> scorePostedCallback;
	/// <summary>
	/// Built once and kept across instances, so every later Awake passes the same delegate to
	/// SavePlayer.
	/// </summary>
	private static Action syncAllLeadersAction;

	// Use this for initialization
	private void Awake () {
		userName = DeviceUniqueIdentifier.Id;
		// The lambda runs only after a login succeeds, either directly or after registering an
		// unrecognised account.
		PlayerAuthentication(delegate {
		    Debug.Log ("Wait to sync all------------------------");
		    if (syncAllLeadersAction == null)
		    {
		        syncAllLeadersAction = delegate {
		            if (LeaderManager.Instance != null) {
		                LeaderManager.Instance.SyncAllLeader ();
		            }
		        };
		    }
		    // The leaderboard sync is the success callback of the save, so the leaderboards are
		    // read only after this player's XU, name and avatar have been posted.
		    this.SavePlayer(syncAllLeadersAction, null);
		    this.CheckUpdateVersion(null, null);
		});
	}
		
	/// <summary>
	/// Runs action at once if the SDK is available; otherwise it replaces the SDK's availability
	/// handler with one that re-enters this method and checks again.
	/// </summary>
	public void WaitAvailableAction (Action action) {
		if (GameSparks.Core.GS.Available) {
			action.Invoke ();
		} else {
			GameSparks.Core.GS.GameSparksAvailable = (available) => {
				WaitAvailableAction (action);
			};	
		}
	}
		
	public void WaitAuthenticationAction (Action action) {
		if (GameSparks.Core.GS.Authenticated) {
			action.Invoke ();
		} else {
			// The handler retries only when the SDK reports authenticated; otherwise it stays
			// assigned, so the next authentication notification tries again.
			GameSparks.Core.GS.GameSparksAuthenticated = delegate(string authentication) {
				if (GameSparks.Core.GS.Authenticated) {
					WaitAuthenticationAction (action);
				}
			};
		}
	}

	public void PlayerAuthentication (Action success = null, bool ReAuthentication = false) {
		// The password is a pure function of the user name: Base64 of its UTF-8 bytes, RC4 with
		// the key userName + "!", then Base64 again, so the same device always sends the same
		// credentials.
		new AuthenticationRequest ()
			.SetUserName (userName)
			.SetPassword (RC4Encrypt (Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (userName)), userName + "!", true))
			.Send ((response) => {
				HandleLog("PlayerAuthentication.JSON:" + response.JSONString);
				HandleLog("PlayerAuthentication.HasErrors:" + response.HasErrors);
				HandleLog("PlayerAuthentication.UserId:" + response.UserId);
				if (response.HasErrors) {
					// Only the two listed DETAILS values are handled; any other error leaves
					// success uninvoked.
					switch (response.Errors.GetString("DETAILS")) {
					case "UNRECOGNISED":
						// Registers with display name "-" and hands success on, so the
						// registration path ends in a second login that calls it.
						RegisterPlayer (userName, "-", success);
						break;
					case "LOCKED":
						NotiBoard.OpenNoti ("Cảnh báo", "Đăng nhập sai liên tục!", null);
						break;
					}
				} else {
					// success is invoked before myId and the "myId" pref are updated with the new
					// UserId.
					if (success != null)
						success.Invoke ();
					myId = response.UserId;
						PlayerPrefs.SetString ("myId", myId);
						PlayerPrefs.Save ();
				}
			});
	}

	/// <summary>
	/// Registers with the field userName and display name "-", stores the new id on success and
	/// does not log in afterwards.
	/// </summary>
	private void RegisterPlayer () {
		new RegistrationRequest ()
			.SetDisplayName("-")
			.SetUserName(userName)
			.SetPassword(RC4Encrypt (Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (userName)), userName + "!", true))
			.Send((response) => {
				HandleLog("RegisterPlayer.JSON:" + response.JSONString);
				HandleLog("RegisterPlayer.HasErrors:" + response.HasErrors);
				HandleLog("RegisterPlayer.UserId:" + response.UserId);
				if (!response.HasErrors) {
					myId = response.UserId;
						Debug.Log ("Change my id: " + myId);
						PlayerPrefs.SetString ("myId", myId);
						PlayerPrefs.Save ();
				}
			});
	}
		
	/// <summary>
	/// The userName parameter hides the field, so the caller's name is the one registered and used
	/// for the login that follows.
	/// </summary>
	private void RegisterPlayer (string userName, String displayName, Action done) {
		new RegistrationRequest ()
			.SetDisplayName(displayName)
			.SetUserName(userName)
			.SetPassword(RC4Encrypt (Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (userName)), userName + "!", true))
			.Send((response) => {
				HandleLog("RegisterPlayer.JSON:" + response.JSONString);
				HandleLog("RegisterPlayer.HasErrors:" + response.HasErrors);
				HandleLog("RegisterPlayer.UserId:" + response.UserId);
				// The follow-up login is sent whatever the registration response was, before this
				// response's UserId is stored.
				PlayerAuthentication (userName, done);
				if (!response.HasErrors) {
					myId = response.UserId;
						Debug.Log ("Change my id: " + myId);
						PlayerPrefs.SetString ("myId", myId);
						PlayerPrefs.Save ();
				}
			});
	}
		
	public void PlayerAuthentication (string userName, Action done) {
		new AuthenticationRequest ()
			.SetUserName (userName)
			.SetPassword (RC4Encrypt (Convert.ToBase64String (System.Text.Encoding.UTF8.GetBytes (userName)), userName + "!", true))
			.Send ((response) => {
				HandleLog("PlayerAuthentication.JSON:" + response.JSONString);
				HandleLog("PlayerAuthentication.HasErrors:" + response.HasErrors);
				HandleLog("PlayerAuthentication.UserId:" + response.UserId);
				// done runs before the error check, so it is called whether or not this login
				// succeeded.
				done.Invoke();
				if (!response.HasErrors) {
					myId = response.UserId;
						Debug.Log ("Change my id: " + myId);
						PlayerPrefs.SetString ("myId", myId);
						PlayerPrefs.Save ();
				}
			});
	}

	/// <summary>
	/// Attributes are sent as strings; newlines are removed from the name before sending.
	/// </summary>
	public void SavePlayer (string name, long xu, int avatarId) {
		LogEventRequest request = new LogEventRequest ().SetEventKey ("SAVE_PLAYER")
			.SetEventAttribute ("XU", xu.ToString ())
			.SetEventAttribute ("NAME", name.Replace("\n", string.Empty))
			.SetEventAttribute ("AVATAR_ID", avatarId.ToString ());
		// Created only once; all later calls send with the same logging delegate.
		if (scorePostedCallback == null) {
			scorePostedCallback = delegate(LogEventResponse response) {
				if (!response.HasErrors) {
					Debug.Log ("Score Posted Successfully...");
				} else {
					Debug.Log ("Error Posting Score...");
				}
			};
		}
		request.Send (scorePostedCallback);
	}

	/// <summary>
	/// Does nothing if already authenticated; if the SDK is not yet available it sets the
	/// availability handler to call this method again.
	/// </summary>
	private void DeviceAuthentication () {
		if (GameSparks.Core.GS.Available && !GameSparks.Core.GS.Authenticated) {
			new GameSparks.Api.Requests.DeviceAuthenticationRequest ()
				.Send ((response) => {
					HandleLog("DeviceAuthenticationRequest.JSON:" + response.JSONString);
					HandleLog("DeviceAuthenticationRequest.HasErrors:" + response.HasErrors);
					HandleLog("DeviceAuthenticationRequest.UserId:" + response.UserId);
					if (!response.HasErrors) {
						myId = response.UserId;
							Debug.Log ("Change my id: " + myId);
							PlayerPrefs.SetString ("myId", myId);
							PlayerPrefs.Save ();
					}
				});
		} else if (!GameSparks.Core.GS.Authenticated) {
			GameSparks.Core.GS.GameSparksAvailable = (available) => {
				DeviceAuthentication ();
			};	
		}
	}
		
	/// <summary>
	/// Posts the profile saved in ObscuredPrefs under "playerXu", "playerName" and "idAvatar", then
	/// invokes the callback that matches the response.
	/// </summary>
	public void SavePlayer (System.Action actionSuccess = null, System.Action actionFailed = null) {
		new LogEventRequest ().SetEventKey ("SAVE_PLAYER")
			.SetEventAttribute ("XU", ObscuredPrefs.GetLong ("playerXu").ToString())
			.SetEventAttribute ("NAME", ObscuredPrefs.GetString ("playerName").Replace("\n", string.Empty))
			.SetEventAttribute ("AVATAR_ID", ObscuredPrefs.GetInt ("idAvatar").ToString())
			.Send (delegate(LogEventResponse response) {
			if (!response.HasErrors) {
				Debug.Log("Score Posted Successfully...");
				if (actionSuccess != null) 
					actionSuccess.Invoke();
			} else {
				Debug.Log("Error Posting Score..." + response.Errors.ToString());
				if (actionFailed != null) 
					actionFailed.Invoke();
			}
		});
	}
		
	/// <summary>
	/// Copies the platform versions and feature text from the response's script data into
	/// PlayerPrefs.
	/// </summary>
	public void CheckUpdateVersion (System.Action actionSuccess = null, System.Action actionFailed = null) {
		new LogEventRequest ().SetEventKey ("UPDATE_VERSION")
			.Send (delegate(LogEventResponse response) {
			if (!response.HasErrors) {
				// An exception while reading or storing these values is only logged, and
				// actionSuccess still runs afterwards.
				try {
					String nowVersionAndroid = response.ScriptData.GetString("nowVersionAndroid");
					String nowVersionIOS = response.ScriptData.GetString("nowVersionIOS");
					String newFeatures = response.ScriptData.GetString("newFeatures");
					PlayerPrefs.SetString("nowVersionAndroid", nowVersionAndroid);
					PlayerPrefs.SetString("nowVersionIOS", nowVersionIOS);
					PlayerPrefs.SetString("newFeatures", newFeatures);
					PlayerPrefs.Save();
					Debug.Log("Now Version Android: " + nowVersionAndroid);
					Debug.Log("Now Version IOS: " + nowVersionIOS);
					Debug.Log("Now Version features: " + newFeatures);
				} catch (Exception e) {
					Debug.Log("Error format version: " + e);
				}
				if (actionSuccess != null) 
					actionSuccess.Invoke();
			} else {
				Debug.Log("Error Posting Score..." + response.Errors);
				if (actionFailed != null) 
					actionFailed.Invoke();
			}
		});
	}

	/// <summary>
	/// Sends the "fix_game" event and only reports success or failure through the callbacks; the
	/// response carries no data that is read.
	/// </summary>
	public void SpecialVersion (System.Action actionSuccess = null, System.Action actionFailed = null) {
		new LogEventRequest ().SetEventKey ("fix_game")
			.Send (delegate(LogEventResponse response) {
			if (!response.HasErrors) {
				try {
					Debug.Log("Special Complete");
				} catch (Exception e) {
					Debug.Log("Error format version: " + e);
				}
				if (actionSuccess != null) 
					actionSuccess.Invoke();
			} else {
				Debug.Log("Error Posting Score..." + response.Errors);
				if (actionFailed != null) 
					actionFailed.Invoke();
			}
		});
	}

	/// <summary>
	/// Both cases retry from the authentication handler when the player is not yet authenticated,
	/// replacing any handler set there before.
	/// </summary>
	public void SyncLeader (TypeLeader typeLeader, Action<SortedDictionary<int, LeaderBoard>, TypeLeader> actionSuccess = null, System.Action actionFailed = null) {
		switch (typeLeader) {
		case TypeLeader.Top:
			if (GameSparks.Core.GS.Authenticated) {
				new GameSparks.Api.Requests.LeaderboardDataRequest()
				.SetLeaderboardShortCode("LEADERBOARD")
				.SetEntryCount(100)
				.Send((response) => {
					if (!response.HasErrors) {
						// SortedDictionary keeps entries in ascending key order; keys are the
						// server ranks, so a repeated rank overwrites the earlier entry.
						SortedDictionary<int, LeaderBoard> cacheLeaderBoard = new SortedDictionary<int, LeaderBoard>();
						foreach(var entry in response.Data) {
							int rank = (int)entry.Rank.Value;
							cacheLeaderBoard[rank] = new LeaderBoard();
							cacheLeaderBoard[rank].DisplayName = entry.JSONData ["NAME"].ToString();
							cacheLeaderBoard[rank].ChipPlayer = entry.GetNumberValue ("XU").Value;
							cacheLeaderBoard[rank].AvatarID = (int)entry.GetNumberValue ("AVATAR_ID").Value;
							cacheLeaderBoard[rank].Rank = rank;
							cacheLeaderBoard[rank].UserId = entry.UserId;
						}
						// An empty leaderboard calls neither callback.
						if (actionSuccess != null && cacheLeaderBoard.Count > 0)
							actionSuccess.Invoke (cacheLeaderBoard, typeLeader);

					} else {
						Debug.Log("Error Retrieving Leaderboard Data..." + response.Errors);
						if (actionFailed != null) 
							actionFailed.Invoke();
					}
				});
			} else {
				GameSparks.Core.GS.GameSparksAuthenticated = (authetication) => {
					if (GameSparks.Core.GS.Authenticated) {
						SyncLeader (typeLeader, actionSuccess, actionFailed);
					}
				};	
			}

		break;
		case TypeLeader.MyRank:
			if (GameSparks.Core.GS.Authenticated) {
				new GameSparks.Api.Requests.AroundMeLeaderboardRequest()
				.SetLeaderboardShortCode("LEADERBOARD")
				.SetEntryCount(100)
				.Send((response) => {
					if (!response.HasErrors) {
						
						// myrank stays 0 if the current player is not among the returned entries.
						int myrank = 0;
						int count = 0;
						foreach(var entry in response.Data) {
							if (entry.UserId == GameSparksManager.GetMySparksId()) {
								myrank = (int)entry.Rank.Value;
							}
							count++;
						}
						// Snaps to the block of 100 ranks that holds the player, e.g. myrank 257
						// gives (256 / 100) * 100 + 1 = 201; myrank 0 gives (-1 / 100) = 0 under
						// C# truncation, so firstRank is 1.
						int firstRank = (myrank - 1) / 100 * 100 + 1;
						// With 100 entries, firstRank 201 gives lastRank 300; with fewer entries
						// the span follows count.
						int lastRank = firstRank + (count <= 99 ? count: 99);

						SortedDictionary<int, LeaderBoard> cacheLeaderBoard = new SortedDictionary<int, LeaderBoard>();
						foreach(var entry in response.Data) {
							int rank = (int)entry.Rank.Value;
							if (rank >= firstRank && rank <= lastRank) {
								// Keys are positions inside the block, so rank 257 in the 201
								// block is stored at 57, while Rank keeps the real value.
								cacheLeaderBoard[rank - firstRank + 1] = new LeaderBoard();
								cacheLeaderBoard[rank - firstRank + 1].DisplayName = entry.JSONData ["NAME"].ToString();
								cacheLeaderBoard[rank - firstRank + 1].ChipPlayer = entry.GetNumberValue ("XU").Value;
								cacheLeaderBoard[rank - firstRank + 1].AvatarID = (int)entry.GetNumberValue ("AVATAR_ID").Value;
								cacheLeaderBoard[rank - firstRank + 1].Rank = rank;
								cacheLeaderBoard[rank - firstRank + 1].UserId = entry.UserId;
							}
						}
						if (actionSuccess != null && cacheLeaderBoard.Count > 0)
							actionSuccess.Invoke (cacheLeaderBoard, typeLeader);

					} else {
						Debug.Log("Error Retrieving Leaderboard Data..." + response.Errors);
						if (actionFailed != null) 
							actionFailed.Invoke();
					}
				});
			} else {
				GameSparks.Core.GS.GameSparksAuthenticated = (authetication) => {
					if (GameSparks.Core.GS.Authenticated) {
						SyncLeader (typeLeader, actionSuccess, actionFailed);
					}
				};	
			}
		break;
		}
	}
		
	/// <summary>
	/// Success requires both an error-free response and a script data "result" field equal to
	/// "success"; any other result runs neither callback.
	/// </summary>
	public void ThuongTet (System.Action actionSuccess = null, System.Action actionFailed = null) {
		new LogEventRequest ().SetEventKey ("thuong_tet")
			.Send (delegate(LogEventResponse response) {
			if (!response.HasErrors) {
				JSONObject json = new JSONObject (response.ScriptData.JSON);
				string result = json.GetField ("result").str;
				if (result == "success") {
					if (actionSuccess != null)
						actionSuccess.Invoke ();
				}
			} else {
				if (actionFailed != null)
					actionFailed.Invoke ();
			}
		});
	}

	/// <summary>
	/// Keeps the most recent log lines for myLog; only HandleLog writes to either field.
	/// </summary>
	private Queue<string> myLogQueue = new Queue<string>();
	private string myLog = string.Empty;

	/// <summary>
	/// Posts the line to the SDK's main thread, so the queue and myLog are only changed there.
	/// </summary>
	void HandleLog(string logString) {
		GameSparks.Core.GS.GSPlatform.ExecuteOnMainThread(() =>
			{HandleLog (logString, null, LogType.Log);}
		);
	}
	void HandleLog(string logString, string stackTrace, LogType logType)
	{
		// Dequeuing before the enqueue caps the queue at 31 lines.
		if (myLogQueue.Count > 30)
		{
			myLogQueue.Dequeue();
		}
		myLogQueue.Enqueue(logString);
		myLog = string.Empty;
		// Iterates from oldest to newest while prepending, so myLog lists the newest line first,
		// separated by blank lines.
		foreach(var logs in myLogQueue.ToArray())
		{
			myLog = logs +"\n\n"+ myLog ;
		}
	}

	/// <summary>
	/// Static, so every instance and the static getter share it; it stays empty until a login,
	/// registration or device authentication succeeds.
	/// </summary>
	private static string myId = string.Empty;
	public static string GetMySparksId () {
		return myId;
	}

	/// <summary>
	/// RC4: the key-scheduling loops permute s using the key, and the generation loop XORs each
	/// input byte with the next keystream byte, so running the same key over the output bytes again
	/// restores the input.
	/// </summary>
	private string RC4Encrypt(string value, string keyS, bool base64) {
		byte[] text = System.Text.Encoding.UTF8.GetBytes(value);
		byte[] key = System.Text.Encoding.UTF8.GetBytes(keyS);
		byte[] s = new byte[256];
		byte[] k = new byte[256];
		byte temp;
		int i, j;
		// The key bytes repeat to fill 256 slots, e.g. a 5-byte key gives k[5] = key[0] and k[7] =
		// key[2].
		for (i = 0; i < 256; i++) {
			s[i] = (byte)i;
			k[i] = key[i % key.GetLength(0)];
		}
		j = 0;
		// Permutes s by swapping each s[i] with s[j], where j accumulates s[i] and k[i] modulo
		// 256.
		for (i = 0; i < 256; i++) {
			j = (j + s[i] + k[i]) % 256;
			temp = s[i];
			s[i] = s[j];
			s[j] = temp;
		}
		i = j = 0;
		// i and j restart at 0 here; each step swaps s[i] and s[j] and uses s[(s[i] + s[j]) % 256]
		// as the keystream byte.
		for (int x = 0; x < text.GetLength(0); x++) {
			i = (i + 1) % 256;
			j = (j + s[i]) % 256;
			temp = s[i];
			s[i] = s[j];
			s[j] = temp;
			int t = (s[i] + s[j]) % 256;
			text[x] = (byte)(text[x] ^ s[t]);
		}
		// With base64 true the raw cipher bytes come back as Base64 text; with false they are
		// decoded as UTF-8.
		if (base64) {
			return Convert.ToBase64String(text);
		} else {
			return System.Text.Encoding.UTF8.GetString(text);
		}
	}

}
