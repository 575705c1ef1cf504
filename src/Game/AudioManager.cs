/*
 * Plays music, one-shot effects and looping effects through AudioSource components that the
 * constructor adds to the scene object named GameLogic: a fixed pool of effect sources plus one
 * music source and one looping-effect source. Clips load from Resources under the music or sound
 * path followed by the given name. Volume is one shared static setting in GameDefine.Settings,
 * reapplied when effects play, and the mute methods act on the music source or the effect pool
 * separately.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game
{
	public class AudioManager
	{
		/// <summary>
		/// Found by name at construction, so a GameLogic object must already exist in the scene
		/// when AudioManager is created.
		/// </summary>
		private UnityEngine.GameObject gameLogic;

		public AudioManager ()
		{
			InitAudio();
		}

		#region Init
		/// <summary>
		/// Effect sources handed out by PlaySoundWithRef, recorded so StopAllSoundWithRef can stop
		/// them; it holds at most 10 entries.
		/// </summary>
		public List<AudioSource> SoundAudioSource { get; private set; }
		public AudioSource LoopAudioSource { get; private set; }
		public AudioSource LoopEffectAudioSource { get; private set; }
		public List<AudioSource> EffectAudioSourceQueue { get; private set; }

		private void InitAudio()
		{
			gameLogic = GameObject.Find("GameLogic");
			SoundAudioSource = new List<AudioSource> ();
			// Pool size is read once here, so changing MaxEffectAudioSource later does not resize
			// the pool.
			EffectAudioSourceQueue = new List<AudioSource>(GameDefine.Settings.MaxEffectAudioSource);
			
			for (int i = 0; i < GameDefine.Settings.MaxEffectAudioSource ; i++)
			{
				AudioSource audioSource = gameLogic.AddComponent<AudioSource>();
				audioSource.volume = GameDefine.Settings.AudioVolume;
				EffectAudioSourceQueue.Add(audioSource);
			}
			
			LoopAudioSource = gameLogic.AddComponent<AudioSource>();
			LoopAudioSource.loop = true;
			LoopAudioSource.playOnAwake = false;
			LoopAudioSource.volume = GameDefine.Settings.AudioVolume;

			LoopEffectAudioSource = gameLogic.AddComponent<AudioSource>();
			LoopEffectAudioSource.loop = true;
			LoopEffectAudioSource.playOnAwake = false;
			LoopEffectAudioSource.volume = GameDefine.Settings.AudioVolume;
		}
		#endregion


		public void PlayMusic(string name, bool loop){
			// Asking for the clip that is already assigned does nothing, so the music carries on
			// instead of restarting. After StopMusic the clip stays assigned but is not playing, so
			// it starts again.
			if (LoopAudioSource == null || name == null || (LoopAudioSource.isPlaying && LoopAudioSource.clip != null && LoopAudioSource.clip.name == name))
				return;

			AudioClip tempClip = Resources.Load<AudioClip>(GameDefine.AudioDefine.PATH_MUSIC + name);
			LoopAudioSource.loop = loop;
			LoopAudioSource.clip = tempClip;
			LoopAudioSource.Play ();
		}

		public void StopMusic(){
			if (LoopAudioSource == null){
				Debug.Log ("LoopAudioSource is null");
				return;
			}
			LoopAudioSource.loop = true;
			LoopAudioSource.Stop ();
		}

		/// <summary>
		/// Scans the pool in order and returns the first source not playing, so lower indices are
		/// reused first; with 20 sources all playing, the counter reaches 20 and null is returned.
		/// </summary>
		public AudioSource GetIdleAudioSource()
		{
			int playingCount = 0;
			int audioSourceCount = EffectAudioSourceQueue.Count;
			
			while (EffectAudioSourceQueue[playingCount].isPlaying)
			{
				playingCount++;
				if (playingCount == audioSourceCount)
					return null;
			}
			
			return EffectAudioSourceQueue[playingCount];
		}

		public AudioSource PlaySound(string name)
		{
			AudioClip tempClip = Resources.Load<AudioClip>(GameDefine.AudioDefine.PATH_SOUND + name);
			
			if (name == null)
				return null;
			
			// When every pooled source is busy the sound is dropped and null comes back.
			AudioSource audioSource = GetIdleAudioSource();	
			if (audioSource)
			{
				audioSource.clip = tempClip;
				// Applies the setting-based volume on every play.
				audioSource.volume = GameDefine.Settings.AudioVolume;
				audioSource.Play();
			}
			return audioSource;
		}

		public AudioSource PlaySoundWithRef(string name)
		{
			AudioClip tempClip = Resources.Load<AudioClip>(GameDefine.AudioDefine.PATH_SOUND + name);
			
			if (name == null)
				return null;
			
			AudioSource audioSource = GetIdleAudioSource ();
			if (audioSource == null)
				return null;
			audioSource.clip = tempClip;

			// Once 10 references are recorded the list is emptied before adding, so on the 11th
			// call only the newest source stays tracked and the earlier ten are no longer stopped
			// by StopAllSoundWithRef. A pooled source reused later can also appear more than once.
			if (SoundAudioSource.Count >= 10) 
			{
				SoundAudioSource.Clear();
			}
			SoundAudioSource.Add(audioSource);

			audioSource.volume = GameDefine.Settings.AudioVolume;
			audioSource.Play();
			return audioSource;
		}

		public void StopAllSoundWithRef()
		{	
			// Stops each recorded source even if PlaySound has since reused it for another clip.
			foreach (AudioSource audioSource in SoundAudioSource) {
				audioSource.Stop();
			}
		}

		public void PlayLoopSound(string name){
			if (LoopEffectAudioSource == null || name == null )
				return;
			
			AudioClip tempClip = Resources.Load<AudioClip>(GameDefine.AudioDefine.PATH_SOUND + name);
			
			// No check for the same clip, so calling again restarts the loop from its start.
			LoopEffectAudioSource.clip = tempClip;
			LoopEffectAudioSource.Play ();
		}
		
		public void StopLoopSound(){
			if (LoopEffectAudioSource == null){
				Debug.Log ("LoopAudioSource is null");
				return;
			}
			LoopEffectAudioSource.Stop ();
		}

		public void ChangeAudioVolume(AudioSource source, float value)
		{	
			if (source == null || source.clip == null) {
				return;
			}
			// For example, value 0.5 with AudioVolume 0.5 gives 0.25.
			source.volume = value*GameDefine.Settings.AudioVolume;
		}

		public void ChangeAllAudioVolume(float value)
		{
			// All three setters write the same shared AudioVolume, so the last call decides what
			// ChangeAudioVolume scales by.
			GameDefine.Settings.AudioVolume = value;
			
			// LoopEffectAudioSource keeps its old volume here; only the music source and the
			// effect pool are updated.
			LoopAudioSource.volume = GameDefine.Settings.AudioVolume;
			foreach (AudioSource source in EffectAudioSourceQueue) {
				source.volume = GameDefine.Settings.AudioVolume;
			}
		}

		public void ChangeMusicAudioVolume(float value)
		{	
			GameDefine.Settings.AudioVolume = value;
			LoopAudioSource.volume = GameDefine.Settings.AudioVolume;
		}

		public void ChangSoundAudioVolume(float value)
		{
			GameDefine.Settings.AudioVolume = value;
			foreach (AudioSource source in EffectAudioSourceQueue) {
				source.volume = GameDefine.Settings.AudioVolume;
			}
		}

		public void MuteMusicAudio(bool isOn)
		{

			// Muting leaves volume untouched, so unmuting restores the level set earlier.
			if(LoopAudioSource!=null)
				LoopAudioSource.mute = isOn;
		}

		public void MuteSoundAudio(bool isOn)
		{

			// Only the pooled effect sources are muted; the looping-effect source is not affected.
			foreach (AudioSource source in EffectAudioSourceQueue) {
				source.mute = isOn;
			}
		}
	}
}
