// Stand-in for AlleTro's native platform layer (billing, game services, Google Analytics, notifications).
// Billing answers unpaid and game services are not signed in; analytics, scores, achievements,
// notifications and store requests go to Debug.Log and to `calls`. The static Test* methods play the
// native side for tests only (SendMessage cannot reach them).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AlleTro
{
	public class Bridge : MonoBehaviour
	{
		public static event Action<bool> OnGameCenterAuth;
		public static event Action<bool, int> OnScoreLoaded;				// success, score
		public static event Action OnPlayerDisconnected;
		public static event Action<bool, string, string> OnProductConsumed;	// success, product id, error
		public static event Action<bool> OnBillingConnected;
		public static event Action<string, string, string, bool> OnTransactionComplete;	// state, product id, error, success
		public static event Action<bool> OnRetrieveProductFinished;
		public static event Action<string, bool> OnPackageInstalled;		// package, installed

		public static List<string> calls = new List<string>();
		public static List<string> products = new List<string>();
		static HashSet<string> purchased = new HashSet<string>();
		static Dictionary<string, string> prices = new Dictionary<string, string>();
		static bool billingAvailable;

		public static bool IsPlayerConnected { get; private set; }
		public static bool IsStoreLoaded { get; private set; }
		public static bool IsConnected { get; private set; }

		static void Call(string name, params object[] args)
		{
			string line = name + "(" + string.Join(", ", args) + ")";
			calls.Add(line);
			Debug.Log("Bridge: " + line);
		}

		// Native events arrive through the static events above.
		public static void addEventListener(string eventName) { }

		public static void initGameCenterManager()
		{
			OnGameCenterAuth?.Invoke(IsPlayerConnected);
		}

		public static void showLeaderboard(string leaderboardId) { Call("showLeaderboard", leaderboardId); }
		public static void loadCurrentPlayerScore(string leaderboardId) { Call("loadCurrentPlayerScore", leaderboardId); }
		public static void reportScore(int score, string leaderboardId) { Call("reportScore", score, leaderboardId); }
		public static void UnlockAchievement(string achievementId) { Call("UnlockAchievement", achievementId); }

		public static void addProduct(string productId)
		{
			if (!products.Contains(productId)) products.Add(productId);
		}

		public static void SubscribeInAppPurchases() { }

		public static void loadStore()
		{
			Call("loadStore");
			IsConnected = billingAvailable;
			OnBillingConnected?.Invoke(billingAvailable);
		}

		// The answer (OnRetrieveProductFinished) is a test's to give: TestRaiseProductsRetrieved.
		public static void RetrieveProducDetails() { Call("RetrieveProducDetails"); }

		public static bool IsProductPurchased(string productId)
		{
			return purchased.Contains(productId);
		}

		public static void Consume(string productId)
		{
			Call("Consume", productId);
			if (purchased.Remove(productId))
				OnProductConsumed?.Invoke(true, productId, "");
			else
				OnProductConsumed?.Invoke(false, productId, "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED");
		}

		public static string getProductLocalizedPrice(string productId)
		{
			string price;
			if (!IsStoreLoaded || !products.Contains(productId) || !prices.TryGetValue(productId, out price)) return "";
			return price;
		}

		public static void StartSessionGoogleAnalytics(GoogleAnalyticsV3 ga) { Call("StartSessionGoogleAnalytics"); }
		public static void EnableAdvertisingIdCollection(bool enable) { Call("EnableAdvertisingIdCollection", enable); }
		public static void logScreenGoogleAnalytics(string screen) { Call("logScreenGoogleAnalytics", screen); }

		public static void logEventGoogleAnalytics(string category, string action, string label = "")
		{
			Call("logEventGoogleAnalytics", category, action, label);
		}

		public static void RegisterForRemoteNotifications() { Call("RegisterForRemoteNotifications"); }
		public static void RequestNotificationPermissions() { Call("RequestNotificationPermissions"); }
		public static void CancelAllLocalNotifications() { Call("CancelAllLocalNotifications"); }
		public static void ApplicationIconBadgeNumber(int number) { Call("ApplicationIconBadgeNumber", number); }

		public static void ScheduleNotification(int seconds, string message, bool sound, int badge)
		{
			Call("ScheduleNotification", seconds, message, sound, badge);
		}

		public static void CheckIsPackageInstalled(string packageName)
		{
			OnPackageInstalled?.Invoke(packageName, false);
		}

		// ---- For tests only ----

		public static void TestReset()
		{
			OnGameCenterAuth = null;
			OnScoreLoaded = null;
			OnPlayerDisconnected = null;
			OnProductConsumed = null;
			OnBillingConnected = null;
			OnTransactionComplete = null;
			OnRetrieveProductFinished = null;
			OnPackageInstalled = null;
			calls.Clear();
			products.Clear();
			purchased.Clear();
			prices.Clear();
			billingAvailable = false;
			IsPlayerConnected = false;
			IsStoreLoaded = false;
			IsConnected = false;
		}

		public static void TestMarkPurchased(string productId) { purchased.Add(productId); }
		public static void TestSetPrice(string productId, string price) { prices[productId] = price; }

		// From now on loadStore answers connected (true) or not.
		public static void TestSetBillingAvailable(bool available) { billingAvailable = available; }

		public static void TestRaiseBillingConnected(bool success)
		{
			IsConnected = success;
			OnBillingConnected?.Invoke(success);
		}

		public static void TestRaiseProductsRetrieved(bool success)
		{
			IsStoreLoaded = success;
			OnRetrieveProductFinished?.Invoke(success);
		}

		// A finished purchase: on success the product is owned (purchased) until consumed.
		public static void TestCompleteTransaction(string productId, bool success, string error = "")
		{
			if (success) purchased.Add(productId);
			OnTransactionComplete?.Invoke(success ? "PURCHASED" : "FAILED", productId, error, success);
		}

		public static void TestConsume(string productId, bool success, string error = "")
		{
			if (success) purchased.Remove(productId);
			OnProductConsumed?.Invoke(success, productId, error);
		}

		public static void TestSignIn()
		{
			IsPlayerConnected = true;
			OnGameCenterAuth?.Invoke(true);
		}

		public static void TestDisconnect()
		{
			IsPlayerConnected = false;
			OnPlayerDisconnected?.Invoke();
		}

		public static void TestScoreLoaded(int score)
		{
			OnScoreLoaded?.Invoke(true, score);
		}
	}
}
