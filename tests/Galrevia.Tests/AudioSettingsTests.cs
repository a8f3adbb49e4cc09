using Galrevia.Player;
using Galrevia.Tests.Support;
using UnityEngine;
using Xunit;

namespace Galrevia.Tests
{
	[Collection("engine")]
	public class AudioSettingsTests
	{
		static AudioSource Tagged(string name, string tag)
		{
			GameObject holder = new GameObject(name);
			holder.tag = tag;
			return holder.AddComponent<AudioSource>();
		}

		[Fact]
		public void MutingMusicAndEffectsMutesTheTaggedSourcesAndIsKeptForTheNextScene()
		{
			Scene.Fresh();
			AudioSource music = Tagged("MenuMusic", AudioSettingManager.BACKGROUND_MUSIC_TAG);
			AudioSource click = Tagged("Click", AudioSettingManager.SOUND_EFFECT_TAG);
			AudioSettingsUI settings = SceneBuilder.Create<AudioSettingsUI>();
			Scene.Get<Transform>(settings, "slidePosOfSoundEffectOff").position = new Vector3(1000f, 0f, 0f);
			EngineLoop.Run(0.1f);
			Assert.Equal("ON", Scene.Get<UILabel>(settings, "backgroundMusicButtonLabel").text);

			// A press on the effects knob released without sliding it past the Off marker changes nothing.
			EventDelegate.Execute(Scene.Get<UIEventTrigger>(settings, "triggerOfSoundEffectOn").onPress);
			Input.SetMouseButton(0, true);
			EngineLoop.Run(0.1f);
			Input.SetMouseButton(0, false);
			EngineLoop.Run(0.5f);
			Assert.Equal("ON", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
			Assert.False(click.mute);

			EventDelegate.Execute(Scene.Get<UIEventTrigger>(settings, "triggerOfBackgroundMusicOff").onClick);
			EngineLoop.Run(0.5f);
			Assert.Equal("OFF", Scene.Get<UILabel>(settings, "backgroundMusicButtonLabel").text);
			Assert.True(music.mute);
			Assert.False(click.mute);
			EventDelegate.Execute(Scene.Get<UIEventTrigger>(settings, "triggerOfSoundEffectOff").onClick);
			EngineLoop.Run(0.5f);
			Assert.True(click.mute);
			settings.ClickToSave();

			// The next scene's sound manager starts muted, and the settings panel shows both off.
			EngineLoop.Reset();
			SoundManager_ZapZapMath sound = SceneBuilder.Create<SoundManager_ZapZapMath>();
			Assert.True(Scene.Get<AudioSource>(sound, "backgroundMusic").mute);
			Assert.True(Scene.Get<AudioSource>(sound, "soundEffect").mute);
			settings = SceneBuilder.Create<AudioSettingsUI>();
			EngineLoop.Run(0.1f);
			Assert.Equal("OFF", Scene.Get<UILabel>(settings, "soundEffectButtonLabel").text);
			Assert.Equal(0, EngineLoop.ExceptionCount);
		}
	}
}
