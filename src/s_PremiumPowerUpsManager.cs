/*
 * Tracks ad-rewarded premium power-ups by UTC end times kept in PlayerData. A finished ad is
 * mapped to a power-up, and SetPowerUpTime extends or starts its time by chargeDuration minutes
 * and saves. CheckActiveStatus then reloads the flags, shows or hides the power-up objects and
 * restarts Timer. Timer ticks once per real second, writing mm:ss countdowns for the magnet and
 * double scrap until both expire. Recovery only stores its times and has no countdown here.
 */
using UnityEngine;
using System.Collections;
using System;
using TMPro;

public class s_PremiumPowerUpsManager : MonoBehaviour {

	public float chargeDuration; //time in minutes 1*60 = 1 hour
	private DateTime startTime;
	private DateTime endTime;
	private DateTime currentTime;
	private DateTime doubleScrapCooldown;
	private DateTime scrapMagnetCooldown;
	private DateTime scrapRecoveryCooldown;
	private int minutes, seconds;
	private bool doubleScrapActive, scrapMagnetActive, scrapRecoverActive;
	
	public GameObject scrapMagnetObject;
	public GameObject doubleScrapObject;

	public TextMeshProUGUI doubleScrapCooldownText;
	public TextMeshProUGUI scrapMagnetCooldownText;

	void Start(){
		CheckActiveStatus();
	}

	void OnEnable(){
		s_AdManager.OnBoostAdFinished += AdActivation;
		s_AdManager.OnMagnetAdFinished += AdActivation;
		s_AdManager.OnScrapRecoverAdFinished += AdActivation;
	}

	void OnDisable(){
		s_AdManager.OnBoostAdFinished -= AdActivation;
		s_AdManager.OnMagnetAdFinished -= AdActivation;
		s_AdManager.OnScrapRecoverAdFinished -= AdActivation;
	}

	/// <summary>
	/// WaitForSecondsRealtime keeps the countdown running while the time scale is zero; the loop
	/// ends once UpdateDoubleTimer and UpdateMagnetTimer have both cleared their flags.
	/// </summary>
	IEnumerator Timer(){
		while(scrapMagnetActive || doubleScrapActive){

			currentTime = DateTime.UtcNow;

			if(scrapMagnetActive){
				UpdateMagnetTimer();
			}

			if(doubleScrapActive){
				UpdateDoubleTimer();
			}

			yield return new WaitForSecondsRealtime(1.0f);
		}
	}

	public void AdActivation(AdType type){
		switch (type)
		{
			case AdType.ScrapBoostAd:
				SetPowerUpTime(PremiumPowerUp.Boost);
				break;
			case AdType.ScrapMagnetAd:
				SetPowerUpTime(PremiumPowerUp.Magnet);
				break;
			case AdType.ScrapRecoverAd:
				SetPowerUpTime(PremiumPowerUp.Recovery);
				break;
			default:
				break;
		}
	}

	public void SetPowerUpTime(PremiumPowerUp pPup){
		startTime = DateTime.UtcNow;

		switch (pPup)
			{
			case PremiumPowerUp.Boost:
				if(doubleScrapObject)
				{
					doubleScrapObject.SetActive(true);
				}
				// An active boost is extended from its saved end, otherwise it starts now. With
				// chargeDuration 30, a boost with 10 minutes left goes to 40, while an inactive
				// one gets 30 from now and a new start time.
				if(doubleScrapActive)
				{
					endTime = PlayerData.current.GetPremiumDoubleScrapEndTime();
				}
				else
				{
					endTime = startTime;
					PlayerData.current.SetPremiumDoubleScrapStartTime(startTime);
					doubleScrapActive = true;
				}
				endTime = endTime.AddMinutes(chargeDuration);
				PlayerData.current.ChangePremiumDoubleScrapEndTime(endTime);
				if(s_PremiumPowerUp_DoubleScrap.instance)
				{
					s_PremiumPowerUp_DoubleScrap.instance.SetActiveStatus();
				}
				break;
			case PremiumPowerUp.Magnet:
				if(scrapMagnetObject)
				{
					scrapMagnetObject.SetActive(true);
				}
				if(scrapMagnetActive)
				{
					endTime = PlayerData.current.GetPremiumScrapMagnetEndTime();
				}else
				{
					endTime = startTime;
					PlayerData.current.SetPremiumScrapMagnetStartTime(startTime);
					scrapMagnetActive = true;
				}
				endTime = endTime.AddMinutes(chargeDuration);
				PlayerData.current.ChangePremiumScrapMagnetEndTime(endTime);
				if(s_PremiumPowerUp_ScrapMagnet.instance)
				{
					s_PremiumPowerUp_ScrapMagnet.instance.SetActiveStatus();
				}
				break;
			case PremiumPowerUp.Recovery:
				// Recovery also checks its saved end time, since scrapRecoverActive is refreshed
				// only by CheckActiveStatus.
				if(scrapRecoverActive && startTime < PlayerData.current.GetScrapRecoverEndTime())
				{
					endTime = PlayerData.current.GetScrapRecoverEndTime();
				}
				else
				{
					endTime = startTime;
					PlayerData.current.SetScrapRecoverStartTime(startTime);
					scrapRecoverActive = true;
				}
			 	endTime = endTime.AddMinutes(chargeDuration);
				PlayerData.current.SetScrapRecoverEndTime(endTime);
				break;
			default:
				break;
		}
		// Refreshing here restarts Timer so a newly started power-up begins its countdown.
		CheckActiveStatus();
		SaveLoadData.Save();
	}

