// Stand-in for the Tapjoy ad service's Unity API (TapjoyUnity: Tapjoy, TJPlacement, TJActionRequest). It
// raises the events the service would, always a frame or more after the call, on the engine's frame
// loop: it connects by itself when the app starts (the first frame after Launch), a placement's
// request is answered with OnRequestSuccess then OnContentReady, ShowContent starts the video and waits
// for the user, the currency balance is kept here, ShowOffers opens the offer wall. What the user does in
// the service's own screens comes only from the start's calls: FinishVideo, EarnCurrency, CloseOffers.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public delegate void OnConnectSuccessHandler();
		public delegate void OnConnectFailureHandler();
		public delegate void OnVideoStartHandler();
		public delegate void OnVideoErrorHandler(string errorMessage);
		public delegate void OnVideoCompleteHandler();
		public delegate void OnViewWillOpenHandler(int viewType);
		public delegate void OnViewDidOpenHandler(int viewType);
		public delegate void OnViewWillCloseHandler(int viewType);
		public delegate void OnViewDidCloseHandler(int viewType);
		public delegate void OnSpendCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnSpendCurrencyResponseFailureHandler(string errorMessage);
		public delegate void OnGetCurrencyBalanceResponseHandler(string currencyName, int balance);
		public delegate void OnGetCurrencyBalanceResponseFailureHandler(string errorMessage);
		public delegate void OnAwardCurrencyResponseHandler(string currencyName, int balance);
		public delegate void OnAwardCurrencyResponseFailureHandler(string errorMessage);
		public delegate void OnEarnedCurrencyHandler(string currencyName, int amount);
		public delegate void OnOffersResponseHandler();
		public delegate void OnOffersResponseFailureHandler(string errorMessage);

		public static event OnConnectSuccessHandler OnConnectSuccess;
		public static event OnConnectFailureHandler OnConnectFailure;
		public static event OnVideoStartHandler OnVideoStart;
		public static event OnVideoErrorHandler OnVideoError;
		public static event OnVideoCompleteHandler OnVideoComplete;
		public static event OnViewWillOpenHandler OnViewWillOpen;
		public static event OnViewDidOpenHandler OnViewDidOpen;
		public static event OnViewWillCloseHandler OnViewWillClose;
		public static event OnViewDidCloseHandler OnViewDidClose;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure;
		public static event OnAwardCurrencyResponseHandler OnAwardCurrencyResponse;
		public static event OnAwardCurrencyResponseFailureHandler OnAwardCurrencyResponseFailure;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency;
		public static event OnOffersResponseHandler OnOffersResponse;
		public static event OnOffersResponseFailureHandler OnOffersResponseFailure;

		internal const string CurrencyName = "VIP Point";
		/// <summary>The view type given with the offer wall's open and close events.</summary>
		internal const int OfferWallView = 1;
		/// <summary>For tests: the start-up connection fails (kept across resets).</summary>
		internal static bool FailConnect;
		internal static bool Connected, VideoShowing, OfferWallOpen, DebugEnabled;
		internal static int Balance;
		internal static string AppDataVersion;
		internal static TJPlacement ShowingPlacement;

		static readonly List<KeyValuePair<int, Action>> s_Queue = new List<KeyValuePair<int, Action>>();
		static readonly Action s_Tick = Tick;

		public static void SetDebugEnabled(bool enable) { DebugEnabled = enable; }
		public static void SetAppDataVersion(string dataVersion) { AppDataVersion = dataVersion; }

		public static void GetCurrencyBalance()
		{
			Later(() =>
			{
				if (!Connected) OnGetCurrencyBalanceResponseFailure?.Invoke("Tapjoy is not connected");
				else OnGetCurrencyBalanceResponse?.Invoke(CurrencyName, Balance);
			});
		}

		public static void SpendCurrency(int amount)
		{
			Later(() =>
			{
				if (!Connected) OnSpendCurrencyResponseFailure?.Invoke("Tapjoy is not connected");
				else if (amount < 0) OnSpendCurrencyResponseFailure?.Invoke("Invalid amount " + amount);
				else if (amount > Balance) OnSpendCurrencyResponseFailure?.Invoke("Balance too low: " + Balance + " " + CurrencyName);
				else { Balance -= amount; OnSpendCurrencyResponse?.Invoke(CurrencyName, Balance); }
			});
		}

		public static void ShowOffers()
		{
			Later(() =>
			{
				if (!Connected) { OnOffersResponseFailure?.Invoke("Tapjoy is not connected"); return; }
				OnOffersResponse?.Invoke();
				if (OfferWallOpen) return;
				OfferWallOpen = true;
				OnViewWillOpen?.Invoke(OfferWallView);
				OnViewDidOpen?.Invoke(OfferWallView);
			});
		}

		/// <summary>The user ends the video being shown: watched to the end, or broken off.</summary>
		internal static void FinishVideo(bool completed)
		{
			if (!VideoShowing) { Debug.LogWarning("Tapjoy: no video is showing"); return; }
			VideoShowing = false;
			TJPlacement placement = ShowingPlacement;
			ShowingPlacement = null;
			Later(() =>
			{
				if (completed) OnVideoComplete?.Invoke();
				else OnVideoError?.Invoke("The video was closed before it ended");
				TJPlacement.Dismiss(placement);
			});
		}

		/// <summary>The user completes an offer worth amount: the balance grows and OnEarnedCurrency tells it.</summary>
		internal static void EarnCurrency(int amount)
		{
			if (amount <= 0) throw new ArgumentException("an offer earns a positive amount");
			Balance += amount;
			Later(() => OnEarnedCurrency?.Invoke(CurrencyName, amount));
		}

		/// <summary>The user closes the offer wall.</summary>
		internal static void CloseOffers()
		{
			if (!OfferWallOpen) { Debug.LogWarning("Tapjoy: the offer wall is not open"); return; }
			OfferWallOpen = false;
			Later(() =>
			{
				OnViewWillClose?.Invoke(OfferWallView);
				OnViewDidClose?.Invoke(OfferWallView);
			});
		}

		/// <summary>What the service shows, for the start's screen.</summary>
		internal static string Describe()
		{
			return "Tapjoy: " + (Connected ? "connected" : "not connected") + ", balance " + Balance + " " + CurrencyName
				+ (VideoShowing ? ", video showing (" + ShowingPlacement?.GetName() + ")" : "") + (OfferWallOpen ? ", offer wall open" : "");
		}

		/// <summary>The app starts: everything is forgotten (balance, subscribers, pending events) and the service
		/// connects by itself on the first frame.</summary>
		internal static void Launch()
		{
			s_Queue.Clear();
			Connected = VideoShowing = OfferWallOpen = DebugEnabled = false;
			Balance = 0;
			AppDataVersion = null;
			ShowingPlacement = null;
			OnConnectSuccess = null;
			OnConnectFailure = null;
			OnVideoStart = null;
			OnVideoError = null;
			OnVideoComplete = null;
			OnViewWillOpen = null;
			OnViewDidOpen = null;
			OnViewWillClose = null;
			OnViewDidClose = null;
			OnSpendCurrencyResponse = null;
			OnSpendCurrencyResponseFailure = null;
			OnGetCurrencyBalanceResponse = null;
			OnGetCurrencyBalanceResponseFailure = null;
			OnAwardCurrencyResponse = null;
			OnAwardCurrencyResponseFailure = null;
			OnEarnedCurrency = null;
			OnOffersResponse = null;
			OnOffersResponseFailure = null;
			TJPlacement.Clear();
			Engine.frameHooks.Remove(s_Tick);
			Engine.frameHooks.Add(s_Tick);
			Later(() =>
			{
				Connected = !FailConnect;
				if (Connected) OnConnectSuccess?.Invoke();
				else OnConnectFailure?.Invoke();
			});
		}

		internal static void VideoStarted() { OnVideoStart?.Invoke(); }

		/// <summary>Runs the action on the next frame, after those queued before it.</summary>
		internal static void Later(Action action)
		{
			s_Queue.Add(new KeyValuePair<int, Action>(Engine.frameCount, action));
		}

		static void Tick()
		{
			while (s_Queue.Count > 0 && s_Queue[0].Key < Engine.frameCount)
			{
				Action a = s_Queue[0].Value;
				s_Queue.RemoveAt(0);
				try { a(); }
				catch (Exception e) { Debug.LogException(e); }
			}
		}
	}

	public class TJPlacement
	{
		public delegate void OnRequestSuccessHandler(TJPlacement placement);
		public delegate void OnRequestFailureHandler(TJPlacement placement, string error);
		public delegate void OnContentReadyHandler(TJPlacement placement);
		public delegate void OnContentShowHandler(TJPlacement placement);
		public delegate void OnContentDismissHandler(TJPlacement placement);
		public delegate void OnPurchaseRequestHandler(TJPlacement placement, TJActionRequest request, string productId);
		public delegate void OnRewardRequestHandler(TJPlacement placement, TJActionRequest request, string itemId, int quantity);

		public static event OnRequestSuccessHandler OnRequestSuccess;
		public static event OnRequestFailureHandler OnRequestFailure;
		public static event OnContentReadyHandler OnContentReady;
		public static event OnContentShowHandler OnContentShow;
		public static event OnContentDismissHandler OnContentDismiss;
		public static event OnPurchaseRequestHandler OnPurchaseRequest;
		public static event OnRewardRequestHandler OnRewardRequest;

		readonly string m_Name;
		internal bool m_ContentReady;

		TJPlacement(string name) { m_Name = name; }

		public static TJPlacement CreatePlacement(string placementName) { return new TJPlacement(placementName); }

		public string GetName() { return m_Name; }

		public void RequestContent()
		{
			Tapjoy.Later(() =>
			{
				if (!Tapjoy.Connected) { OnRequestFailure?.Invoke(this, "Tapjoy is not connected"); return; }
				OnRequestSuccess?.Invoke(this);
				Tapjoy.Later(() => { m_ContentReady = true; OnContentReady?.Invoke(this); });
			});
		}

		/// <summary>Shows the video got by RequestContent; it runs until the user finishes it (Tapjoy.FinishVideo).</summary>
		public void ShowContent()
		{
			Tapjoy.Later(() =>
			{
				if (!m_ContentReady || Tapjoy.VideoShowing) { Debug.LogWarning("Tapjoy: " + m_Name + " has no content ready to show"); return; }
				m_ContentReady = false;
				Tapjoy.VideoShowing = true;
				Tapjoy.ShowingPlacement = this;
				OnContentShow?.Invoke(this);
				Tapjoy.VideoStarted();
			});
		}

		internal static void Dismiss(TJPlacement placement) { OnContentDismiss?.Invoke(placement); }

		internal static void Clear()
		{
			OnRequestSuccess = null;
			OnRequestFailure = null;
			OnContentReady = null;
			OnContentShow = null;
			OnContentDismiss = null;
			OnPurchaseRequest = null;
			OnRewardRequest = null;
		}

		public override string ToString() { return m_Name; }
	}

	/// <summary>An action a placement's content asks of the game (a purchase or a reward); this stand-in's content asks none.</summary>
	public class TJActionRequest
	{
		internal string m_RequestId, m_Token;
		public override string ToString() { return "TJActionRequest " + m_RequestId; }
	}
}
