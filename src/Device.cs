/*
 * Measures the screen once and caches three values: the raw aspect ratio, a ratio bucket and a
 * width-to-height range. It also offers simple checks for connectivity, shadow support and device
 * model. Each property getter runs RefreshAspectRatio on first access. Every branch there assigns
 * a set bucket, so later reads return the cached values even if the screen changes.
 */
using System;
using UnityEngine;

public enum ScreenRatio
{
	Ratio43,
	Ratio1610,
	Ratio169,
	Ratio32,
	RatioUnset
}

public static class Device
{
	private static ScreenRatio screenAspect = ScreenRatio.RatioUnset;

	public static ScreenRatio ScreenAspect
	{
		get
		{
			if(screenAspect == ScreenRatio.RatioUnset)
				RefreshAspectRatio();
			
			return Device.screenAspect;
        }
    }

	private static float screenAspectRaw;

	public static float ScreenAspectRaw
	{
		get
		{
			if(screenAspect == ScreenRatio.RatioUnset)
				RefreshAspectRatio();
            
            return Device.screenAspectRaw;
		}
	}

	private static float uiRange = 0.0f;

	public static float UIRange
	{
		get
		{
			if(screenAspect == ScreenRatio.RatioUnset)
				RefreshAspectRatio();
			
			return Device.uiRange;
		}
	}

	private static void RefreshAspectRatio()
	{
		// The raw ratio is always the long side over the short side, so 1024x768 and 768x1024 both
		// give 1.3333.
		screenAspectRaw = (Screen.width > Screen.height) ? (float)Screen.width / Screen.height : (float)Screen.height / Screen.width;
        
		// uiRange is width over height in either orientation: 1.3333 for that screen in landscape,
		// 0.75 in portrait.
		uiRange = (Screen.width > Screen.height) ? screenAspectRaw : 1.0f / screenAspectRaw;
		
		screenAspect = ScreenRatio.RatioUnset;

		//1.3334 4:3
		if(screenAspectRaw >= 1.32f && screenAspectRaw <= 1.49f)	//1,(3)
		{
			screenAspect = ScreenRatio.Ratio43;
		}
		else if(screenAspectRaw > 1.49f && screenAspectRaw <= 1.59f)	//1,5
		{
			screenAspect = ScreenRatio.Ratio32;
		}
		else if(screenAspectRaw > 1.59f && screenAspectRaw <= 1.74f)	//1,6
		{
			screenAspect = ScreenRatio.Ratio1610;
		}
		else if(screenAspectRaw > 1.74f)	//1,7(7),
		{
			screenAspect = ScreenRatio.Ratio169;
		}
		else
		{
			// Ratios below 1.32 fall back to 4:3.
			screenAspect = ScreenRatio.Ratio43;
		}
	}

	public static bool IsConnected()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}

	public static bool SupportsShadows()
	{
		return SystemInfo.supportsShadows;
	}

	public static bool IsHardwareDecent()
	{
		// Returns false when the model string contains either listed substring; every other model
		// passes.
		if(SystemInfo.deviceModel.Contains("iPhone2") || SystemInfo.deviceModel.Contains("iPhone3"))
			return false;
		
		return true;
	}
}
