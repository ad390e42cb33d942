/*
 * Loads named sound effects and background tracks from Resources at start, gives each its own
 * AudioSource on this object, and plays them by name. PlaySE ignores unknown names and blocks a
 * repeat of an effect within a second while it is still sounding. PlayBgm fades out every other
 * playing track through DecrementVolume and starts the requested one after a one-second wait
 * through PlayBgmSub; StopBgm only fades. Both coroutines are started and stopped by name, so
 * their method names must not change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	Dictionary <string, AudioSource> bgmSrcList 
	= new Dictionary <string, AudioSource> ();
	
	Dictionary <string, AudioClip > bgmClipList 
	= new Dictionary <string, AudioClip > ();

	Dictionary <string, AudioSource> seSrcList 
	= new Dictionary <string, AudioSource> ();
	
	Dictionary <string, AudioClip > seClipList 
	= new Dictionary <string, AudioClip > ();
	
	/// <summary>
	/// Time.time at which each effect last started; 0 until it is first played.
	/// </summary>
	Dictionary <string, float > seLatestPlayTime 
		= new Dictionary <string, float > ();

	void Start ()
	{
		// SE
		seClipList["twin_se_buttontap01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_buttontap01");
		seClipList["twin_se_buttontap02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_buttontap02");
		seClipList["twin_se_die(boss)"] = (AudioClip)Resources.Load("Sound/SE/twin_se_die(boss)");
		seClipList["twin_se_die(enemy)"] = (AudioClip)Resources.Load("Sound/SE/twin_se_die(enemy)");
		seClipList["twin_se_die(Player)01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_die(Player)01");
		seClipList["twin_se_die(Player)02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_die(Player)02");
		seClipList["twin_se_hitenemy01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_hitenemy01");
		seClipList["twin_se_hitenemy02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_hitenemy02");
		seClipList["twin_se_levelup01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_levelup01");
		seClipList["twin_se_levelup02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_levelup02");
		seClipList["twin_se_levelup03"] = (AudioClip)Resources.Load("Sound/SE/twin_se_levelup03");

		seClipList["twin_se_light01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_light01");
		seClipList["twin_se_light02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_light02");
		seClipList["twin_se_scoreup01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_scoreup01");
		seClipList["twin_se_scoreup02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_scoreup02");
		seClipList["twin_se_twinlight01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_twinlight01");
		seClipList["twin_se_twinlight02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_twinlight02");
		seClipList["twin_se_twinlight03"] = (AudioClip)Resources.Load("Sound/SE/twin_se_twinlight03");
		seClipList["twin_se_bomb01"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb01");
		seClipList["twin_se_bomb02"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb02");
		seClipList["twin_se_bomb03"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb03");
		seClipList["twin_se_bomb04"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb04");
		seClipList["twin_se_bomb05"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb05");
		seClipList["twin_se_bomb06"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb06");
		seClipList["twin_se_bomb07"] = (AudioClip)Resources.Load("Sound/SE/twin_se_bomb07");

		// One AudioSource per effect lets different effects overlap while each can be stopped on
		// its own.
		foreach (string s in seClipList.Keys) {
			seSrcList [s] = gameObject.AddComponent <AudioSource> ();
			seSrcList [s].clip = seClipList [s];
		}
		
		// PlaySE checks the keys of seLatestPlayTime, so only effects listed above can play.
		foreach (string s in seClipList.Keys) {
			seLatestPlayTime [s] = 0.0f;
		}

		// dict initial
		bgmClipList ["twin_bgm_battle"] = (AudioClip)Resources.Load("Sound/BGM/twin_bgm_battle");
		bgmClipList ["twin_bgm_bossbattle"] = (AudioClip)Resources.Load("Sound/BGM/twin_bgm_bossbattle");
		bgmClipList ["twin_bgm_menu"] = (AudioClip)Resources.Load("Sound/BGM/twin_bgm_menu");
		bgmClipList ["twin_me_gameover"] = (AudioClip)Resources.Load("Sound/ME/twin_me_gameover");
		foreach (string s in bgmClipList.Keys) {
			bgmSrcList [s] = gameObject.AddComponent <AudioSource> ();
			bgmSrcList [s].loop = true;
			bgmSrcList [s].clip = bgmClipList [s];
		}

		// Every track loops except the game-over music, which plays once.
		bgmSrcList["twin_me_gameover"].loop = false;
	}
	
	public void PlaySE (string s)
	{
		if (!seLatestPlayTime.ContainsKey (s)) {
			return;
		}

		// Example: an effect started at t=10 and still sounding is ignored until t=11; once it has
		// ended it may restart at once.
		if (seSrcList [s].isPlaying && Time.time < seLatestPlayTime [s] + 1.0f) {
			return;
		}
		seSrcList [s].Stop();
		seSrcList [s].PlayOneShot (seSrcList [s].clip);
		seLatestPlayTime [s] = Time.time;
	}
	
	public void StopBgm ()
	{
		foreach (KeyValuePair <string, AudioSource> kvp in bgmSrcList) {
			if (kvp.Value.isPlaying) {
				// This fades but never restores volume; PlayBgmSub sets it back to 1 when the
				// track next starts.
				StartCoroutine ("DecrementVolume", kvp.Value);
			}
		}
	}

	/// <summary>
	/// Starts s after one second while fading out whatever else is playing; unknown names do nothing
	/// and delay is not used.
	/// </summary>
	public void PlayBgm (string s, float delay = 0.0f)
	{
		if (!bgmSrcList.ContainsKey (s)) {
			return;
		}
		
		// Cancels a pending start so only the last requested track begins, and running fades so
		// none lowers s after it starts; the other tracks fade again below.
		StopCoroutine("PlayBgmSub");
		StopCoroutine("DecrementVolume");
		
		foreach (KeyValuePair <string, AudioSource> kvp in bgmSrcList) {
			if (kvp.Value.isPlaying && kvp.Key != s) {
				StartCoroutine ("DecrementVolume", kvp.Value);
			}
		}
		
		StartCoroutine ("PlayBgmSub", bgmSrcList [s]);
	}

	/// <summary>
	/// Volume is reset to full because an earlier fade may have left this source at or below 0.
	/// </summary>
	IEnumerator PlayBgmSub (AudioSource src)
	{
		yield return new WaitForSeconds(1.0f);
		src.volume = 1.0f;
		src.Play();
		yield break;
	}

	/// <summary>
	/// Lowers the volume by 0.1 every 0.1 seconds, so a track at full volume goes silent and stops
	/// after about one second.
	/// </summary>
	IEnumerator DecrementVolume (AudioSource src)
	{
		while (src.volume > 0.0f) {
			src.volume -= 0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		src.Stop();
		yield break;
	}

	void Update ()
	{
		
	}
}
