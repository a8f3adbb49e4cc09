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
		/// <summary>Presses the effects knob where it is drawn, slides the pointer across by the screen pixels given and lets go.</summary>
		static void Slide(AudioSettingsUI settings, float dx)
		{
			GameObject knob = Scene.Get<UIEventTrigger>(settings, "triggerOfSoundEffectOn").gameObject;
			Input.SetMouseButton(0, true);
			GameScene.PointAt(knob, GameScene.OffCentre);
			Assert.Same(knob, UICamera.hoveredObject);
			UICamera.Notify(knob, "OnPress", true);
			EngineLoop.Run(0.1f);
			Input.SetMousePosition(Input.mousePosition + new Vector3(dx, 0f, 0f));
			Input.SetMouseButton(0, false);
			UICamera.Notify(knob, "OnPress", false);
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
				Slide(settings, 0f);
				Assert.Equal("ON", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
				Assert.False(click.mute);

				GameScene.Tap(Scene.Get<UIEventTrigger>(settings, "triggerOfBackgroundMusicOff").gameObject, off: GameScene.OffCentre);
				EngineLoop.Run(0.5f);
				Assert.Equal("OFF", Scene.Get<UILabel>(settings, "backgroundMusicButtonLabel").text);
				Assert.True(music.mute);
				Assert.False(click.mute);
				// Slid past it, the effects go off.
				Slide(settings, 150f);
				Assert.Equal("OFF", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
				Assert.True(click.mute);
				M1Games.TapButton(settings.gameObject, nameof(AudioSettingsUI.ClickToSave));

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
