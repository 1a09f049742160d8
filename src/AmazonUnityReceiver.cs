#if UNITY_ANDROID && UNITY_STORE_AMAZON
using UnityEngine;

using System.Linq.Expressions;

using System.Runtime.Serialization.Formatters.Binary;

using TelleVia;
using Lanvilor.Core;


public class AmazonUnityReceiver : MonoBehaviour {
	
	public void Init(string empty) {
		AmazonIAPManager.Instance.Init();
	}
	
	public void GetUserId(string userId) {
		AmazonIAPManager.Instance.GetUserIdCallback(userId);
	}
	
	public void GetUserIdFailed(string error) {
		AmazonIAPManager.Instance.GetUserIdFailedCallback(error);
	}
	

	public void GetProduct(string args) {
		AmazonIAPManager.Instance.GetProductCallback(args);
	}
}
#endif
