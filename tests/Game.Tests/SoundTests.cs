using UnityEngine;
using Xunit;

/// <summary>Music and sound: the music follows the scene, a sighting brings the detect music and
/// the heartbeat, louder the closer the zombie.</summary>
public class SoundTests : EngineTest
{
	[Fact]
	public void StageMusicThenDetectMusicAndHeartbeatWhenSpotted()
	{
		Application.internetReachability = NetworkReachability.NotReachable;
		DataIOManager.SaveXmlToStorage("StageData_1", PlayTests.Board("6,5", "0,1", "5,1",
			"<zombieData>" + PlayTests.Zombie("3,4", "watcher", "down") + "</zombieData>", "", 1));
		SelectScreenTests.Play("1");
		BGMManager music = BGMManager.instance;
		Assert.Same(music.epClips[0], music.episodeSource.clip);

		PlayTests.Move("right", "right", "right");
		Assert.True(SoundManager.instance.isTracked);
		// Seen three tiles off, the watcher comes one closer: the heartbeat for two tiles.
		Assert.Equal(2f, Vector2.Distance(StageManager.instance.GetZombies()[0].transform.position, StageManager.instance.player.transform.position));
		Assert.Same(SoundManager.instance.heartBeats[2], SoundManager.instance.GetComponent<AudioSource>().clip);

		EngineLoop.RunFrames(90);
		Assert.Same(music.detectClips[0], music.detectSource.clip);
		Assert.True(music.detectSource.isPlaying);
	}
}
