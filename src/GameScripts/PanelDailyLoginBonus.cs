/*
 * Daily login reward popup. On Awake it compares the saved last-login time with UnbiasedTime's
 * current time. If the player already logged in today it hides itself; otherwise it raises or
 * resets a consecutive-day counter kept in PlayerPrefs. Claiming opens one chest per counted day,
 * up to the number of chests, and adds random coin, gem or soul rewards.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace GameScripts
{
	public class PanelDailyLoginBonus : MonoBehaviour {

		public Text txtLoginDayNumber;
		public Button btExit;
		public Button btClaim;

		[System.Serializable]
		public class ChestReward
		{
			public GameObject chest;
			public GameObject openChest;
			public Text txtReward;
			public RewardType rewardType;
			public int minReward;
			public int maxReward;
		}

		public ChestReward [] arrChest;

		private int dailyLoginCount;

		void Awake()
		{
			dailyLoginCount = prefDailyLoginCount;

			DateTime datetimeLastLogin = GetLastLogin();
			// Subtracting TimeOfDay moves the last login to midnight, so the gap below is measured
			// from the start of that day.
			datetimeLastLogin = datetimeLastLogin.Subtract (datetimeLastLogin.TimeOfDay);
			DateTime datetimeCurrent = UnbiasedTime.Instance.Now();
			TimeSpan timespanSinceLastLogin = datetimeCurrent.Subtract(datetimeLastLogin);
			if (datetimeCurrent.Date == datetimeLastLogin.Date) 
			{
				// The player already logged in today, so the popup hides and neither the counter
				// nor the saved time changes.
				gameObject.SetActive(false);
			} 
			else if (timespanSinceLastLogin.TotalHours < 48 || (timespanSinceLastLogin.TotalHours == 48 && timespanSinceLastLogin.TotalMinutes <= 59.0)) 
			{
				dailyLoginCount++;
				prefDailyLoginCount = dailyLoginCount;
				SaveLastLogin();
			} 
			else 
			{
				// A longer gap restarts the streak at day 1.
				dailyLoginCount = 1;
				prefDailyLoginCount = dailyLoginCount;
				SaveLastLogin();
			}
			txtLoginDayNumber.text = dailyLoginCount.ToString();
			btClaim.onClick.AddListener(OnClickClaim);
			btExit.onClick.AddListener (OnClickExit);
		}

		void Update()
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				gameObject.SetActive (false);
			}
		}

		private void OnClickClaim()
		{
			AudioController.SoundClickButton();
			// Hiding the claim button allows only one claim per popup.
			btClaim.gameObject.SetActive (false);
			int coin = PlayerPrefManager.GetCoin();
			int gem = PlayerPrefManager.GetGem();
			for (int i = 0; i < arrChest.Length; i++) {
				// Only the first dailyLoginCount chests open: day 3 opens chests 0 to 2, and a
				// count beyond the array opens all of them.
				if (i >= dailyLoginCount)
					break;
				arrChest [i].chest.SetActive (false);
				arrChest [i].openChest.SetActive (true);
				if (arrChest [i].rewardType == RewardType.Coin) 
				{
					// Integer Random.Range excludes maxReward, so a reward runs from minReward to
					// maxReward minus 1.
					int value = UnityEngine.Random.Range (arrChest[i].minReward, arrChest[i].maxReward);
					coin += value;
					arrChest [i].txtReward.text = "+" + value + " coins";
					PlayerPrefManager.SetCoin (coin);
					if (GameManager.onCoinChange != null) {
						GameManager.onCoinChange (coin);
					}
				} 
				else if (arrChest [i].rewardType == RewardType.Gem) 
				{
					int value = UnityEngine.Random.Range (arrChest[i].minReward, arrChest[i].maxReward);
					gem += value;
					arrChest [i].txtReward.text = "+" + value + " gems";
					PlayerPrefManager.SetGem (gem);
					if (GameManager.onGemChange != null) {
						GameManager.onGemChange (gem);
					}
				} 
				else if (arrChest [i].rewardType == RewardType.Soul) 
				{
					int value = UnityEngine.Random.Range (arrChest[i].minReward, arrChest[i].maxReward);
					PlayerPrefManager.numberSoul += value;
					arrChest [i].txtReward.text = "+" + value + " souls";
				}
			}
				Analytics.LogDailyLogin (dailyLoginCount);
		}

		private void OnClickExit()
		{
			AudioController.SoundClickButton();
			gameObject.SetActive(false);
		}

		private int prefDailyLoginCount
		{
			get{
				return PlayerPrefs.GetInt ("dailyLoginCount");
			}
			set{
				PlayerPrefs.SetInt ("dailyLoginCount", value);
				PlayerPrefs.Save ();
			}
		}

		private void CheckDailyLoginCount()
		{
			dailyLoginCount = prefDailyLoginCount;
			dailyLoginCount++;
			prefDailyLoginCount = dailyLoginCount;
		}

		private DateTime GetLastLogin()
		{
			// One day ago is returned when no time is saved, and that first call also saves the
			// current time.
			DateTime datetimeLastLogin = UnbiasedTime.Instance.Now().Subtract(TimeSpan.FromDays(1));
			if(PlayerPrefs.HasKey("lastLoginTime"))
			{
				long lastLoginBinary = 0;
				// On a parse failure TryParse leaves 0, which FromBinary turns into
				// DateTime.MinValue, so the gap is large and the streak resets.
				Int64.TryParse(PlayerPrefs.GetString("lastLoginTime"), out lastLoginBinary);
				datetimeLastLogin = DateTime.FromBinary(lastLoginBinary);
			}
			else
			{
				SaveLastLogin();
			}
			return datetimeLastLogin;
		}

		private void SaveLastLogin()
		{
			// The time is stored as the ToBinary long in string form, which GetLastLogin parses
			// back.
			PlayerPrefs.SetString("lastLoginTime", UnbiasedTime.Instance.Now().ToBinary().ToString());
			PlayerPrefs.Save();
		}
	}
}
