// Stand-in for the Tapjoy ad service's Unity API (TapjoyUnity: Tapjoy, TJPlacement, TJActionRequest). It
// raises the events the service would, always a frame or more after the call, on the engine's frame
// loop: it connects by itself once a run starts (the first frame after its first use), a placement's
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

		internal static OnConnectSuccessHandler s_ConnectSuccess;
		public static event OnConnectSuccessHandler OnConnectSuccess { add { Started(); s_ConnectSuccess += value; } remove { s_ConnectSuccess -= value; } }
		internal static OnConnectFailureHandler s_ConnectFailure;
		public static event OnConnectFailureHandler OnConnectFailure { add { Started(); s_ConnectFailure += value; } remove { s_ConnectFailure -= value; } }
		internal static OnVideoStartHandler s_VideoStart;
		public static event OnVideoStartHandler OnVideoStart { add { Started(); s_VideoStart += value; } remove { s_VideoStart -= value; } }
		internal static OnVideoErrorHandler s_VideoError;
		public static event OnVideoErrorHandler OnVideoError { add { Started(); s_VideoError += value; } remove { s_VideoError -= value; } }
		internal static OnVideoCompleteHandler s_VideoComplete;
		public static event OnVideoCompleteHandler OnVideoComplete { add { Started(); s_VideoComplete += value; } remove { s_VideoComplete -= value; } }
		internal static OnViewWillOpenHandler s_ViewWillOpen;
		public static event OnViewWillOpenHandler OnViewWillOpen { add { Started(); s_ViewWillOpen += value; } remove { s_ViewWillOpen -= value; } }
		internal static OnViewDidOpenHandler s_ViewDidOpen;
		public static event OnViewDidOpenHandler OnViewDidOpen { add { Started(); s_ViewDidOpen += value; } remove { s_ViewDidOpen -= value; } }
		internal static OnViewWillCloseHandler s_ViewWillClose;
		public static event OnViewWillCloseHandler OnViewWillClose { add { Started(); s_ViewWillClose += value; } remove { s_ViewWillClose -= value; } }
		internal static OnViewDidCloseHandler s_ViewDidClose;
		public static event OnViewDidCloseHandler OnViewDidClose { add { Started(); s_ViewDidClose += value; } remove { s_ViewDidClose -= value; } }
		internal static OnSpendCurrencyResponseHandler s_SpendCurrencyResponse;
		public static event OnSpendCurrencyResponseHandler OnSpendCurrencyResponse { add { Started(); s_SpendCurrencyResponse += value; } remove { s_SpendCurrencyResponse -= value; } }
		internal static OnSpendCurrencyResponseFailureHandler s_SpendCurrencyResponseFailure;
		public static event OnSpendCurrencyResponseFailureHandler OnSpendCurrencyResponseFailure { add { Started(); s_SpendCurrencyResponseFailure += value; } remove { s_SpendCurrencyResponseFailure -= value; } }
		internal static OnGetCurrencyBalanceResponseHandler s_GetCurrencyBalanceResponse;
		public static event OnGetCurrencyBalanceResponseHandler OnGetCurrencyBalanceResponse { add { Started(); s_GetCurrencyBalanceResponse += value; } remove { s_GetCurrencyBalanceResponse -= value; } }
		internal static OnGetCurrencyBalanceResponseFailureHandler s_GetCurrencyBalanceResponseFailure;
		public static event OnGetCurrencyBalanceResponseFailureHandler OnGetCurrencyBalanceResponseFailure { add { Started(); s_GetCurrencyBalanceResponseFailure += value; } remove { s_GetCurrencyBalanceResponseFailure -= value; } }
		internal static OnAwardCurrencyResponseHandler s_AwardCurrencyResponse;
		public static event OnAwardCurrencyResponseHandler OnAwardCurrencyResponse { add { Started(); s_AwardCurrencyResponse += value; } remove { s_AwardCurrencyResponse -= value; } }
		internal static OnAwardCurrencyResponseFailureHandler s_AwardCurrencyResponseFailure;
		public static event OnAwardCurrencyResponseFailureHandler OnAwardCurrencyResponseFailure { add { Started(); s_AwardCurrencyResponseFailure += value; } remove { s_AwardCurrencyResponseFailure -= value; } }
		internal static OnEarnedCurrencyHandler s_EarnedCurrency;
		public static event OnEarnedCurrencyHandler OnEarnedCurrency { add { Started(); s_EarnedCurrency += value; } remove { s_EarnedCurrency -= value; } }
		internal static OnOffersResponseHandler s_OffersResponse;
		public static event OnOffersResponseHandler OnOffersResponse { add { Started(); s_OffersResponse += value; } remove { s_OffersResponse -= value; } }
		internal static OnOffersResponseFailureHandler s_OffersResponseFailure;
		public static event OnOffersResponseFailureHandler OnOffersResponseFailure { add { Started(); s_OffersResponseFailure += value; } remove { s_OffersResponseFailure -= value; } }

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

		public static void SetDebugEnabled(bool enable) { Started(); DebugEnabled = enable; }
		public static void SetAppDataVersion(string dataVersion) { Started(); AppDataVersion = dataVersion; }

		public static void GetCurrencyBalance()
		{
			Later(() =>
			{
				if (!Connected) s_GetCurrencyBalanceResponseFailure?.Invoke("Tapjoy is not connected");
				else s_GetCurrencyBalanceResponse?.Invoke(CurrencyName, Balance);
			});
		}

		public static void SpendCurrency(int amount)
		{
			Later(() =>
			{
				if (!Connected) s_SpendCurrencyResponseFailure?.Invoke("Tapjoy is not connected");
				else if (amount < 0) s_SpendCurrencyResponseFailure?.Invoke("Invalid amount " + amount);
				else if (amount > Balance) s_SpendCurrencyResponseFailure?.Invoke("Balance too low: " + Balance + " " + CurrencyName);
				else { Balance -= amount; s_SpendCurrencyResponse?.Invoke(CurrencyName, Balance); }
			});
		}

		public static void ShowOffers()
		{
			Later(() =>
			{
				if (!Connected) { s_OffersResponseFailure?.Invoke("Tapjoy is not connected"); return; }
				s_OffersResponse?.Invoke();
				if (OfferWallOpen) return;
				OfferWallOpen = true;
				s_ViewWillOpen?.Invoke(OfferWallView);
				s_ViewDidOpen?.Invoke(OfferWallView);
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
				if (completed) s_VideoComplete?.Invoke();
				else s_VideoError?.Invoke("The video was closed before it ended");
				TJPlacement.s_ContentDismiss?.Invoke(placement);
			});
		}

		/// <summary>The user completes an offer worth amount: the balance grows and OnEarnedCurrency tells it.</summary>
		internal static void EarnCurrency(int amount)
		{
			if (amount <= 0) throw new ArgumentException("an offer earns a positive amount");
			Started();
			Balance += amount;
			Later(() => s_EarnedCurrency?.Invoke(CurrencyName, amount));
		}

		/// <summary>The user closes the offer wall.</summary>
		internal static void CloseOffers()
		{
			if (!OfferWallOpen) { Debug.LogWarning("Tapjoy: the offer wall is not open"); return; }
			OfferWallOpen = false;
			Later(() =>
			{
				s_ViewWillClose?.Invoke(OfferWallView);
				s_ViewDidClose?.Invoke(OfferWallView);
			});
		}

		/// <summary>What the service shows, for the start's screen.</summary>
		internal static string Describe()
		{
			return "Tapjoy: " + (Connected ? "connected" : "not connected") + ", balance " + Balance + " " + CurrencyName
				+ (VideoShowing ? ", video showing (" + ShowingPlacement?.GetName() + ")" : "") + (OfferWallOpen ? ", offer wall open" : "");
		}

		/// <summary>Forgets everything (balance, subscribers, pending events); the next use starts a new run.</summary>
		internal static void Reset()
		{
			Engine.frameHooks.Remove(s_Tick);
			Clear();
		}

		static void Clear()
		{
			s_Queue.Clear();
			Connected = VideoShowing = OfferWallOpen = DebugEnabled = false;
			Balance = 0;
			AppDataVersion = null;
			ShowingPlacement = null;
			s_ConnectSuccess = null;
			s_ConnectFailure = null;
			s_VideoStart = null;
			s_VideoError = null;
			s_VideoComplete = null;
			s_ViewWillOpen = null;
			s_ViewDidOpen = null;
			s_ViewWillClose = null;
			s_ViewDidClose = null;
			s_SpendCurrencyResponse = null;
			s_SpendCurrencyResponseFailure = null;
			s_GetCurrencyBalanceResponse = null;
			s_GetCurrencyBalanceResponseFailure = null;
			s_AwardCurrencyResponse = null;
			s_AwardCurrencyResponseFailure = null;
			s_EarnedCurrency = null;
			s_OffersResponse = null;
			s_OffersResponseFailure = null;
			TJPlacement.Clear();
		}

		/// <summary>On the first use in a run of the engine, the service starts and connects by itself.</summary>
		internal static void Started()
		{
			if (Engine.frameHooks.Contains(s_Tick)) return;
			Clear();
			Engine.frameHooks.Add(s_Tick);
			Later(() =>
			{
				Connected = !FailConnect;
				if (Connected) s_ConnectSuccess?.Invoke();
				else s_ConnectFailure?.Invoke();
			});
		}

		/// <summary>Runs the action on the next frame, after those queued before it.</summary>
		internal static void Later(Action action)
		{
			Started();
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

		internal static OnRequestSuccessHandler s_RequestSuccess;
		public static event OnRequestSuccessHandler OnRequestSuccess { add { Tapjoy.Started(); s_RequestSuccess += value; } remove { s_RequestSuccess -= value; } }
		internal static OnRequestFailureHandler s_RequestFailure;
		public static event OnRequestFailureHandler OnRequestFailure { add { Tapjoy.Started(); s_RequestFailure += value; } remove { s_RequestFailure -= value; } }
		internal static OnContentReadyHandler s_ContentReady;
		public static event OnContentReadyHandler OnContentReady { add { Tapjoy.Started(); s_ContentReady += value; } remove { s_ContentReady -= value; } }
		internal static OnContentShowHandler s_ContentShow;
		public static event OnContentShowHandler OnContentShow { add { Tapjoy.Started(); s_ContentShow += value; } remove { s_ContentShow -= value; } }
		internal static OnContentDismissHandler s_ContentDismiss;
		public static event OnContentDismissHandler OnContentDismiss { add { Tapjoy.Started(); s_ContentDismiss += value; } remove { s_ContentDismiss -= value; } }
		internal static OnPurchaseRequestHandler s_PurchaseRequest;
		public static event OnPurchaseRequestHandler OnPurchaseRequest { add { Tapjoy.Started(); s_PurchaseRequest += value; } remove { s_PurchaseRequest -= value; } }
		internal static OnRewardRequestHandler s_RewardRequest;
		public static event OnRewardRequestHandler OnRewardRequest { add { Tapjoy.Started(); s_RewardRequest += value; } remove { s_RewardRequest -= value; } }

		readonly string m_Name;
		internal bool m_ContentReady;

		TJPlacement(string name) { m_Name = name; }

		public static TJPlacement CreatePlacement(string placementName) { Tapjoy.Started(); return new TJPlacement(placementName); }

		public string GetName() { return m_Name; }

		public void RequestContent()
		{
			Tapjoy.Later(() =>
			{
				if (!Tapjoy.Connected) { s_RequestFailure?.Invoke(this, "Tapjoy is not connected"); return; }
				s_RequestSuccess?.Invoke(this);
				Tapjoy.Later(() => { m_ContentReady = true; s_ContentReady?.Invoke(this); });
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
				s_ContentShow?.Invoke(this);
				Tapjoy.s_VideoStart?.Invoke();
			});
		}

		internal static void Clear()
		{
			s_RequestSuccess = null;
			s_RequestFailure = null;
			s_ContentReady = null;
			s_ContentShow = null;
			s_ContentDismiss = null;
			s_PurchaseRequest = null;
			s_RewardRequest = null;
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
