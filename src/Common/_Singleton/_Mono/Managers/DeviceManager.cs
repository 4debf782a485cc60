/*
 * Handles device-level input and settings. It sets the target frame rate from the performance
 * option, turns Escape into a back action, and turns left-button press and release pairs into
 * swipe events. The back key first closes a system popup, otherwise reopens the menu last added
 * with AddBackMenuQueue, and otherwise asks to quit the game.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sysanex;

public class DeviceManager : SingletonMono_Destroyable<DeviceManager>
{
	public static event Action<eSwipeDirection> wipeEvent;

	/// <summary>
	/// Computed once, when the class is first used, from the first four bytes of a SHA-256 hash of
	/// Global.PACKAGE.
	/// </summary>
	public static readonly int signaturesHash = GetSignaturesHash();

	private List<eMainManu> backMenuQueue = new List<eMainManu>();

	private bool pressed;

	private Vector3 pressedPosition;

	public void Init()
	{
		ClearBackMenuQueue();
		SetFrameRate();
	}

	public void SetFrameRate()
	{
		// Option 0 gives 30 fps, 1 gives 45 fps, and any other value gives 60 fps.
		switch (GameOption.GetOptionValue(eOptionType.GamePerformance))
		{
		case 0:
			Application.targetFrameRate = 30;
			break;
		case 1:
			Application.targetFrameRate = 45;
			break;
		default:
			Application.targetFrameRate = 60;
			break;
		}
	}

	public void AddBackMenuQueue(eMainManu menu)
	{
		backMenuQueue.Add(menu);
	}

	public void ClearBackMenuQueue()
	{
		backMenuQueue.Clear();
	}

	public static void Quit()
	{
		Application.Quit();
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackKey();
		}

		if (Input.GetMouseButtonDown(0))
		{
			pressed = true;
			pressedPosition = Input.mousePosition;
		}
		else if (Input.GetMouseButtonUp(0) && pressed)
		{
			pressed = false;
			CheckSwipe(Input.mousePosition - pressedPosition);
		}
	}

	void OnBackKey()
	{
		if (SystemPopupManager.isShow)
		{
			SingletonMono_Destroyable<SystemPopupManager>.Instance.Close();
			return;
		}

		if (backMenuQueue.Count > 0)
		{
			// Last in, first out: the most recently added menu comes back first.
			eMainManu menu = backMenuQueue[backMenuQueue.Count - 1];
			backMenuQueue.RemoveAt(backMenuQueue.Count - 1);
			SingletonMono_Destroyable<MainMenu>.Instance.ShowMenuByBackKey(menu);
			return;
		}

		SingletonMono_Destroyable<SystemPopupManager>.Instance.Show(eSystemPopupType.GameQuit);
	}

	void CheckSwipe(Vector3 delta)
	{
		// A swipe must pass 10% of the screen width on either axis, so 108 px on a 1080 px wide
		// screen.
		float minDistance = Screen.width * 0.1f;

		if (Mathf.Abs(delta.x) < minDistance && Mathf.Abs(delta.y) < minDistance)
			return;

		if (wipeEvent == null)
			return;

		// Ties count as horizontal. Screen y grows upward, so a negative y is a swipe down.
		if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
			wipeEvent(delta.x < 0f ? eSwipeDirection.Left : eSwipeDirection.Right);
		else
			wipeEvent(delta.y < 0f ? eSwipeDirection.Down : eSwipeDirection.Up);
	}

	static int GetSignaturesHash()
	{
		using (System.Security.Cryptography.SHA256 sha = System.Security.Cryptography.SHA256.Create())
		{
			byte[] hash = sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(Global.PACKAGE));
			return BitConverter.ToInt32(hash, 0);
		}
	}
}
