using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Galrevia.GameServer;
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
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				HubScene.Regular(SignedIn.Student(server, "Ana", "1", 300));
				// The check-in left the first day's login reward: the hub's daily login reward gives it and schedules its notice.
				PlayerPrefs.SetInt("ana123loginday", 1);
				PlayerPrefs.SetInt("ana123loginreward", 50);
				HubScene.Open();
				Assert.Equal(TimeSpan.FromHours(23), Scheduled(0).Delay);
				Assert.Equal("Come back and claim your daily login bonus", Scheduled(0).Message);
				EnergyGate gate = HubScene.Part<Notification>().gate;
				int before = NotificationManager.Scheduled.Count;

				// A full gate schedules nothing.
				gate.currenergy = 5;
				gate.energyused = true;
				EngineLoop.Run(0.1f);
				Assert.False(gate.energyused);
				Assert.Equal(before, NotificationManager.Scheduled.Count);

				// Two energies short, 30 s to the next and 30 min an energy: full in 30 min 30 s, and a reminder in a day.
				gate.currenergy = 3;
				gate.labelTimeRemainDisplay[0].text = "00:30";
				gate.energyused = true;
				EngineLoop.Run(0.1f);
				Assert.Equal(TimeSpan.FromSeconds(1830), Scheduled(0).Delay);
				Assert.Equal("EnergyRecharged", Scheduled(0).CallbackData);
				Assert.Equal(NotificationIcon.Alert, Scheduled(0).SmallIcon);
				Assert.Equal(TimeSpan.FromHours(24), Scheduled(1).Delay);
				Assert.Equal("24HourReminder", Scheduled(1).CallbackData);
				Assert.Null(Scheduled(2));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
