/*
 * Schedules and cancels Android local notifications for chest availability, a 72-hour come-back
 * reminder and a full-energy reminder, each with localized title and text. The three share a block
 * of consecutive ids starting at GameManager.Stats.LastAndroidNotificationId: base for the chest,
 * base+1 for come-back, base+2 for energy. ClearAndroidNotifications runs as a coroutine that
 * cancels that block one id per frame and then moves the base up by 3, so a later
 * SetAndroidNofitications call schedules under fresh ids. SetIosNotifications has no body, and
 * Awake publishes the instance through the static Instance field.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using SmartLocalization;

using UnityEngine;

public class NotificationManager : MonoBehaviour {

	const string chestAviableTitle = "ChestAviableTitle";
	const string chestAviableDescr = "ChestAviableDescr";
	const string comeBackTitle = "ComeBackTitle";
	const string comeBackDescr = "ComeBackDescr";
	const string energyTitle = "EnergyTitle";
	const string energyDescr = "EnergyDescr";
	const string bigIcongString = "app_icon";

	public static NotificationManager Instance;

	TimeSpan hours72 = TimeSpan.FromHours(72);
	TimeSpan fiveSeconds = TimeSpan.FromSeconds(5);

	Color32 clearColor = new Color32(0, 0, 0, 0);

    void Awake()
    {
		Instance = this;
    }

	void Start () 
	{

	}


	public IEnumerator ClearAndroidNotifications()
	{	
		yield return null;	
		// The three ids cancelled here are the same base, base+1 and base+2 slots that
		// SetAndroidNofitications fills.
		for(int _i = 0; _i < 3; _i++)
		{
			LocalNotification.CancelNotification(GameManager.Stats.LastAndroidNotificationId + _i);
			yield return null;
		}

		GameManager.Stats.LastAndroidNotificationId += 3;
	}


	public void SetIosNotifications()
	{	


	}


	public void SetAndroidNofitications()
	{				
		if(GameManager.Stats.TimeToNextChest > TimeSpan.Zero)
		{
            // Delays are passed in whole seconds, and the int cast drops any fraction, so 59.9 s
            // becomes 59. The chest reminder is scheduled only while a wait remains.
            LocalNotification.SendNotification(GameManager.Stats.LastAndroidNotificationId, (long)((int)GameManager.Stats.TimeToNextChest.TotalSeconds), LanguageManager.Instance.GetTextValue(chestAviableTitle), LanguageManager.Instance.GetTextValue(chestAviableDescr), clearColor, bigIcongString, true, true, true, LocalNotification.NotificationExecuteMode.Inexact);
		}

		LocalNotification.SendNotification(GameManager.Stats.LastAndroidNotificationId + 1, (long)((int)hours72.TotalSeconds), LanguageManager.Instance.GetTextValue(comeBackTitle), LanguageManager.Instance.GetTextValue(comeBackDescr), clearColor, bigIcongString, true, true, true, LocalNotification.NotificationExecuteMode.Inexact);

		if(GameManager.Stats.Energy < GameManager.Stats.MaxEnergy)
		{
			TimeSpan _time = GameManager.Stats.TimeToRestoreEnergy + fiveSeconds;
			// The unit now restoring is covered by TimeToRestoreEnergy, hence the -1. For example,
			// Energy 2, MaxEnergy 5, 3 min to restore and MinForRespawnEnergy 10 give 3m5s plus 2
			// × 10 min, which is 23m5s until energy is full.
			int _energyToSetup = GameManager.Stats.MaxEnergy - 1 - GameManager.Stats.Energy;

			if(_energyToSetup > 0)
			{
				TimeSpan _energyInterval = TimeSpan.FromMinutes(SaveLoadManager.Instance.MinForRespawnEnergy);
				for(int _i = 0; _i < _energyToSetup; _i++)
				{
					_time += _energyInterval;
				}
			}

			if(_time > TimeSpan.Zero)
			{
                LocalNotification.SendNotification(GameManager.Stats.LastAndroidNotificationId + 2, (long)((int)_time.TotalSeconds), LanguageManager.Instance.GetTextValue(energyTitle), LanguageManager.Instance.GetTextValue(energyDescr), clearColor, bigIcongString, true, true, true, LocalNotification.NotificationExecuteMode.Inexact);
			}
		}
	}

}
