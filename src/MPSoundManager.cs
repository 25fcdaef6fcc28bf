/*
 * Names sound clips under Resources/Sound and plays them through a lazily created shared instance.
 * The one-argument PlaySound respects the InGameSound setting in BaseGameController.appConfig. The
 * looping overload hands off to a coroutine on BaseGameController.topController.
 */
using UnityEngine;

public class MPSoundManager  {
	public const string SOUND_BO_NAY = "BoNay";
	public const string SOUND_CHAT_NAY = "ChatNay";
	public const string SOUND_CHIA_BAI = "chiabai";
	public const string SOUND_BO_LUOT = "fold";
	public const string SOUND_HAI_CO = "HaiCo";
	public const string SOUND_HEO = "Heo";
	public const string SOUND_JOIN = "join";
	public const string SOUND_MY_TURN = "myturn";
	public const string SOUND_PLAYER_LEAVE = "player_leave";
	public const string SOUND_READY = "ready";
	public const string SOUND_WIN = "thangroi";
	public const string SOUND_TU_QUY = "tuquy";
	public const string SOUND_LOSE = "thua";
	public const string SOUND_DICE = "dice";
	public const string SOUND_CALL = "onActCall";
	public const string SOUND_ALL_IN = "onActAllIn";
	public const string SOUND_CHIA_1_CARD="cardPlace1";
	public const string SOUND_CLICK = "Click";
	protected static MPSoundManager instance;
	public MPSoundManager ()
	{
	}
	
	public static MPSoundManager getInstance ()
	{
		if (instance == null) {
			instance = new MPSoundManager ();
		}
		return instance;
	}

	/// <summary>
	/// The clip is loaded on every call and played by PlayClipAtPoint, which creates a temporary
	/// AudioSource at the given point and removes it when the clip ends.
	/// </summary>
	public void PlaySound(string sound){
		if(!BaseGameController.appConfig.InGameSound) return;
		AudioClip clip = Resources.Load<AudioClip> ("Sound/" + sound);
		AudioSource.PlayClipAtPoint (clip, new Vector3 (0, 0, -10), 1);
	}

	/// <summary>
	/// This overload makes no InGameSound check of its own before starting the coroutine.
	/// </summary>
	public void PlaySound(string sound,int loop,float delay){
		BaseGameController.topController.StartCoroutine (BaseGameController.topController.PlaySoundWithLoop (sound, loop, delay));
	}
}