	public void UpdateDoubleTimer(){
		doubleScrapObject.SetActive(true);
        
		doubleScrapCooldown = PlayerData.current.GetPremiumDoubleScrapEndTime();
			
		// Once the end time has passed, the instance re-reads its status from PlayerData and the
		// object and text are cleared.
		if (currentTime > doubleScrapCooldown){

			if(s_PremiumPowerUp_DoubleScrap.instance)
			{
				s_PremiumPowerUp_DoubleScrap.instance.SetActiveStatus();
			}
			doubleScrapActive = false;
			if(doubleScrapCooldownText)
			{
				doubleScrapCooldownText.text = string.Empty;
			}
			doubleScrapObject.SetActive(false);
		} else {
			TimeSpan ts = doubleScrapCooldown - currentTime;
			// Whole minutes and the Seconds part are shown, so an hour or more left counts in
			// minutes, for example 1:05:30 shows as 65:30.
			minutes = (int)ts.TotalMinutes;
			seconds = ts.Seconds;
			string countdown = string.Format("{0:00}:{1:00}", minutes, seconds);
			if(doubleScrapCooldownText)
			{
				doubleScrapCooldownText.text = countdown.ToString();
			}
		}
	}

	public void UpdateMagnetTimer(){

		scrapMagnetCooldown = PlayerData.current.GetPremiumScrapMagnetEndTime();

		if (currentTime > scrapMagnetCooldown){
			
			if(s_PremiumPowerUp_ScrapMagnet.instance)
			{
				s_PremiumPowerUp_ScrapMagnet.instance.SetActiveStatus();
			}
			scrapMagnetActive = false;
			if(scrapMagnetCooldownText)
			{
				scrapMagnetCooldownText.text = string.Empty;
			}
			scrapMagnetObject.SetActive(false);

		} else {
			TimeSpan ts = scrapMagnetCooldown - currentTime;
			// Formatted like the double scrap countdown, with whole minutes before the seconds.
			minutes = (int)ts.TotalMinutes;
			seconds = ts.Seconds;
			string countdown = string.Format("{0:00}:{1:00}", minutes, seconds);
			if(scrapMagnetCooldownText)
			{
				scrapMagnetCooldownText.text = countdown.ToString();
			}
		}
	}

	/// <summary>
	/// Returns true when less than chargeDuration minutes remain, including when the end time has
	/// already passed. With chargeDuration 60, 45 minutes left gives true and 90 gives false. An
	/// unknown value gives a zero span, and so true when chargeDuration is positive.
	/// </summary>
	public bool CheckButtonStatus(PremiumPowerUp pPup){

		currentTime = DateTime.UtcNow;
		DateTime compareTime;
		TimeSpan remainingTime;

		switch (pPup)
			{
			case PremiumPowerUp.Boost:
				compareTime = PlayerData.current.GetPremiumDoubleScrapEndTime();
				remainingTime = compareTime - currentTime;
				break;
			case PremiumPowerUp.Magnet:
				compareTime = PlayerData.current.GetPremiumScrapMagnetEndTime();
				remainingTime = compareTime - currentTime;
				break;
			case PremiumPowerUp.Recovery:
				compareTime = PlayerData.current.GetScrapRecoverEndTime();
				remainingTime = compareTime - currentTime;
				break;
			default:
				remainingTime = currentTime - currentTime;
				break;
		}

		if(remainingTime.TotalMinutes < chargeDuration){
			return true;
		}

		return false;
	}

	public void CheckActiveStatus(){

        doubleScrapActive = PlayerData.current.IsPremiumDoubleScrapActive();
		scrapMagnetActive = PlayerData.current.IsPremiumScrapMagnetActive();
        // Recovery's flag is worked out from its end time and written back to PlayerData before it
        // is read.
        PlayerData.current.SetRecoverScrapActiveStatus(DateTime.UtcNow < PlayerData.current.GetScrapRecoverEndTime());
		scrapRecoverActive = PlayerData.current.GetRecoverScrapActiveStatus();

		scrapMagnetObject.SetActive(scrapMagnetActive);
		doubleScrapObject.SetActive(doubleScrapActive);
		
		if(scrapMagnetActive || doubleScrapActive){
			// Stopping first keeps a single Timer running.
			StopAllCoroutines();
			StartCoroutine(Timer());
		}
	}
}
