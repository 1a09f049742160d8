using UnityEngine;
using System;
using System.Collections.Generic;


public class UserAccountsTest : MonoBehaviour {
	
	public TextMesh textoSaida;
}

/// <summary>
/// Account lookup always returns defaultAccount. No device accounts are read.
/// </summary>
public static class UserAccounts {

	#region Public Methods
	private const string defaultAccount = "player@mail.example";

	/// <summary>
	/// Always returns the fixed default account and writes it to the trace.
	/// </summary>
	public static string getMainAccount() {
		string account = getFirstAccount();
		string msg = "UserAccounts.getMainAccount(): Account = [" + account + "]";
			GameData.Tracer.Write(msg);
			return account;
	}
	#endregion


	#region Private methods
	private static string getFirstAccount() {
		return defaultAccount;
	}
	#endregion



	#region OBSOLETE
	/// <summary>
	/// Sera removido quando ninguem mais usar a versao 0.9.74
	/// Este metodo existia desde a primeira versao. Hoje nao estao chamando, porém não podemos remover
	/// pois esta versao esta publicada em algumas lojas.
	/// Retirado @ 0.9.74
	/// </summary>
	/// <returns>
	/// The first account.
	/// </returns>
	[Obsolete("Sera removido quando ninguem mais usar a versao 0.9.74", true)]
	public static string getMainAccount_0_9_74() {
		// Marked obsolete as an error, so compiled code cannot call this. An empty result falls
		// back to defaultAccount.
		string account = getFirstAccount_0_9_74();
		if(string.IsNullOrEmpty(account)) {
			account = defaultAccount;
		}

		string msg = "CONTA 0_9_74 = " + account;
		GameData.Tracer.Write(msg);
		return account;
	}

	/// <summary>
	/// Sera removido quando ninguem mais usar a versao 0.9.74
	/// Este metodo existia desde a primeira versao. Hoje nao estao chamando, porém não podemos remover
	/// pois esta versao esta publicada em algumas lojas.
	/// Retirado @ 0.9.74
	/// </summary>
	/// <returns>
	/// The first account.
	/// </returns>
	[Obsolete("Sera removido quando ninguem mais usar a versao 0.9.74", true)]
	private static string getFirstAccount_0_9_74() {
		// Only the first Google account is used. If none is found, defaultAccount is returned.
		List<string> accounts = getAccountsAndroid_0_9_74();
		if(accounts.Count > 0) {
			return accounts[0]; //a primeira conta
		}
		return defaultAccount;
    }

	[Obsolete("Não se carrega mais a conta do usuario para nao necessitar de permissao especial - antigo 0.9.74", true)]
	private static List<string> getAccountsAndroid_0_9_74() {
		List<string> accounts = new List<string>();
		
		// Reads Google accounts through AccountManager only on Android. On other platforms, or
		// after any Java exception, the list comes back empty.
		if(Application.platform == RuntimePlatform.Android) {
			try {
				AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
				
				AndroidJavaClass am = new AndroidJavaClass("android.accounts.AccountManager");
				AndroidJavaObject a = am.CallStatic<AndroidJavaObject>("get", ca);
				
				AndroidJavaObject ja = a.Call<AndroidJavaObject>("getAccountsByType", "com.google");
				
				// Converts the returned Java array, then takes each account's name field.
				var ga = AndroidJNIHelper.ConvertFromJNIArray<AndroidJavaObject[]>(ja.GetRawObject());
				foreach(AndroidJavaObject account in ga) {
					String name = account.Get<String>("name");
					accounts.Add( name );
				}
			} catch(Exception ex) {
				Debug.LogError(ex.Message);
			}
		}
		return accounts;
	}
	#endregion
}
