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

				// The first energy used from full leaves four: full again with the next energy, in (just under) 30 minutes.
				Assert.True(gate.UseEnergy());
				EngineLoop.Run(0.1f);
				Assert.InRange(Scheduled(0).Delay, TimeSpan.FromSeconds(1798), TimeSpan.FromSeconds(1800));
				// The second leaves three: the next energy and one more of 30 minutes, and a reminder in a day.
				Assert.True(gate.UseEnergy());
				EngineLoop.Run(0.1f);
				Assert.InRange(Scheduled(0).Delay, TimeSpan.FromSeconds(3598), TimeSpan.FromSeconds(3600));
				Assert.Equal("EnergyRecharged", Scheduled(0).CallbackData);
				Assert.Equal(NotificationIcon.Alert, Scheduled(0).SmallIcon);
				Assert.Equal(TimeSpan.FromHours(24), Scheduled(1).Delay);
				Assert.Equal("24HourReminder", Scheduled(1).CallbackData);
				Assert.Null(Scheduled(2));
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}

		[Fact]
		public void AnEnergyRefilledWhileTheHubIsOpenIsStillThereWhenTheHubOpensAgain()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				server.Store.AnnouncementVersion = null;
				HubScene.Regular(SignedIn.Student(server, "Ana", "1", 300));
				// Three energies left by the last play, whose refill clock started 40 minutes ago: one energy of 30 minutes is due.
				DateTime started = DateTime.Now.AddMinutes(-40);
				PlayerPrefs.SetInt("energyCurrent", 3);
				PlayerPrefs.SetInt("lastRefreshYear", started.Year);
				PlayerPrefs.SetInt("lastRefreshMonth", started.Month);
				PlayerPrefs.SetInt("lastRefreshDay", started.Day);
				PlayerPrefs.SetInt("lastRefreshHour", started.Hour);
				PlayerPrefs.SetInt("lastRefreshMinute", started.Minute);
				PlayerPrefs.SetInt("lastRefreshSecond", started.Second);
				HubScene.Open();
				Assert.Equal(4, HubScene.Part<Notification>().gate.GetEnergy());

				// The app closed before any energy is used, then opened again: the refilled energy is kept.
				EngineLoop.Reset();
				HubScene.Open();
				Assert.Equal(4, HubScene.Part<Notification>().gate.GetEnergy());
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
