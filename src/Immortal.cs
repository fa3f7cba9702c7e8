/*
 * Keeps one persistent object that switches the exposed isSound mixer parameter between 0 dB and
 * -80 dB, and OnEnable resets it to 0 dB each time.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class Immortal : MonoBehaviour
{
	public static Immortal instance = null;
	[SerializeField]
	private AudioMixer _audioMixed;
	private float unmute;
	private float mute = -80f;
	private string sound = "isSound";

	private void OnEnable ()
	{
		this._audioMixed.SetFloat (this.sound, 0f);
		Immortal.instance = this;
		UnityEngine.Object.DontDestroyOnLoad (base.gameObject);
	}

	public void MuteSound ()
	{
		this._audioMixed.SetFloat (this.sound, this.mute);
	}

	public void UnmuteSound ()
	{
		this._audioMixed.SetFloat (this.sound, this.unmute);
	}
}
