using Galrevia.GameServer;
using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class AudioSettingsTests
	{
		/// <summary>Presses the effects knob with the pointer at a share of the screen's width, slides it to another and lets go.</summary>
		static void Slide(AudioSettingsUI settings, float from, float to)
		{
			Input.SetMousePosition(new Vector3(Screen.width * from, Screen.height / 2f, 0f));
			EventDelegate.Execute(Scene.Get<UIEventTrigger>(settings, "triggerOfSoundEffectOn").onPress);
			Input.SetMouseButton(0, true);
			EngineLoop.Run(0.1f);
			Input.SetMousePosition(new Vector3(Screen.width * to, Screen.height / 2f, 0f));
			Input.SetMouseButton(0, false);
			EngineLoop.Run(0.5f);
		}

		[Fact]
		public void MutingMusicAndEffectsMutesTheTaggedSourcesAndIsKeptForTheNextScene()
		{
			using (Server server = ServerStandIn.Start())
			{
				Scene.Fresh();
				SignedIn.Student(server, "Ana", "1");
				AudioSettingsUI settings = (AudioSettingsUI)SceneBuilder.OpenScreen(typeof(AudioSettingsUI));
				AudioSource music = GameObject.FindWithTag(AudioSettingManager.BACKGROUND_MUSIC_TAG).GetComponent<AudioSource>();
				AudioSource click = GameObject.FindWithTag(AudioSettingManager.SOUND_EFFECT_TAG).GetComponent<AudioSource>();
				EngineLoop.Run(0.1f);
				Assert.Equal("ON", Scene.Get<UILabel>(settings, "backgroundMusicButtonLabel").text);

				// A press on the effects knob released short of the Off marker changes nothing.
				Slide(settings, 0.45f, 0.45f);
				Assert.Equal("ON", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
				Assert.False(click.mute);

				EventDelegate.Execute(Scene.Get<UIEventTrigger>(settings, "triggerOfBackgroundMusicOff").onClick);
				EngineLoop.Run(0.5f);
				Assert.Equal("OFF", Scene.Get<UILabel>(settings, "backgroundMusicButtonLabel").text);
				Assert.True(music.mute);
				Assert.False(click.mute);
				// Slid past it, the effects go off.
				Slide(settings, 0.45f, 0.9f);
				Assert.Equal("OFF", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
				Assert.True(click.mute);
				settings.ClickToSave();

				// The next scene's sound manager starts muted, and the settings panel shows both off.
				EngineLoop.Reset();
				SoundManager_ZapZapMath sound = (SoundManager_ZapZapMath)SceneBuilder.OpenScreen(typeof(SoundManager_ZapZapMath));
				Assert.True(Scene.Get<AudioSource>(sound, "backgroundMusic").mute);
				Assert.True(Scene.Get<AudioSource>(sound, "soundEffect").mute);
				settings = (AudioSettingsUI)SceneBuilder.OpenScreen(typeof(AudioSettingsUI));
				EngineLoop.Run(0.1f);
				Assert.Equal("OFF", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
				Assert.Equal(0, EngineLoop.ExceptionCount);
			}
		}
	}
}
