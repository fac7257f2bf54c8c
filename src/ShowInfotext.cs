/*
 * Keeps the last awakened instance in a static field so any code can play its move, rotate or
 * no-rotate animation; a call made before Awake finds it null.
 */
using UnityEngine;

public class ShowInfotext : MonoBehaviour
{
	public static ShowInfotext instance;

	public Animation moveTutorial;

	public Animation rotateTutorial;

	public Animation noRotateInfo;

	void Awake()
	{
		instance = this;
	}

	public static void ShowMoveInfotext()
	{
        instance.moveTutorial.Play();
	}

	public static void ShowRotateInfotext()
	{
        instance.rotateTutorial.Play();
	}

	public static void ShowNoRotateInfotext()
	{
        instance.noRotateInfo.Play();
	}
}
