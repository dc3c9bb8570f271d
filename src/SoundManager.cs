/*
 * Keeps one music source and a pool of effect sources on an object that persists across scenes.
 * Clips are played by name from the inspector lists, and each list entry's volume is applied every
 * frame. Only the first instance survives; later instances destroy themselves in Awake.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager> {

	// 更新が必要な場合はfalseにしてください
	public bool bgm_mute = false;
	public bool se_mute = false;
	
	[SerializeField]
	BGM[] bgm_list;
	
	[SerializeField]
	SE[] se_list;
	
	AudioSource bgm_source;
	AudioSource[] se_source;
	
	/// <summary>
	/// Size of the effect pool, read once in Awake, so changing it afterwards has no effect.
	/// </summary>
	public int se_source_num = 5;
	
	
	// 生成時に設定を行うためにAwake使用
	void Awake() {
		// 入っているスクリプト名にあわせる
		if(this != Singleton<SoundManager>.Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		
		// 追加
		bgm_source = gameObject.AddComponent<AudioSource>();
		bgm_source.loop = true;
		
		se_source = new AudioSource[se_source_num];
		for (int i = 0; i < se_source.Length; i++) {
			se_source[i] = gameObject.AddComponent<AudioSource>();
		}
	}
	
	void Update() {
		// 更新必要なし
		if (bgm_mute)
		{
			bgm_source.volume = 0;
		}
		else
		{
			// The music volume follows the matching BGM entry every frame. A clip not found in the
			// list keeps its last volume.
			foreach (BGM bgm in bgm_list)
			{
				if (bgm_source.clip == bgm.Clip)
				{
					bgm_source.volume = bgm.volume;
					break;
				}
			}
		}
		
		// 更新必要なし
		if (se_mute)
		{
			foreach (AudioSource s in se_source)
			{
				s.volume = 0;
			}
		}
		else
		{
			foreach (SE se in se_list)
			{
				foreach (AudioSource s in se_source)
				{
					if (s.clip == se.Clip)
					{
						s.volume = se.volume;
					}
				}
			}
		}
	}
	
	public void PlayBGM(string arg_name, bool arg_loop = true) {
		// 同じ物を流している場合は処理しない
		if (bgm_source.clip != null && bgm_source.clip.name == arg_name && bgm_source.isPlaying) return;
		
		// A request for a name that is still playing is ignored. A paused or stopped clip with the
		// same name starts again from the beginning.
		foreach (BGM bgm in bgm_list)
		{
			if (bgm.Clip.name == arg_name)
			{
				bgm_source.Stop();
				bgm_source.loop = arg_loop;
				bgm_source.clip = bgm.Clip;
				bgm_source.Play();
				return;
			}
		}
		
		Debug.LogWarning("BGMName \"" + arg_name + "\" Not Found");
	}
	
	public void PauseBGM() {
		bgm_source.Pause();
	}
	
	public void StopBGM() {
		bgm_source.Stop();
	}
	
	public void PlaySE(string arg_name) {
		// A source already holding the named clip is replayed, even if it is playing, before any
		// idle source is used. If every source is busy with other clips, the effect is dropped
		// with a warning.
		foreach (AudioSource s in se_source)
		{
			if (s.clip != null && s.clip.name == arg_name)
			{
				s.Play();
				return;
			}
		}
		
		foreach (AudioSource s in se_source)
		{
			if (!s.isPlaying)
			{
				foreach (SE se in se_list)
				{
					if (se.Clip.name == arg_name)
					{
						s.clip = se.Clip;
						s.Play();
						return;
					}
				}
			}
		}
		
		Debug.LogWarning("SEName \"" + arg_name + "\" Not Found");
	}
	
	/// <summary>
	/// Reports only the first source holding the clip.
	/// </summary>
	public bool IsPlaySE(string arg_name)
	{
		foreach (AudioSource s in se_source)
		{
			if (s.clip != null && s.clip.name == arg_name)
			{
				return s.isPlaying;
			}
		}
		
		return false;
	}
	
	public void StopSE(string arg_name) {
		
		foreach (AudioSource audio_s in se_source) {
			if (audio_s.clip != null && audio_s.clip.name == arg_name) {
				audio_s.Stop();
			}
		}
	}
	
	public void StopAllSE() {
		foreach (AudioSource s in se_source) {
			s.Stop();
		}
	}
}
