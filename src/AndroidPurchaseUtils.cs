/*
 * Serializable holder of purchase data: static key names for user ID, SKU, license check,
 * signature and request and response tokens, plus User, Product, License and Signature properties;
 * the nested login and verify types each return "failure" from doInBackground.
 */
using System;
[System.Serializable]
public class AndroidPurchaseUtils {	
	public static string USER_ID_KEY = "userId";
	public static string SKU_KEY = "sku";
	public static string LICENSE_CHECK_KEY = "licenseCheck";
	public static string SIGNATURE_KEY = "signature";
	public static string REQUEST_TOKEN = "requestToken";
	public static string RESPONSE_TOKEN = "responseToken";
	public User user { get; set; }
	public Product product { get; set; }
	public License license { get; set; }
	public Signature signature { get; set; }

	public class login {
		protected string doInBackground(params object[] args) {
			return "failure";
		}
	}
	
	public class verify {
		protected string doInBackground(params object[] args) {
			return "failure";
		}
	}
	
	public static void setAndroidPurchaseConnection(bool useSandbox) {
	}
}
