using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class NotificationTests
	{
		static NotificationParams Scheduled(int id)
		{
			return NotificationManager.Scheduled.FirstOrDefault(n => n.Id == id);
		}

		[Fact]
		public void EnergyUsedSchedulesTheRechargeAndTheDailyReminderAndTheLoginRewardItsOwnNotice()
		{
			Scene.Fresh();
			// The daily login reward system stands in the hub's scene; here only the flag it raises is read.
			GameObject rewardHolder = new GameObject("DailyLoginRewardSystem");
			rewardHolder.SetActive(false);
			DailyLoginRewardSystem reward = rewardHolder.AddComponent<DailyLoginRewardSystem>();
			Notification notification = (Notification)SceneBuilder.Create(typeof(Notification), null, null, new System.Collections.Generic.List<Component>(), "loginreward", reward);
			EngineLoop.Run(0.5f);
			EnergyGate gate = notification.gate;
			int before = NotificationManager.Scheduled.Count;

			// A full gate schedules nothing.
			gate.energyMaximum = 5;
			gate.currenergy = 5;
			gate.energyused = true;
			EngineLoop.Run(0.1f);
			Assert.False(gate.energyused);
			Assert.Equal(before, NotificationManager.Scheduled.Count);

			// Two energies short, 30 s to the next and 5 min an energy: full in 5 min 30 s, and a reminder in a day.
			gate.currenergy = 3;
			gate.labelTimeRemainDisplay = new[] { new GameObject("Time").AddComponent<UILabel>() };
			gate.labelTimeRemainDisplay[0].text = "00:30";
			gate.timeNextEnergyMinute = 5;
			gate.energyused = true;
			EngineLoop.Run(0.1f);
			Assert.Equal(TimeSpan.FromSeconds(330), Scheduled(0).Delay);
			Assert.Equal("EnergyRecharged", Scheduled(0).CallbackData);
			Assert.Equal(NotificationIcon.Alert, Scheduled(0).SmallIcon);
			Assert.Equal(TimeSpan.FromHours(24), Scheduled(1).Delay);
			Assert.Equal("24HourReminder", Scheduled(1).CallbackData);
			Assert.Null(Scheduled(2));

			notification.loginreward.notification = true;
			EngineLoop.Run(0.1f);
			Assert.Equal(TimeSpan.FromHours(23), Scheduled(0).Delay);
			Assert.Equal("Come back and claim your daily login bonus", Scheduled(0).Message);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
