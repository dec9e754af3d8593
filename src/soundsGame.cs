/*
 * Names the game's music and sound-effect cues as one enum.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Members take implicit values from 0 upward, so reordering changes them.
/// </summary>
public enum soundsGame
{
	music,
	popup,
	jump,
	coin,
	hurt,
	getlife,
	hoisinh,
	collision,
	touch,
	fly,
	shot,
	countdown,
	go,
	ballfly,
	miss,
	goal,
	boom,
}
